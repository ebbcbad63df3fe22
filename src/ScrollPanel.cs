/*
 * Connects mouse input to a ScrollArea built for a vertical, horizontal or two-way content size.
 * Each panel is set up once, either by the factory right after the component is added or by its
 * own Start. After that, Update sends button-down, held and released states to the area every
 * frame and then ticks it. ScrollPanelFactory creates the GameObject and either reuses a given
 * camera or adds an orthographic one sized to the visible area.
 */
using UnityEngine;

public class ScrollPanel : MonoBehaviour {

	[SerializeField] private Camera _camera;
	[SerializeField] private ScrollPanelType _panelType;
	[SerializeField] private Vector2 _size;

	private ScrollArea _scrollArea;
	private Rect _camRect;

	/// <summary>
	/// Set by the first call to the four-argument Initialize; every later call to it returns early.
	/// </summary>
	private bool _initialized;

	public Camera Camera {
		get { return _camera; }
	}

	public ScrollPanelType PanelType {
		get { return _panelType; }
	}

	public Vector2 Size {
		get { return _size; }
		// Setting Size rebuilds the content rect only after initialization; before that, only the
		// stored size changes.
		set {
			_size = value;
			ChangeContentSize(value);
		}
	}

	public void Initialize() {
		Start();
	}

	/// <summary>
	/// The content size is read per type: Vertical uses only size.y, Horizontal only size.x, and
	/// Multi uses both.
	/// </summary>
	public void Initialize(ScrollPanelType panelType, Camera cam, Vector2 size) {
		if (_initialized) { return; }
		_initialized = true;

		_camera = cam;
		_panelType = panelType;
		_size = size;

		switch (PanelType) {
		case ScrollPanelType.Vertical: 
			_scrollArea = ScrollAreaFactory.GetVerticalScrollArea(cam, transform.position, size.y);
			break;
		case ScrollPanelType.Horizontal: 
			_scrollArea = ScrollAreaFactory.GetHorizontalScrollArea(cam, transform.position, size.x);
			break;
		case ScrollPanelType.Multi:
			_scrollArea = ScrollAreaFactory.GetMultiDirectionalScrollArea(cam, transform.position, size.x, size.y);
			break;
		}

		// The camera's pixel rect is cached here and sent with every finger-down, so later changes
		// to that rect are not picked up.
		_camRect = cam.pixelRect;
	}

	/// <summary>
	/// Keeps the existing scroll area and only gives it a new content rect, using the same per-type
	/// axis choice as Initialize.
	/// </summary>
	public void ChangeContentSize(Vector2 size) {
		if (!_initialized) { return; }

		Rect newContentRect = new Rect();
		switch (PanelType) {
		case ScrollPanelType.Vertical: 
			newContentRect = ScrollAreaFactory.GetVerticalRect(_camera, transform.position, size.y);
			break;
		case ScrollPanelType.Horizontal: 
			newContentRect = ScrollAreaFactory.GetHorizontalRect(_camera, transform.position, size.x);
			break;
		case ScrollPanelType.Multi:
			newContentRect = ScrollAreaFactory.GetMultiDirectionalRect(_camera, transform.position, size.x, size.y);
			break;
		}

		_scrollArea.InitializeContent(newContentRect);

	}

	private void OnEnable() {
		if (!_initialized) { return; }

		// Clears the area's velocity whenever an initialized panel is enabled again.
		_scrollArea.ResetVelocity();
	}

	/// <summary>
	/// Panels from the factory are already initialized when Start runs, so this path only covers
	/// panels set up in the editor. It falls back to the Camera on this same GameObject when none
	/// is assigned.
	/// </summary>
	private void Start() {
		if (!_initialized) {
			if (Camera == null) {
				_camera = camera;
			}
			Initialize(PanelType, Camera, Size);
		}	
	}
	
	private void Update () {
		// The button-down check comes first, so the frame of the press reports OnFingerDown and
		// not a drag.
		if (Input.GetMouseButtonDown(0)) {
			_scrollArea.OnFingerDown(Input.mousePosition, _camRect);
		} else if (Input.GetMouseButton(0)) {
			_scrollArea.OnFingerDrag(Input.mousePosition);
		} else {
			// OnFingerUp is sent on every frame the button is not held, not just the frame it is
			// released.
			_scrollArea.OnFingerUp();
		}
		_scrollArea.Update();
	}
}


public static class ScrollPanelFactory {
	// width is the horizontal size of the scrollable content
	// height is the vertical size of the scrollable content
	public static ScrollPanel GetMultiDirectionalScrollPanelWithCamera(Vector3 centerTop, float width, float height, float visibleWidth, float visibleHeight) {
		return CreateScrollPanelWithCamera(ScrollPanelType.Multi, centerTop, width, height, visibleWidth, visibleHeight);			
	}
	public static ScrollPanel GetMultiDirectionalScrollPanel(Camera cam, Vector3 centerTop, float width, float height) {
		return CreateScrollPanel(ScrollPanelType.Multi, cam, centerTop, width, height);
	}

	// position is center-top of item
	public static ScrollPanel GetVerticalScrollPanelWithCamera(Vector3 centerTop, float height, float visibleWidth, float visibleHeight) {
		return CreateScrollPanelWithCamera(ScrollPanelType.Vertical, centerTop, 0, height, visibleWidth, visibleHeight);
	}
	public static ScrollPanel GetVerticalScrollPanel(Camera cam, Vector3 centerTop, float height) {
		return CreateScrollPanel(ScrollPanelType.Vertical, cam, centerTop, 0, height);
	}

	// position is left of item
	public static ScrollPanel GetHorizontalScrollPanelWithCamera(Vector3 left, float width, float visibleWidth, float visibleHeight) {
		return CreateScrollPanelWithCamera(ScrollPanelType.Horizontal, left, width, 0, visibleWidth, visibleHeight);
	}
	public static ScrollPanel GetHorizontalScrollPanel(Camera cam, Vector3 left, float width) {
		return CreateScrollPanel(ScrollPanelType.Horizontal, cam, left, width, 0);
	}

	/// <summary>
	/// Initialize runs right after AddComponent and before the panel's Start, so Start finds the
	/// panel already initialized and does nothing.
	/// </summary>
	private static ScrollPanel CreateScrollPanelWithCamera(ScrollPanelType panelType, Vector3 position, float width, float height, float visibleWidth, float visibleHeight) {
		ScrollPanel panel = GetBasePanelWithCamera(position, visibleWidth, visibleHeight);
		panel.Initialize(panelType, panel.camera, new Vector2(width, height));
		return panel;
	}

	private static ScrollPanel CreateScrollPanel(ScrollPanelType panelType, Camera cam, Vector3 position, float width, float height) {
		ScrollPanel panel = GetBasePanel(position);
		panel.Initialize(panelType, cam, new Vector2(width, height));
		return panel;
	}

	private static ScrollPanel GetBasePanel(Vector3 position) {
		GameObject go = new GameObject("Scroll Panel");
		go.transform.position = position;
		return go.AddComponent<ScrollPanel>();
	}

	private static ScrollPanel GetBasePanelWithCamera(Vector3 position, float visibleWidth, float visibleHeight) {
		ScrollPanel panel = GetBasePanel(position);

		Camera cam = panel.gameObject.AddComponent<Camera>();
		cam.orthographic = true;
		// orthographicSize is half the visible height; aspect uses the same pair.
		cam.orthographicSize = visibleHeight / 2f;
		// For example, a visible area of 4 by 6 gives orthographicSize 3 and an aspect of about
		// 0.667.
		cam.aspect = visibleWidth / visibleHeight;

		return panel;
	}
}
