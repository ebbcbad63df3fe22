/* Abstract snake class, used to provide base functionality for player and ai snakes */
using UnityEngine;

/// <summary>
/// Base class for a character, providing its movement, steering and collision handling.
/// </summary>
public abstract class ACharacter : MonoBehaviour, ICharacter
{
    /// <summary>
    /// Zero lets the first turn happen once minimumTurnTime has passed from game start.
    /// </summary>
    private float lastTurnTime = 0; // time of last ICharacter turn to be used for minimum turn time
    private ISteeringModule _steeringModule;

    [SerializeField]
    private Texture2D _tileTexture;

    [SerializeField]
    private Color _radarColor = Color.blue;

    [SerializeField]
    private float minimumTurnTime = 0.2f; // defines the minimum time in which the character can turn

    [SerializeField]
    private float _characterWidth= 0.3f;

    public Texture2D BodyTexture { get; protected set; }
    public Texture2D CornerTexture { get; protected set; }
    public Texture2D TailTexture { get; protected set; }

    public int TileRotation { get; protected set; }

    public MovementDirection Direction { get; protected set; }

    public MovementDirection LastDirection { get; protected set; }
    public MovementDirection NextDirection { get; protected set; }

    public Color RadarColor
    {
        get
        {
            return _radarColor;
        }
        protected set { _radarColor = value; }
    }

    public Texture2D TileTexture
    {
        get
        {
            return _tileTexture;
        }
        protected set { _tileTexture = value; }
    }

    public bool IsDead { get; private set; }

    public Collider Collider
    {
        get { return collider; }
    }

    protected float MinimumTurnTime
    {
        get { return minimumTurnTime; }
        set { minimumTurnTime = value; }
    }

    protected bool LocalPause { get; set; }

    public float CharacterWidth
    {
        get { return _characterWidth; }
    }

    protected Transform OwnTransform { get; private set; }

    public float Speed { get; protected set; }

    public ISteeringModule SteeringModule
    {
        get
        {
            if (_steeringModule == null)
                _steeringModule = GetSteeringModule();
            return _steeringModule;
        }
    }

    /// <summary>
    /// Explicit interface call used for grid-stepped movement, shifting the pending direction into
    /// Direction and updating the tile rotation.
    /// </summary>
    void ICharacter.OnMove()
    {
        LastDirection = Direction;
        Direction = NextDirection;
        TileRotation = GetRotationForDirection(Direction);
    }

    /// <summary>
    /// Get's the initial speed of the character. This method is called in the start method.
    /// </summary>
    /// <returns>The initial speed of character.</returns>
    protected abstract float GetInitialSpeed();

    protected virtual void Start()
    {
        Speed = GetInitialSpeed();
    }

    protected virtual void Awake()
    {
        OwnTransform = transform;
    }

    protected virtual void Update()
    {
        // While paused, neither steering, movement nor collision runs, so turn timing keeps
        // running in real time.
        if (GameManager.Instance.Paused || LocalPause)
            return;

        SteeringModule.Update(Time.deltaTime);

        // Order matters: the direction is decided before the move vector is computed, then the
        // turn is consumed so CanTurn blocks turns for minimumTurnTime.
        CalculateNextMovementDirection();

        Vector3 move = GetUnitVectorForDirection(NextDirection);

        // if character is turning, consume the turn.
        if(Direction != NextDirection)
        {
            ConsumeTurn();
            OnTurn(move);
        }

        Direction = NextDirection;

        OnMove(move);

        // The raycast runs after moving, so collisions are tested from the new head position.
        RaycastHead(move);
    }

    protected Vector3 GetUnitVectorForDirection(MovementDirection direction)
    {
        switch (direction)
        {
            case MovementDirection.Down:
                return new Vector3(0, 0, -1);
            case MovementDirection.Up:
                return new Vector3(0, 0, 1);
            case MovementDirection.Right:
                return new Vector3(1, 0, 0);
            case MovementDirection.Left:
                return new Vector3(-1, 0, 0);
            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Casts rays ahead of the head to see if a game item is in front of it.
    /// If so, the collision with that item is handled.
    /// </summary>
    /// <param name="move">The movement unit (in one of the major axes) of the tile</param>
    protected void RaycastHead(Vector3 move)
    {
        Vector3 direction = GetUnitVectorForDirection(Direction) ;
        
        // make sure you don't hit yourself
        RaycastHit hit;
        // Rays start half a width ahead of the centre so they begin outside the character's own
        // collider.
        Vector3 position = OwnTransform.position + direction * CharacterWidth * 0.5f;

        // add slight offset to angled raycasts to maximize the search
        Vector3 offset = Vector3.Cross(direction, Vector3.up)* CharacterWidth * 0.8f;

        // create rays, a center ray and two offset rays
        Vector3[] rayPositions = new[]{position, position - offset, position + offset};

        // different sensitivity for each ray
        float[] magnitudes = new[]{1.2f, 1f, 1f};

        // if any of the rays hit a game item, collision occurs
        for (int i = 0; i < rayPositions.Length; i++)
        {
            var vector3 = rayPositions[i];
            float magnitude = magnitudes[i];
            Ray ray = new Ray(vector3, direction);

            if (Physics.Raycast(ray, out hit, CharacterWidth*magnitude))
            {
                MonoBehaviour[] monoBehaviours = hit.transform.GetComponents<MonoBehaviour>();
                bool collision = false;
                foreach (MonoBehaviour monoBehaviour in monoBehaviours)
                {
                    if (monoBehaviour as IGameItem==null)
                        continue;
                    OnCollision(monoBehaviour as IGameItem);
                    collision = true;
                }

                // Stops after the first ray that hits a game item, so one obstacle is not handled
                // twice by overlapping rays.
                if (collision)
                    break;
            }
        }
    }

    protected virtual void OnTurn(Vector3 move)
    {
    }

    /// <summary>
    /// The various aspects of the movement of the character.
    /// </summary>
    /// <param name="move">The movement vector (non deltaTime/speed dependant)</param>
    protected virtual void OnMove(Vector3 move)
    {
        OwnTransform.position += move * Time.deltaTime * Speed;
    }

    /// <summary>
    /// Consumes the turn for ICharacter, only to be called after the character actually intends to move
    /// If so, the ICharacter will not be able to turn for a few moments.<see cref="ACharacter.CanTurn"/> 
    /// </summary>
    protected void ConsumeTurn()
    {
        lastTurnTime = Time.time;
    }

    /// <summary>
    /// Checks if the ICharacter should be allowed to move
    /// </summary>
    /// <returns>Returns true if the ICharacter should move, false if not.</returns>
    protected bool CanTurn()
    {
        // Strictly greater: with minimumTurnTime 0.2 and a turn at t=5.0, the next turn is
        // possible only after t=5.2.
        return Time.time > lastTurnTime + minimumTurnTime;
    }

    /// <summary>
    /// Calculates the next movement direction for the character. This is called every update.
    /// </summary>
    public virtual void CalculateNextMovementDirection()
    {
        // Without a steering module, NextDirection keeps its last value and the character goes
        // straight.
        if(SteeringModule!=null && CanTurn())
            NextDirection = SteeringModule.GetNextMovementDirection(Direction);
    }

    /// <summary>
    /// Should get a steering module for the character.
    /// </summary>
    /// <returns>The steering module</returns>
    protected virtual ISteeringModule GetSteeringModule()
    {
        return null;
    }

    /// <summary>
    /// Sets the tile textures for the character.
    /// </summary>
    /// <param name="head"></param>
    /// <param name="body"></param>
    /// <param name="corner"></param>
    /// <param name="tail"></param>
    public void SetTextures(Texture2D head, Texture2D body, Texture2D corner, Texture2D tail)
    {
        TileTexture = head;
        BodyTexture = body;
        CornerTexture = corner;
        TailTexture = tail;
    }

    /// <summary>
    /// Handles the collision event of the character body.
    /// </summary>
    /// <param name="collisionObject">The collision object.</param>
    public virtual void OnCollision(IGameItem collisionObject)
    {
        // Any other game item, such as a pickup, is left to subclasses; these three kinds kill the
        // character.
        if (collisionObject is IEnvironment
            || collisionObject is ICharacter
            || collisionObject is ICharacterBody)
            Die();
    }

    /// <summary>
    /// The snake is killed and the appropriate logic is called
    /// </summary>
    protected virtual void Die()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Gets the signed offset from A to B as a value from -1 to 2,
    /// 2 if A and B are at a reverse angle.
    /// </summary>
    /// <param name="a">The A movement direction</param>
    /// <param name="b">The B movement direction</param>
    /// <returns>0 if A and B are parallel, 1 if A is a right turn from B, -1 if A is a left turn from B</returns>
    protected int GetOffsetSigned(MovementDirection a, MovementDirection b)
    {

        // Wraps the difference into -1..2; e.g. a=3, b=0 gives -3, plus 4 equals 1.
        int diff = (int) b - (int) a;
        if (diff <= -2)
            diff += 4;
        else if (diff > 2)
            diff -= 4;

        return diff;
    }

    /// <summary>
    /// Returns an absolute value of the offset from A to B
    /// </summary>
    /// <param name="a">The A movement direction</param>
    /// <param name="b">The B movment direction</param>
    /// <returns>0 if A and B are parallel 2 if A and B are at a reverse angle.</returns>
    protected int GetOffset(MovementDirection a, MovementDirection b)
    {
        // No wrap-around, so directions 0 and 3 give 3 rather than 1.
        return Mathf.Abs((int)a - (int)b);
    }

    /// <summary>
    /// Returns the corresponding rotation number for a given direction
    /// </summary>
    /// <param name="dir"></param>
    /// <returns>The direction's number times 90</returns>
    protected int GetRotationForDirection(MovementDirection dir)
    {

        // Assumes enum values 0..3, giving 0, 90, 180 or 270 degrees.
        return (int)dir* 90;
    }

    #region helper methods

    /// <summary>
    /// Rotates the given direction by an amount of quarter turns,
    /// wrapping around the four directions.
    /// </summary>
    /// <param name="current">The current direction</param>
    /// <param name="amount">The number of quarter turns</param>
    /// <returns>The rotated direction</returns>
    protected MovementDirection RotateDirection(MovementDirection current, int amount)
    {
        // Wraps only once, so amount must be within -4..4 to stay inside 0..3.
        int result = (int) current + amount;
        if (result > 3)
            result -= 4;
        else if (result < 0)
            result += 4;

        return (MovementDirection) result;
    }

    #endregion
}
