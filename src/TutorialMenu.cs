/*
 * Runs the tutorial screen. Awake builds a vertical scroll list of style item containers. Update
 * handles Escape, Q and clicks only while the tutorial is the current menu. Showing and hiding
 * slide the menu camera along x toward a target with smoothing, and hiding also sets the current
 * menu back to main and hides the slideshow.
 */
using UnityEngine;

public class TutorialMenu : MonoBehaviour {
	public static string TutorialVersion {
		get { return "1.0.5"; }
	}
	
	[SerializeField]
	private Transform start;
	[SerializeField]
	private Transform target;
	[SerializeField]
	private GameObject _mainMenu;
	[SerializeField]
	private Camera _menuCamera;
	[SerializeField]
	private Slideshow _slideShow;
	[SerializeField]
	private StyleItemContainer _styleItemContainerPrefab;
	[SerializeField]
	private ScrollPanel _scrollPanel;
	[SerializeField]
	private StyleItem[] _items;
	[SerializeField]
	private Transform _scrollRoot;
	[SerializeField]
	private Texture2D _background;
	
	private ClickManager _clickManager = new ClickManager();
	
	public bool _moving = false;
	private float yVelocity = 0.0F;
	public float smoothTime = 1.0F;
	private float targetX;

	private StyleItemContainer GetContainer()
	{
		StyleItemContainer instance = Instantiate(_styleItemContainerPrefab) as StyleItemContainer;
		return instance;
	}
	
	private StyleItemContainer GetContainer(StyleItem item)
	{
		StyleItemContainer instance = GetContainer();
		instance.SetIcon(item.Texture);
		instance.SetBackground(_background);
		instance.SetDescription(item.Description);
		instance.SetTitle(item.Title);
		return instance;
	}
	
	
	void Awake()
	{
		float height = _styleItemContainerPrefab.transform.localScale.y;
		
		float distance = 0.20828f;
		
		// Example with height 1: the first container's centre sits 0.70828 below the scroll root,
		// each later one 1.20828 further down, and the scroll area is 1.20828 times the item count
		// tall.
		Vector3 initialOffset = _scrollRoot.position + Vector3.down * (distance + height / 2.0f);
		
		
		foreach (StyleItem item in _items)
		{
			StyleItemContainer instance = GetContainer(item);
			instance.name = item.Title;
			Transform t = instance.transform;
			
			t.parent = _scrollRoot;
			
			t.position = initialOffset;
			
			initialOffset.y -= distance + height;
		}
		
		_scrollPanel.Initialize(ScrollPanelType.Vertical, _scrollPanel.camera, new Vector2( 0 , (height + distance) * _items.Length));
	}
	
	void Update () {
		// The slide runs before the current-menu check, so a hide can finish after CurrentMenu has
		// already switched to main.
		if (_moving)
		{
			MovingMenu();
		}
		
		if (MainMenu.CurrentMenu != "tutorial") {
			return;
		}

		// Escape hides at any time; Q is ignored while the camera is still sliding.
		if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Q) && !_moving)) {
			HideMenu();
		}
		
		_clickManager.Update(new Camera[] { _menuCamera });
		
		if (_clickManager.WasClicked()) {
			var clickedCollider = _clickManager.CurrentObject;
			switch(clickedCollider.name)
			{
				case "Plane_Tutorial_Back":
					HideMenu();
					break;
				case "Tutorial Next":
					_slideShow.NextSlide();
					break;	
				case "Tutorial Prev":
					_slideShow.PreviousSlide();
					break;
				case "Tutorial Play":
					((MainMenu)FindObjectOfType(typeof(MainMenu))).PerformPlay();	
					break;	
			}
		}
	}

	void HideMenu()
	{
		targetX = 0.2225887f;
		_moving = true;
		MainMenu.CurrentMenu = "main";
		_slideShow.HideAllSlides();
	}

	public void ShowMenu()
	{
		targetX = -19.75646f;
		_moving = true;
		
		_clickManager.Clear();
		
		_slideShow.ResetSlides();
	}
	
	/// <summary>
	/// Jumps the camera straight to the shown position instead of sliding, and leaves _moving and
	/// targetX untouched.
	/// </summary>
	public void ShowInstantly() {
		var self = _menuCamera.transform;
		
		Vector3 pos = self.position;
		
		pos.x = -19.75646f; 
		
		self.position = pos;
		
		_clickManager.Clear();
		
		_slideShow.ResetSlides();
	}
	
	public void MovingMenu()
	{	
		Transform self = _menuCamera.transform;
		Vector3 pos = self.position;
		
		float newX = Mathf.SmoothDamp(pos.x, targetX, ref yVelocity, 0.2F, 90, Time.deltaTime);
		
		// Within 0.1 units of the target, the camera snaps onto it and the slide stops.
		if (Mathf.Abs(newX - targetX) < 0.1f)
		{
			_moving = false;
			newX = targetX;
		}
		
		self.position = new Vector3(newX, pos.y, pos.z);
	}
}
