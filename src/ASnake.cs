/*
 * Implements a snake character whose body is a list of segments, drawn as one generated mesh
 * between separate head and tail renderers. OnTurn adds a segment at the head at each turn. OnMove
 * trims the body to CurrentLength, then rebuilds the mesh and the box colliders. Timed effects
 * (invincibility, freeze, speed, stealth, mushroom) push named skins onto a time-based stack. Its
 * change event swaps textures through a static cache shared by every snake. Awake must run before
 * Start, because Start reads the body renderer that Awake creates. Death stops Update, fades the
 * snake or spawns effects, and destroys everything three seconds later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;

public abstract class ASnake : ACharacter
{
	public enum SnakeColorEffect
	{
		Normal,
		Frozen,
		Poisoned,
	}

	/// <summary>
	/// Die starts the alpha fade after _dieTime and destroys the snake after _dieTime + _fadeTime,
	/// which is 3 seconds.
	/// </summary>
	private static readonly float _fadeTime = 1.0f;
	private static readonly float _dieTime = 2.0f;
	
	/// <summary>
	/// Update lowers this every unpaused frame, so it can go below zero. Any positive value makes
	/// OnCollision ignore hits from segments and other snakes.
	/// </summary>
	private float _invincibilityTime;
	private bool _frozen;
	/// <summary>
	/// Counts overlapping Freeze calls, so that only the last pending Unfreeze clears _frozen.
	/// </summary>
	private int _freezes;
	/// <summary>
	/// Set by Die so that Update returns at once while the death fade and destruction run.
	/// </summary>
	private bool _dying;
	/// <summary>
	/// Counts only active speed-ups. The next field adds 1 for each speed change and subtracts 1
	/// for each slow-down.
	/// </summary>
	protected int _speedModifiers;
	protected int _speedModsIncludingSlow;
	
	/// <summary>
	/// Index 0 is the oldest segment, at the tail end. The last index is the newest one, created at
	/// the head in OnTurn.
	/// </summary>
	private List<SnakeSegment> body = new List<SnakeSegment>();
	private Mesh mesh;
	
	private MeshFilter filter;

	/// <summary>
	/// OnSkinChanged and OnSkinTimeout subscribe to this in Start. OnSkinChanged treats a null or
	/// empty name as the cue to restore the original skin.
	/// </summary>
	protected TimeBasedStack<string> _skinStack = new TimeBasedStack<string>();

	protected Transform Tail 
	{
		get 
		{
			return tail;
		}
	}
	
	[SerializeField] private Renderer _tailRenderer;
	protected virtual Renderer TailRenderer 
	{
		get 
		{
			return _tailRenderer;
		}
	}

	[SerializeField] private Renderer _headRenderer;
	protected virtual Renderer HeadRenderer 
	{
		get 
		{
			return _headRenderer;
		}
	}

	protected virtual Renderer BodyRenderer { get; set; }
	
	[SerializeField] private Material _bodyMaterial;
	
	[SerializeField]
	private Transform tail;
	
	public float CurrentLength { get; set; }
	
	protected bool Frozen 
	{
		get 
		{
			return _frozen;
		}
	}
	
	/// <summary>
	/// Assigning through .material changes each renderer's own material instance, so other snakes
	/// keep their textures.
	/// </summary>
	protected void SetSkin(SnakeSkinContainer container)
	{
		HeadRenderer.material.mainTexture = container.HeadTexture;
		BodyRenderer.material.mainTexture = container.BodyTexture;
		TailRenderer.material.mainTexture = container.TailTexture;
	}
	
	protected static GenericCache<SnakeSkinContainer> _skinCache = new GenericCache<SnakeSkinContainer>();
	/// <summary>
	/// Textures for each skin name are fetched from GameManager once and then reused by every snake
	/// through the static cache.
	/// </summary>
	protected void SetSkin(string skin)
	{
		SnakeSkinContainer container = _skinCache.GetItem(skin);
		
		if( container == null )
		{
			container = new SnakeSkinContainer(GameManager.Instance.GetHeadTexture(skin),
			                                     GameManager.Instance.GetBodyTexture(skin),
			                                     GameManager.Instance.GetTailTexture(skin));
			_skinCache.SetItem(skin, container);
		}
		
		SetSkin(container);
	}
	
	/// <summary>
	/// When the stealth skin expires, this moves the head and the current segments back to layer 0,
	/// undoing AddNinja.
	/// </summary>
	protected void OnSkinTimeout(string skin)
	{
		if( skin == "stealth" )
		{
			gameObject.layer = 0;
			foreach (SnakeSegment item in body) 
			{
				item.AssignedTransform.gameObject.layer = 0;
			}
		}
	}

	protected SnakeSkinContainer _originalSkin;
	/// <summary>
	/// Level-2 enemy snakes use a tinted colour and a tail texture scale. Temporary skins are shown
	/// white and unscaled, and the values captured in Start are restored when the stack reports no
	/// skin.
	/// </summary>
	protected void OnSkinChanged(string skin)
	{
		if( string.IsNullOrEmpty(skin) )
		{
			if(GameManager.LevelNumber == 2 && this is EnemySnake)
			{
				TailRenderer.material.mainTextureScale = _tailScale;
				TailRenderer.material.color = _originalColor;
				BodyRenderer.material.color = _originalColor;
				HeadRenderer.material.color = _originalColor;
			}
			SetSkin(_originalSkin);
		}
		else
		{
			if(GameManager.LevelNumber == 2 && this is EnemySnake)
			{
				TailRenderer.material.color = Color.white;
				BodyRenderer.material.color = Color.white;
				HeadRenderer.material.color = Color.white;
				TailRenderer.material.mainTextureScale = Vector2.one;
			}
			SetSkin( skin );
		}
	}

	private Vector2 _tailScale;
	private Color _originalColor;

	protected abstract float GetInitialLength();
	
	protected void ApplyTemporarySkin( string skin, float time, bool incrementTime = true )
	{
		_skinStack.Add (skin, time, incrementTime, false);
	}
	
	/// <summary>
	/// Destroys each segment's collider so the dying body no longer triggers collisions.
	/// </summary>
	protected void StripScripts()
	{
		foreach (SnakeSegment item in body) 
		{
			Destroy(item.Collider);
		}
	}
	
	/// <summary>
	/// Layer "Ninja" is applied now to the head and the existing segments. The "stealth" skin's
	/// timeout later resets them through OnSkinTimeout.
	/// </summary>
	public void AddNinja( float time )
	{
		int newLayer = LayerMask.NameToLayer("Ninja");
		this.gameObject.layer = newLayer;
		foreach (SnakeSegment item in body) 
		{
			item.AssignedTransform.gameObject.layer = newLayer;
		}
		ApplyTemporarySkin("stealth", time);
	}
	
	/// <summary>
	/// Time stacks while invincibility is still running. If the old value had already dropped to
	/// zero or below, it is reset to exactly time, so a leftover negative value does not shorten
	/// it. For example, old -3 plus 5 gives 2, which is then reset to 5.
	/// </summary>
	public void AddInvincibilityTime(float time, bool applySkin = true)
	{
		var oldTime = _invincibilityTime;
		_invincibilityTime += time;
		
		if( applySkin ) {
			ApplyTemporarySkin("super", time);
		}
		
		if( oldTime <= 0 ) {
			_invincibilityTime = time;
		}
	}
	
	protected void FlashInvincibility(float flashesPerSecond)
	{
		StartCoroutine(FlashInvincibilityCoroutine(flashesPerSecond));
	}
	
	/// <summary>
	/// PingPong(x, 0.5) stays in 0..0.5, so alpha swings between 0.5 and 1. A full PingPong cycle
	/// spans one unit of x. Halving the rate therefore gives, for 4 flashes per second, 2 full
	/// cycles per second. The loop ends with alpha set back to 1.
	/// </summary>
	private IEnumerator FlashInvincibilityCoroutine(float flashesPerSecond)
	{
		flashesPerSecond /= 2.0f;
		while( _invincibilityTime > 0 )
		{
			yield return null;
			SetSnakeAlpha( 0.5f + Mathf.PingPong(_invincibilityTime * flashesPerSecond, 0.5f) );
		}
		SetSnakeAlpha(1);
	} 
	
	/// <summary>
	/// Uses a coroutine because MonoBehaviour.Invoke only calls a named method without arguments,
	/// while the speed reversal needs the amount that was applied.
	/// </summary>
	private void InvokeIn<T>(Action<T> toInvoke, T parameter, float time)
	{
		StartCoroutine(InvokeInCoroutine(toInvoke, parameter, time));
	}
	
	private IEnumerator InvokeInCoroutine<T>(Action<T> toInvoke, T parameter, float time)
	{
		yield return new WaitForSeconds(time);
		toInvoke(parameter);
	}
	
	private void InvokeIn<T, U>(Action<T,U> toInvoke, T parameter1, U parameter2, float time)
	{
		StartCoroutine(InvokeInCoroutine(toInvoke, parameter1, parameter2, time));
	}
	
	private IEnumerator InvokeInCoroutine<T, U>(Action<T,U> toInvoke, T parameter1, U parameter2, float time)
	{
		yield return new WaitForSeconds(time);
		toInvoke(parameter1, parameter2);
	}


	/// <summary>
	/// The afro skin and the inverted steering both last the same time.
	/// </summary>
	public void AddMushroomTime(float time)
	{
		ApplyTemporarySkin("afro", time);
		SteeringModule.AddInversionTime(time);
	}

	public void AddNoSteeringTime(float time)
	{
		PlayBootsTrackSound();
		SteeringModule.AddNoSteeringTime(time);
	}
	
	/// <summary>
	/// The length never goes below 1. For example, a length of 3 with amount -5 gives 1.
	/// </summary>
	public void ModifyLength(int amount)
	{
		CurrentLength = Mathf.Max(CurrentLength + amount, 1);
	}
	
	protected virtual void PlayPoisonedSound(){}
	protected virtual void PlayBiteSound(){}
	protected virtual void PlaySpeedSound(){}
	protected virtual void PlayFrozenSound(){}
	protected virtual void PlayBootsTrackSound(){}
	protected virtual void PlayInvulnerabilitySound(){}
	
	protected virtual void ApplyTracksuit(){}
	protected virtual void RemoveTracksuit(){}
	protected virtual void SpeedModified(int currentSpeedModifier){}
	
	/// <summary>
	/// Any slow-down that would push Speed below 1 is reduced to the amount that lands exactly on
	/// 1. For example, Speed 2 with -1.5 becomes -1. RemoveSpeedup is then scheduled with that
	/// applied amount, so Speed returns to 2. Mathf.Sign(0) is 1, so a slow-down cut to zero still
	/// adds 1 here. RemoveSpeedup later subtracts that same 1.
	/// </summary>
	public void ModifySpeed(float speedModifier, float time) 
	{	
		if( speedModifier > 0 )
		{
			PlaySpeedSound();
			_speedModifiers++;
			ApplyTemporarySkin("track_suit", time, false);
		}
		
		if( Speed + speedModifier < 1.0f )
		{
			speedModifier = -(Speed - 1.0f);
		}
		
		if( speedModifier <= 0 ) 
		{
			PlayBootsTrackSound();
			ApplyTemporarySkin("metal", time, false);
		}
		
		Speed += speedModifier;

		_speedModsIncludingSlow += (int)Mathf.Sign(speedModifier);
		SpeedModified(_speedModsIncludingSlow);
		this.InvokeIn<float>(RemoveSpeedup, speedModifier, time);
	}
	
	/// <summary>
	/// Undoes the amount recorded by ModifySpeed, keeping Speed at 1 or more. RemoveTracksuit runs
	/// only when the last active speed-up ends.
	/// </summary>
	private void RemoveSpeedup(float speedModifier)
	{
		Speed -= speedModifier;
		if( Speed < 1.0f )
		{
			Speed = 1.0f;
		}
		
		if( speedModifier > 0 )
		{
			_speedModifiers--;
			if( _speedModifiers <= 0 )
			{
				_speedModifiers = 0;
				RemoveTracksuit();
			}
		}
		
		_speedModsIncludingSlow -= (int)Mathf.Sign(speedModifier);
		SpeedModified(_speedModsIncludingSlow);
	}
	
	protected virtual void OnIceCube(){}
	
	/// <summary>
	/// Each call schedules its own Unfreeze by name. While _frozen is set, Update still ticks the
	/// steering timers but skips movement.
	/// </summary>
	public void Freeze(float time) 
	{
		PlayFrozenSound();

		_frozen = true;
		_freezes++;
		Invoke("Unfreeze", time);
		ApplyTemporarySkin("ice", time);
		
		OnIceCube();
	}
	
	private void Unfreeze() 
	{
		// Only the last of overlapping freezes to end lets the snake move again.
		if (--_freezes > 0) return;
		_frozen = false;
		SpeedModified(_speedModsIncludingSlow);
	}
	
	/// <summary>
	/// The body mesh lives on its own GameObject with its own renderer. Both the filter and the
	/// mesh are kept so UpdateBodyMesh can rebuild them and DestroySelf can remove them.
	/// </summary>
	protected override void Awake() 
	{
		base.Awake();
		filter = new GameObject(name + " body", typeof(MeshRenderer), typeof(MeshFilter)).GetComponent<MeshFilter>();
		BodyRenderer = filter.GetComponent<MeshRenderer>();
		BodyRenderer.material = _bodyMaterial;

		filter.mesh = mesh = new Mesh();
	}
	
	/// <summary>
	/// This effect prefab is loaded once, shared by all snakes and used by DieRetro on level 2.
	/// </summary>
	private static GameObject _derez;
	
	/// <summary>
	/// The original textures, colour and tail scale are captured before subscribing to the skin
	/// stack, so the first skin change can still restore them. The first segment starts half a unit
	/// behind the head along world -Z and is marked as the last one.
	/// </summary>
	protected override void Start()
	{
		if(_derez == null && GameManager.LevelNumber == 2)
		{
			_derez = Resources.Load("Prefabs/ExplosiveRetro") as GameObject;
		}
		
		Texture2D headTexture = HeadRenderer.material.mainTexture as Texture2D;
		Texture2D bodyTexture = BodyRenderer.material.mainTexture as Texture2D;
		Texture2D tailTexture = TailRenderer.material.mainTexture as Texture2D;

		_tailScale = TailRenderer.material.mainTextureScale;
		_originalColor = TailRenderer.material.color;

		_originalSkin = new SnakeSkinContainer(headTexture, bodyTexture, tailTexture);
		_skinStack.OnChanged += OnSkinChanged;
		_skinStack.OnItemTimeout += OnSkinTimeout;

		base.Start();

		CurrentLength = GetInitialLength();
		
		SnakeSegment segment = SnakeSegment.CreateSegment((1).ToString(), OwnTransform, this);
		Transform t = segment.AssignedTransform;
		t.position = OwnTransform.position - Vector3.forward * 0.5f;
		segment.SetLast();
		body.Add(segment);
	}

	/// <summary>
	/// Iterates by index from the end without copying the list. For that reason, OnMove collects
	/// segments to remove and deletes them only after the loop.
	/// </summary>
	private IEnumerable<T> Reverse<T>(IList<T> source)
	{
		for( int i = source.Count - 1; i >= 0; i-- )
		{
			yield return source[i];	
		}
	}
	
	protected void FadeToBones( float fadeTime )
	{
		SetDeathTextures();

		StartCoroutine(FadeToBonesCoroutine( fadeTime ));
	}
	
	/// <summary>
	/// t drops by deltaTime / fadeTime each frame, so a 1-second fade at 60 fps takes about 60
	/// frames. The final call pins it to 0, because the loop can end with t just below 0.
	/// </summary>
	private IEnumerator FadeToBonesCoroutine( float fadeTime )
	{
		float t = 1.0f;
		while( t > 0.0f )
		{
			yield return null;
			t -= (Time.deltaTime / fadeTime);
			SetDeathLerp( t );
		}
		SetDeathLerp(0.0f);
	}
	
	/// <summary>
	/// This parameterless overload lets Die schedule the fade by name with Invoke.
	/// </summary>
	protected void FadeToDeath()
	{
		FadeToDeath( _fadeTime );
	}
	
	protected void FadeToDeath( float fadeTime )
	{
		StartCoroutine(FadeToDeathCoroutine( fadeTime ));
	}
	
	private IEnumerator FadeToDeathCoroutine( float fadeTime )
	{
		float t = 1.0f;
		while( t > 0.0f )
		{
			yield return null;
			t -= (Time.deltaTime / fadeTime);
			SetSnakeAlpha( t );
		}
		SetSnakeAlpha(0.0f);
	}
	
	protected void SetDeathLerp( float t )
	{
		BodyRenderer.material.SetFloat("_Blend", t);
		HeadRenderer.material.SetFloat("_Blend", t);
		TailRenderer.material.SetFloat("_Blend", t);
	}
	
	/// <summary>
	/// Level 1 uses the chalk skin and every other level uses bone, loaded through the same cache
	/// as SetSkin. Each material switches to the lerp shader, with the death texture in _Texture2
	/// and its current texture left in place, so SetDeathLerp can blend between them.
	/// </summary>
	protected void SetDeathTextures()
	{
		string skin = GameManager.LevelNumber == 1 ? "chalk" : "bone";
		SnakeSkinContainer container = _skinCache.GetItem(skin);
		
		if( container == null )
		{
			container = new SnakeSkinContainer(GameManager.Instance.GetHeadTexture(skin),
			                                     GameManager.Instance.GetBodyTexture(skin),
			                                     GameManager.Instance.GetTailTexture(skin));
			_skinCache.SetItem(skin, container);
		}

		Shader fadeShader = Shader.Find("Unlit/Transparent Lerp");

		Material mat = BodyRenderer.material;
		mat.shader = fadeShader;
		mat.SetTexture("_Texture2", container.BodyTexture);

		mat = HeadRenderer.material;
		mat.shader = fadeShader;
		mat.SetTexture("_Texture2", container.HeadTexture);

		mat = TailRenderer.material;
		mat.shader = fadeShader;
		mat.SetTexture("_Texture2", container.TailTexture);
	
	}
	
	/// <summary>
	/// Head and tail take the body material's RGB colour, with only the alpha replaced.
	/// </summary>
	protected virtual void SetSnakeAlpha(float currentAlpha)
	{
		Color color = BodyRenderer.material.color;
		color.a = currentAlpha;
		SetSnakeColor(color);
	}
	
	protected virtual void SetSnakeColor(Color color)
	{
		HeadRenderer.material.color = color;
		BodyRenderer.material.color = color;
		TailRenderer.material.color = color;
	}
	
	/// <summary>
	/// The new segment starts at the head, nudged back along the move, and becomes the link target
	/// of the previous newest segment. The head's yaw then snaps to the nearest multiple of 90. For
	/// example, 88.7 / 90 rounds to 1, giving 90.
	/// </summary>
	protected override void OnTurn(Vector3 move) 
	{
		SnakeSegment segment = SnakeSegment.CreateSegment((body.Count + 1).ToString(), OwnTransform, this);
		Transform t = segment.AssignedTransform;
		t.position = OwnTransform.position - move * 0.001f; // do this to make sure the lighting doesn't fuck up
		if( body.Count > 0 )
		{
			body[body.Count - 1].SetLinkedSegment( segment );
		}
		body.Add( segment );
		
		Vector3 myEulers = Quaternion.LookRotation(move).eulerAngles;
		myEulers.y = (int)Mathf.RoundToInt(myEulers.y / 90) * 90;
		OwnTransform.eulerAngles = myEulers;
	}
	
	/// <summary>
	/// A snake wearing the super skin calls this on the snake it hit. If this snake is also super,
	/// nothing happens.
	/// </summary>
	public void OnCollisionSuper( SnakeSegment segment ) 
	{
		if( _skinStack.Current == "super" )
		{
			return;
		}
		
		OnCollision(segment);
	}
	
	/// <summary>
	/// Pickups go straight to base handling. Hits against a segment or another snake return early
	/// when super passes the hit on, when invincible, or when the segment is this snake's newest
	/// one, which touches the head. When the other snake's direction equals
	/// RotateDirection(Direction, 2), that snake also receives a collision with this snake's oldest
	/// segment.
	/// </summary>
	public override void OnCollision(IGameItem collidedObject)
	{
		IPickup pickup = collidedObject as IPickup;
		if(pickup != null)
		{
			pickup.OnPickup(this);
		}
		else if(collidedObject is SnakeSegment)
		{
			SnakeSegment segment = (SnakeSegment)collidedObject;
			if(!(segment.BelongsTo is Snake) && _skinStack.Current == "super" )
			{
				segment.BelongsTo.OnCollisionSuper(body[0]);
				return;
			}
			if(_invincibilityTime > 0) return;
			if(body.Count > 0 && segment == body[body.Count - 1]) return;
		}
		else if(collidedObject is ASnake)
		{
			if((collidedObject as ASnake) == this) return;
			
			ASnake snake = collidedObject as ASnake;
			if(!(snake is Snake) && _skinStack.Current == "super" ) 
			{
				snake.OnCollisionSuper(body[0]);
				return;
			}
			
			if(snake.Direction == RotateDirection(Direction, 2))
			{
				snake.OnCollision(body[0]);
			}
			if(_invincibilityTime > 0) return;
			
		}

		base.OnCollision(collidedObject);
	}

	/// <summary>
	/// Walks segments from newest to oldest, adding up their lengths. The first segment that takes
	/// the total past CurrentLength has its End moved toward Start so the total equals
	/// CurrentLength exactly. Every older segment is then removed. For example, lengths 2, 3 and 4
	/// with CurrentLength 6 give 2, then 5, then 9; the third segment's End ends up 1 unit from its
	/// Start.
	/// </summary>
	protected override void OnMove (Vector3 move)
	{
		base.OnMove (move);

		float currentPosition = 0;
		List<SnakeSegment> toRemove = null;
		bool stopNextIterations = false;
		foreach (SnakeSegment segment in Reverse(body))
		{
			if( stopNextIterations )
			{
				if( toRemove == null )
				{
					toRemove = new List<SnakeSegment>();
				}
				toRemove.Add(segment);
				continue;
			}
			
			float previousPosition = currentPosition;
			currentPosition += Vector3.Distance(segment.Start.position, segment.End.position);
			
			if( currentPosition > CurrentLength ) 
			{
				stopNextIterations = true;
				segment.End.position = segment.Start.position - (segment.Direction * (CurrentLength - previousPosition));
			}
		}
		
		if( toRemove != null )
		{
			foreach (var item in toRemove) 
			{
				Destroy(item.End.gameObject);
				body.Remove(item);
			}
		}
		
		if( body.Count > 0 )
		{
			body[0].SetLast();
		}
		
		UpdateBodyMesh();
		UpdateBodyColliders();
	}
	
	/// <summary>
	/// Spawns the effect at the head and about one per unit along each segment. For example, a
	/// segment 3.5 long gets effects at i = 1, 2 and 3, at fractions 1/3.5, 2/3.5 and 3/3.5.
	/// </summary>
	private void DieRetro()
	{
		Instantiate(_derez, OwnTransform.position, Quaternion.identity);
		foreach(SnakeSegment sshe in body)
		{
			Vector3 end = sshe.AssignedTransform.position;
			Vector3 start = sshe.Start.position;
			Vector3 delta = end - start;
			float distance = Vector3.Distance(start, end);


			for(float i = 1; i < distance; i++)
			{
				Instantiate(_derez, start + delta *i/distance, Quaternion.identity);
			}
		}
		
		FadeToDeath(0.5f);
	}
	
	/// <summary>
	/// Die schedules this by name. Segment objects, the body mesh object, the tail, the mesh asset
	/// and finally the root object are all destroyed.
	/// </summary>
	protected virtual void DestroySelf() 
	{
		base.Die();
		
		// Destroy Body Segments
		foreach (SnakeSegment segment in body) 
		{
			Destroy(segment.AssignedTransform.gameObject);
		}
		
		Destroy(filter.gameObject);
		Destroy(tail.gameObject);
		Destroy(mesh);
		
		Destroy(OwnTransform.root.gameObject);
	}
	
	/// <summary>
	/// On level 2 the effects and a 0.5-second fade replace the other path. Otherwise the snake
	/// blends to the death textures over 1 second, then fades out starting at 2 seconds. Either
	/// way, DestroySelf runs at 3 seconds.
	/// </summary>
	protected override void Die() 
	{		
		_dying = true;
		
		Destroy(collider);
		
		StripScripts();
		
		if(GameManager.LevelNumber == 2)
		{
			DieRetro();
		}
		else
		{
			FadeToBones(_fadeTime);
			Invoke("FadeToDeath", _dieTime);
		}
		
		LocalPause = true;
		Invoke("DestroySelf", _dieTime + _fadeTime);
		
	}

	/// <summary>
	/// Each segment's transform is turned toward its Start and snapped to 90 degrees. Its box is
	/// centred at length / 2 so it spans from the transform to Start, with CharacterWidth as its
	/// width.
	/// </summary>
	private void UpdateBodyColliders()
	{
		foreach (SnakeSegment segment in body)
		{

			segment.AssignedTransform.LookAt(segment.Start);
			Vector3 myEulers = segment.AssignedTransform.eulerAngles;
			myEulers.y = (int)Mathf.RoundToInt(myEulers.y / 90) * 90;
			segment.AssignedTransform.eulerAngles = myEulers;

			BoxCollider box = segment.AssignedTransform.collider as BoxCollider;

			float length = (segment.Start.position - segment.End.position).magnitude;

			box.center = new Vector3(0, 0, length/2);
			box.size = new Vector3(CharacterWidth, 1, length);

		}

		// The tail follows the oldest segment, or the head itself when there are no segments.
		Transform closestObjectSegment = null;

		if(body.Count < 1)
		{
			closestObjectSegment = OwnTransform;
		}
		else
		{
			closestObjectSegment = body[0].AssignedTransform;
		}

		tail.position = closestObjectSegment.position;
		tail.rotation = closestObjectSegment.rotation;
	}
	
	/// <summary>
	/// Skin and invincibility timers only advance while the game is unpaused. A frozen snake skips
	/// the bounds check and movement. A head outside GameBounds on the x/z plane kills the snake.
	/// </summary>
	protected override void Update()
	{
		if( _dying ) return; // shit was bugging out when in dying mode
		
		if(!GameManager.Instance.Paused)
		{
			_skinStack.Update( Time.deltaTime );
			_invincibilityTime -= Time.deltaTime;
		}
		
		if(_frozen) 
		{
			SteeringModule.Update(Time.deltaTime);
			return;
		}
		
		Vector3 position = OwnTransform.position;
		if( !GameManager.Instance.GameBounds.Contains(new Vector2(position.x, position.z)) )
		{
			Die();
			return;
		}
		
		base.Update();
	}
	
	/// <summary>
	/// Builds an unindexed triangle list, so each vertex belongs to exactly one triangle. V grows
	/// along the body, so the texture runs on without seams from segment to segment.
	/// </summary>
	private void UpdateBodyMesh()
	{
		if(mesh == null)
		{
			mesh = new Mesh();
			filter.mesh = mesh;
		}
		
		float halfWidth = CharacterWidth / 2;
		List<Vector3> verts = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		
		// This is a quarter of the circumference for width CharacterWidth. Each corner adds half
		// of it, spread over 9 slices. For a width of 1 that is about 1.571, giving 0.087 per
		// slice and 0.785 per corner.
		float extentPerMesh = 2 * Mathf.PI * CharacterWidth / 4;
		float nextUVExtent = 0;
		float nextMeshUVMin = 0;
		int i = 0;
		int last = body.Count - 1;
		foreach (var item in this.Reverse(body)) 
		{
			Vector3 delta = item.Direction;
			Vector3 start = item.Start.position;
			if( i == 0 )
			{
				start += (delta * 0.003f); // doing this because it fucks up the lighting
			}
			
			// Corners pull the start back by half a width, and every segment except the last
			// extends its end by half a width, so adjoining quads overlap at joints.
			if( item.HasCorner )
			{
				start -= delta * halfWidth;
			}
			Vector3 end = item.End.position;
			// the last segment is going to be hidden by the head and tail just due to the overlap
			// so instead of hiding a corner, unhide the end of the snake, looks way better, also
			// shorten the end by a bit to avoid the lighting fuck up again
			if( i == last )
			{
				end -= (delta * 0.005f);
			}			
			if( !item.Last ) 
			{
				end += delta * halfWidth;
			}
			
			i++;
			
			// The cross product with up gives the horizontal perpendicular, scaled by halfWidth. a
			// and b are the start edges; c and d are the end edges.
			Vector3 normal = Vector3.Cross( delta, Vector3.up) * halfWidth;
			Vector3 a = start - normal;
			Vector3 b = start + normal;
			Vector3 c = end - normal;
			Vector3 d = end + normal;
			
			nextMeshUVMin = nextUVExtent;
			
			if( item.HasCorner )
			{
				int totalSides = 9;
				
				Vector3 nextOffset = item.NextOffset;
				
				Vector3 uvPoint = a;
				float uvMinA = 1;
				float uvMinB = 0;
				
				// Choose most outside point and use that
				// If on the top branch of the cylinder (c, then)
				// 	this point will be minY
				// otherwise (else)
				//	it does not touch minY (instead will be min in the lower right)
				float sizeA = Vector3.Distance((start + nextOffset), a);
				float sizeB = Vector3.Distance((start + nextOffset), b);
				// The fan pivots on whichever of a and b lies closer to start + NextOffset, and
				// the U values swap to match.
				if( sizeA > sizeB )
				{
					uvPoint = b;
					uvMinA = 0;
					uvMinB = 1;
				}
				
				Vector3 forward = item.Direction * CharacterWidth;
				Vector3 up = Vector3.forward * CharacterWidth;
				Quaternion startRotation = Quaternion.LookRotation(forward);
				Quaternion end3 = Quaternion.LookRotation(-nextOffset);
				// Nine triangles sweep the width vector from the segment direction round to
				// -NextOffset.
				for( int j = 0; j < totalSides; j++ )
				{
					Vector3 t = uvPoint + (Quaternion.Lerp(startRotation, end3,((float)j)/totalSides) * up);
					Vector3 s = uvPoint + (Quaternion.Lerp(startRotation, end3,((float)(j+1))/totalSides) * up);
					
					Vector2 uv1 = new Vector2(uvMinB, nextUVExtent);
					Vector2 uv2 = new Vector2(uvMinA, nextUVExtent);
					
					nextUVExtent += (extentPerMesh / totalSides) * .5f;
					
					Vector2 uv3 = new Vector2(uvMinB, nextUVExtent);
					
					
					verts.Add(uvPoint);
					uvs.Add(uv2);
					
					// Vertex order is swapped in the other case, which reverses the triangle's
					// winding.
					if( sizeA > sizeB )
					{
						verts.Add(t);
						uvs.Add(uv1);
						
						verts.Add(s);
						uvs.Add(uv3);
					}
					else
					{
						verts.Add(s);
						uvs.Add(uv3);
						
						verts.Add(t);
						uvs.Add(uv1);
					}
				}
				nextMeshUVMin = nextUVExtent;
			}
			
			// The quad's V runs from nextMeshUVMin, which is after any corner fan, to the extent
			// after adding this segment's length.
			nextUVExtent += Vector3.Distance(start, end);
			
			verts.Add( c );
			uvs.Add(new Vector2(1, nextUVExtent));
			
			verts.Add( b );
			uvs.Add(new Vector2(0, nextMeshUVMin));
			
			verts.Add( a );
			uvs.Add(new Vector2(1, nextMeshUVMin));
			
			verts.Add( c );
			uvs.Add(new Vector2(1, nextUVExtent));
			
			verts.Add( d );
			uvs.Add(new Vector2(0, nextUVExtent));
			
			verts.Add( b );
			uvs.Add(new Vector2(0, nextMeshUVMin));
		}
		
		
		// The mesh is cleared first, so the old triangle indices never refer to vertices that the
		// new, possibly shorter, array no longer has.
		mesh.Clear();
		mesh.vertices = verts.ToArray();
		mesh.uv = uvs.ToArray();
		
		// One index per vertex makes three consecutive vertices a triangle. Each segment adds 6
		// vertices, plus 27 for a corner.
		int max = verts.Count;
		int[] triangles = new int[max];
		for( int j = 0; j < max; j++ )
		{
			triangles[j] = j;
		}
		mesh.triangles = triangles;
		
		mesh.RecalculateBounds();
	}
}
