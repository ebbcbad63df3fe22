/*
 * Moves a transform, usually a camera, so it scrolls over a content rectangle. Touch or mouse
 * drags set a per-frame velocity, and Update applies that velocity and then lets it decay. The
 * content rect and the panel size give the limits _left, _right, _top and _bottom for the panel's
 * center. Update eases the transform toward _wantedPosition; past a limit with no finger held, it
 * pulls the target back and makes the velocity decay faster. Input comes either from OnFingerDown,
 * OnFingerDrag and OnFingerUp or from ApplyDefaultInput, and a drag that starts mostly along one
 * axis locks the other.
 */
using UnityEngine;

public class ScrollArea
{
    /// <summary>
    /// A panel or content size below this counts as zero and turns off scrolling on that axis.
    /// </summary>
    private const float ZeroMargin = 1e-05f;

    private Transform _trans;

    // the scrollable bounds of the scroll area
    private float _panelWidth;
    private float _panelHeight;

    // the clamping bounds
    // so the content will always stay in the center of the screen if the content is at least as big as the screen
    private float _top;
    /// <summary>
    /// Never above _top; when the content is shorter than the panel, both equal _top.
    /// </summary>
    private float _bottom;

    /// <summary>
    /// _left never exceeds _right; when the content is narrower than the panel, both equal _left.
    /// </summary>
    private float _left;
    private float _right;

    /// <summary>
    /// World units per frame, added to the wanted position in Update without scaling by time.
    /// </summary>
    private Vector2 _velocity;

    // multiply screen drag delta by this to get the world delta (mostly based on zoom and ortho size of the cam)
    private Vector2 _screenToWorldMultiplier;

    /// <summary>
    /// The previous pointer position in screen pixels; each drag step's velocity comes from the
    /// difference with it.
    /// </summary>
    private Vector2 _lastPos;
    /// <summary>
    /// The pointer and transform positions at the press, used to decide and apply an axis lock.
    /// </summary>
    private Vector2 _initialPosition;
    private Vector3 _initialWorldPosition;
    /// <summary>
    /// True from a press inside the camera rect until release; while it is set and AllowOffscreen
    /// is on, the pull-back past the limits is skipped.
    /// </summary>
    private bool _fingerHeld;

    // clamping like the iphone scroll
    private bool _canClamp;
    /// <summary>
    /// _canClamp stays true until the drag first passes 15 pixels, when the lock is decided once;
    /// _clampX or _clampY then zeroes that axis's velocity for the rest of the drag.
    /// </summary>
    private bool _clampX;
    private bool _clampY;

    /// <summary>
    /// The target position; the transform lerps toward it in Update, so the visible motion trails
    /// it.
    /// </summary>
    private Vector3 _wantedPosition;

    public bool AllowClamping { get; set; }
    public bool AllowVelocityScrolling { get; set; }
    public bool AllowOffscreen { get; set; }
    public bool AllowOffscreenDamping { get; set; }
    public bool AllowScrollDamping { get; set; }

    /// <summary>
    /// These rates are multiplied by smoothDeltaTime to give per-frame lerp fractions or step
    /// sizes.
    /// </summary>
    public float VelocityDamping { get; set; }
    public float OffscreenDamping { get; set; }
    public float ScrollDamping { get; set; }

    /// <summary>
    /// InitializeContent can only turn these off, never back on.
    /// </summary>
    public bool AllowHorizontal { get; set; }
    public bool AllowVertical { get; set; }

    public ScrollArea(Camera cam, Rect initialContentRect)
    {
        // An orthographic view is twice orthographicSize tall; size 5 with aspect 1.5 gives a
        // panel 15 wide and 10 tall.
        float panelHeight = cam.orthographicSize * 2f;
        float panelWidth = panelHeight * cam.aspect;
        Init(cam.transform, panelWidth, panelHeight, GetScreenToWorldMultiplier(cam));
        InitializeContent(initialContentRect);
        // Starts at relative (0, 0), the top-left allowed position, and moves there immediately.
        SetRelativeScroll(Vector2.zero, true);
    }

    public ScrollArea(Transform panelTrans, float panelWidth, float panelHeight, Vector2 screenToWorldMultiplier,
        Rect initialContentRect)
    {
        Init(panelTrans, panelWidth, panelHeight, screenToWorldMultiplier);
        InitializeContent(initialContentRect);
        SetRelativeScroll(Vector2.zero, true);
    }

    public static Vector2 GetScreenToWorldMultiplier(Camera cam)
    {
        // Projects the screen origin and points one pixel right and one pixel up, so the distances
        // are world units per pixel; an orthographic size of 5 on a screen 1000 pixels tall gives
        // 0.01 vertically.
        Vector3 worldOrigin = cam.ScreenToWorldPoint(Vector3.zero);
        Vector3 horizontalMove = cam.ScreenToWorldPoint(Vector3.right);
        Vector3 verticalMove = cam.ScreenToWorldPoint(Vector3.up);
        return new Vector2(Vector3.Distance(worldOrigin, horizontalMove), Vector3.Distance(worldOrigin, verticalMove));
    }

    private void Init(Transform panelTrans, float panelWidth, float panelHeight, Vector2 screenToWorldMultiplier)
    {
        AllowClamping = true;
        AllowOffscreen = true;
        AllowOffscreenDamping = true;
        AllowVelocityScrolling = true;
        AllowScrollDamping = true;

        ScrollDamping = 10f;
        VelocityDamping = 3f;
        OffscreenDamping = 5f;

        _trans = panelTrans;
        // The wanted position starts at the current one, so the first Update does not move the
        // transform.
        _wantedPosition = _trans.position;

        _panelWidth = panelWidth;
        _panelHeight = panelHeight;

        AllowHorizontal = panelWidth >= ZeroMargin;
        AllowVertical = panelHeight >= ZeroMargin;

        _screenToWorldMultiplier = screenToWorldMultiplier;
    }

    public void InitializeContent(Rect content)
    {
        _velocity = Vector2.zero;

        // An axis stays on only if both the panel and the content have a size on it.
        AllowHorizontal = AllowHorizontal && content.width >= ZeroMargin;
        AllowVertical = AllowVertical && content.height >= ZeroMargin;

        // The content rect's y is its top edge, and the content extends downward by height; with y
        // 0, height 30 and panel height 10, _top is -5 and _bottom is -25.
        _top = content.y - _panelHeight / 2f;
        _bottom = content.y - content.height + _panelHeight / 2f;
        // Content shorter than the panel would put _bottom above _top; pinning _bottom to _top
        // lines the panel's top edge up with the content's top.
        if (_bottom > _top)
        {
            _bottom = _top;
        }

        // With x 0, width 30 and panel width 15, _left is 7.5 and _right is 22.5.
        _left = content.x + _panelWidth / 2f;
        _right = content.x + content.width - _panelWidth / 2f;
        if (_right < _left)
        {
            _right = _left;
        }
    }

    // scrolling vertically or horizontally, 0 means the content is all the way bottom or left
    // and 1 is at the top or right
    public void SetNormalizedScroll(Vector2 normalizedScrollPos, bool moveImmediately)
    {
        // Example: normalized (0.5, 0) with a span of 20 wide scrolls 10 right from the left
        // limit.
        // Relative y counts down from the top, so normalized y is turned over first.
        normalizedScrollPos.y = 1f - normalizedScrollPos.y;
        SetRelativeScroll(Vector2.Scale(normalizedScrollPos, new Vector2(_right - _left, _top - _bottom)),
            moveImmediately);
    }

    // scrolling vertically or horizontally, it's the relative scroll position from the top left of the
    // acceptable positions for the content
    public void SetRelativeScroll(Vector2 scrollPos, bool moveImmediately)
    {
        // x is straightforward, just move it over
        scrollPos.x = Mathf.Clamp(scrollPos.x, 0, _right - _left);
        // The offset from the left limit becomes an absolute x.
        scrollPos.x += _left;

        // y needs to be reversed because it uses the coordinate system of top = 0
        scrollPos.y = Mathf.Clamp(scrollPos.y, 0, _top - _bottom);
        // With _top -5 and _bottom -25, a relative y of 5 gives a world y of -10, five units below
        // the top limit.
        scrollPos.y = _top - scrollPos.y;

        SetAbsolouteScroll(scrollPos, moveImmediately);
    }

    // this takes the world coordinates for the scroll pos
    public void SetAbsolouteScroll(Vector2 scrollPos, bool moveImmediately)
    {
        _wantedPosition = scrollPos;
        // Only x and y come from the argument; z keeps the transform's depth.
        _wantedPosition.z = _trans.position.z;
        if (moveImmediately)
        {
            _trans.position = _wantedPosition;
        }

        // Clearing the velocity stops a fling from carrying the view past the new target.
        _velocity = Vector2.zero;
    }

    public void ResetVelocity()
    {
        _velocity = Vector2.zero;
        // Also pins the target to the transform's current position, so easing stops instead of
        // finishing the move.
        _wantedPosition = _trans.position;
    }

    public void Update()
    {
        if (_trans == null)
        {
            return;
        }

        // smoothDeltaTime averages recent frame times, so a single slow frame does not cause a
        // jump in the lerp fractions.
        float deltaTime = Time.smoothDeltaTime;
        // The velocity and limits shape the target rather than the transform, and the transform
        // follows the target at the end.
        Vector3 newPosition = _wantedPosition;
        float velocityDamping = VelocityDamping;
        if (AllowVertical)
        {
            float originalY = newPosition.y;
            newPosition.y += _velocity.y;

            // The pull-back runs once the finger is up, or at all times when offscreen dragging is
            // off.
            if (!_fingerHeld || !AllowOffscreen)
            {
                if (newPosition.y > _top)
                {
                    if (AllowOffscreenDamping && AllowOffscreen)
                    {
                        // Decay is four times faster while the target is past a limit.
                        velocityDamping = VelocityDamping * 4f;
                        // Each frame moves the target a fraction deltaTime * OffscreenDamping of
                        // the way back, for example 0.016 * 5 = 0.08 of the gap.
                        float val = Mathf.Lerp(newPosition.y, _top, deltaTime * OffscreenDamping);

                        // Once the pulled-back y is lower than where this frame started, the
                        // outward velocity is cancelled and only the pull-back remains.
                        if (val - originalY < 0f)
                        {
                            _velocity.y = 0f;
                        }

                        newPosition.y = val;
                    }
                    else
                    {
                        // Without offscreen damping, the target is held at the limit and the fling
                        // stops.
                        _velocity.y = 0f;
                        newPosition.y = _top;
                    }
                }
                else if (newPosition.y < _bottom)
                {
                    if (AllowOffscreenDamping && AllowOffscreen)
                    {
                        velocityDamping = VelocityDamping * 4f;
                        float val = Mathf.Lerp(newPosition.y, _bottom, deltaTime * OffscreenDamping);

                        if (val - originalY > 0f)
                        {
                            _velocity.y = 0f;
                        }

                        newPosition.y = val;
                    }
                    else
                    {
                        _velocity.y = 0f;
                        newPosition.y = _bottom;
                    }
                }
            }

            if (AllowVelocityScrolling)
            {
                // Past the limits, the faster decay set above applies.
                _velocity.y = Mathf.Lerp(_velocity.y, 0f, deltaTime * velocityDamping);
            }
            else
            {
                // Clears both axes, so the horizontal velocity is dropped as well.
                _velocity = Vector2.zero;
            }
        }

        if (AllowHorizontal)
        {
            float originalX = newPosition.x;
            newPosition.x += _velocity.x;

            if (!_fingerHeld || !AllowOffscreen)
            {
                if (newPosition.x > _right)
                {
                    if (AllowOffscreenDamping && AllowOffscreen)
                    {
                        velocityDamping = VelocityDamping * 4f;
                        // The horizontal pull-back uses MoveTowards, a fixed step of deltaTime *
                        // OffscreenDamping world units per frame, for example 0.08 units, rather
                        // than the proportional Lerp used vertically.
                        float val = Mathf.MoveTowards(newPosition.x, _right, deltaTime * OffscreenDamping);

                        if (val - originalX < 0f)
                        {
                            _velocity.x = 0f;
                        }

                        newPosition.x = val;
                    }
                    else
                    {
                        _velocity.x = 0f;
                        newPosition.x = _right;
                    }
                }
                else if (newPosition.x < _left)
                {
                    if (AllowOffscreenDamping && AllowOffscreen)
                    {
                        velocityDamping = VelocityDamping * 4f;
                        float val = Mathf.MoveTowards(newPosition.x, _left, deltaTime * OffscreenDamping);
                        if (val - originalX > 0f)
                        {
                            _velocity.x = 0f;
                        }

                        newPosition.x = val;
                    }
                    else
                    {
                        _velocity.x = 0f;
                        newPosition.x = _left;
                    }
                }
            }

            if (AllowVelocityScrolling)
            {
                _velocity.x = Mathf.Lerp(_velocity.x, 0f, deltaTime * velocityDamping);
            }
            else
            {
                _velocity = Vector2.zero;
            }
        }

        // The new target carries into the next frame, so the velocity keeps adding to it.
        _wantedPosition = newPosition;

        // When neither axis is allowed, the transform is left where it is.
        if (AllowHorizontal || AllowVertical)
        {
            // Eases the transform a fraction deltaTime * ScrollDamping toward the target, for
            // example 0.016 * 10 = 0.16 of the gap each frame.
            _trans.position = Vector3.Lerp(_trans.position, _wantedPosition, deltaTime * ScrollDamping);
        }
    }

    public void OnFingerDown(Vector2 touchPosition, Rect cameraRect)
    {
        // A press outside the camera's screen rect cancels any hold.
        if (!cameraRect.Contains(touchPosition))
        {
            _fingerHeld = false;
            return;
        }

        // Repeated calls while the finger is held do not reset the drag start.
        if (!_fingerHeld)
        {
            _velocity = Vector2.zero;
            _lastPos = touchPosition;
            _fingerHeld = true;
            if (AllowClamping)
            {
                _initialPosition = touchPosition;
                _initialWorldPosition = _trans.position;
                _canClamp = true;
                _clampX = false;
                _clampY = false;
            }
        }
    }

    public void OnFingerDrag(Vector2 touchPosition)
    {
        if (_fingerHeld)
        {
            // The velocity is the negated pointer delta in world units; dragging 10 pixels right
            // at 0.01 units per pixel gives -0.1, so the camera moves left and the content follows
            // the finger.
            _velocity = -Vector2.Scale(touchPosition - _lastPos, _screenToWorldMultiplier);
            _lastPos = touchPosition;

            // check for clamping
            if (_canClamp && AllowVertical && AllowHorizontal)
            {
                Vector2 delta = touchPosition - _initialPosition;
                // The lock is decided once the pointer is more than 15 pixels from the press
                // point.
                if (delta.magnitude > 15f)
                {
                    delta.x = Mathf.Abs(delta.x);
                    delta.y = Mathf.Abs(delta.y);

                    // A drag more than four times wider than tall locks y and snaps it back to its
                    // start value; a delta of (20, 4) locks y, while (12, 10) locks neither axis.
                    if (delta.x > delta.y * 4f)
                    {
                        _clampY = true;
                        Vector3 pos = _trans.position;
                        pos.y = _initialWorldPosition.y;
                        _trans.position = pos;
                    }
                    else if (delta.y > delta.x * 4f)
                    {
                        _clampX = true;
                        Vector3 pos = _trans.position;
                        pos.x = _initialWorldPosition.x;
                        _trans.position = pos;
                    }

                    // Cleared whatever the outcome, so a diagonal start leaves both axes free for
                    // the whole drag.
                    _canClamp = false;
                }
            }

            // The lock is applied again on every drag step, after the velocity has been
            // recomputed.
            if (_clampX)
            {
                _velocity.x = 0f;
            }
            else if (_clampY)
            {
                _velocity.y = 0f;
            }
        }
    }

    public void OnFingerUp()
    {
        // Only ends the hold; the velocity is kept, so Update carries the drag on as a fling and
        // the pull-back can start.
        _fingerHeld = false;
    }

    /// <summary>
    /// Mouse counterpart of the finger methods for the left button, called once per frame; the hold
    /// ends when the button is up or the pointer leaves cameraRect.
    /// </summary>
    public void ApplyDefaultInput(Rect cameraRect)
    {
        Vector2 mousePos = Input.mousePosition;
        // Leaving the rect during a drag ends the hold, which lets the pull-back begin.
        if (!cameraRect.Contains(mousePos))
        {
            _fingerHeld = false;
            return;
        }

        if (!_fingerHeld && Input.GetMouseButtonDown(0))
        {
            _velocity = Vector2.zero;
            _lastPos = mousePos;
            _fingerHeld = true;
            if (AllowClamping)
            {
                _initialPosition = _lastPos;
                _initialWorldPosition = _trans.position;
                _canClamp = true;
                _clampX = false;
                _clampY = false;
            }
        }
        else if (Input.GetMouseButton(0) && _fingerHeld)
        {
            _velocity = -Vector2.Scale(mousePos - _lastPos, _screenToWorldMultiplier);
            _lastPos = mousePos;

            // check for clamping
            if (_canClamp && AllowVertical && AllowHorizontal)
            {
                Vector2 delta = mousePos - _initialPosition;
                if (delta.magnitude > 15f)
                {
                    delta.x = Mathf.Abs(delta.x);
                    delta.y = Mathf.Abs(delta.y);

                    if (delta.x > delta.y * 4f)
                    {
                        _clampY = true;
                        Vector3 pos = _trans.position;
                        pos.y = _initialWorldPosition.y;
                        _trans.position = pos;
                    }
                    else if (delta.y > delta.x * 4f)
                    {
                        _clampX = true;
                        Vector3 pos = _trans.position;
                        pos.x = _initialWorldPosition.x;
                        _trans.position = pos;
                    }

                    _canClamp = false;
                }
            }

            if (_clampX)
            {
                _velocity.x = 0f;
            }
            else if (_clampY)
            {
                _velocity.y = 0f;
            }
        }
        else
        {
            // Reached when the button is up, or when it is held without a hold having started
            // inside the rect.
            _fingerHeld = false;
        }
    }
}
