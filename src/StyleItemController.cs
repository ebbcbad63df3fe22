/*
 * Builds scrollable lists of skin, trail and level items, marks the stored choices as selected,
 * and slides the menu camera sideways to show or hide the style menu. Start creates one container
 * per item under the matching root, stacked downward, then sizes each scroll panel to fit its
 * list. While the camera is not moving, Update polls the click manager. Clicks on item containers
 * select unlocked items and save them, and clicks on other objects switch tabs or go back.
 * ShowMenu and HideMenu set a target X and the Moving flag, and Update then hands each frame to
 * MovingMenu until the camera arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StyleItemController : MonoBehaviour
{
	/// <summary>
	/// Set to "showing" or "hiding". MovingMenu reads it on arrival to decide whether the style
	/// camera stays active.
	/// </summary>
	private string status = string.Empty;
	#region Fields
	/// <summary>
	/// Polled only from Update while the style menu is current. ShowMenu clears it before sliding
	/// in.
	/// </summary>
	ClickManager _clickManager = new ClickManager();
	[SerializeField]
	private StyleItem[] _skins;
	[SerializeField]
	private StyleItem[] _trails;
	[SerializeField]
	private StyleItem[] _levels;
	[SerializeField]
	private StyleItemContainer _styleItemContainerPrefab;
	[SerializeField]
	private Transform _skinRoot;
	[SerializeField]
	private Transform _trailRoot;
	[SerializeField]
	private Transform _levelRoot;
	[SerializeField]
	private Renderer _skinButton;
	[SerializeField]
	private Renderer _trailButton;
	[SerializeField]
	private Renderer _levelButton;
	[SerializeField]
	private Renderer _skinContainer;
	[SerializeField]
	private Renderer _trailContainer;
	[SerializeField]
	private Renderer _levelContainer;
	[SerializeField]	
	private Renderer _skinStyle;
	[SerializeField]	
	private Renderer _trailStyle;
	[SerializeField]	
	private Renderer _levelStyle;
	/// <summary>
	/// X position that MovingMenu glides the menu camera toward.
	/// </summary>
	private float targetX;
	/// <summary>
	/// Camera of the active tab's scroll panel. It is handed to the click manager and switched on
	/// or off when a slide ends.
	/// </summary>
	private Camera _styleCam;

	[SerializeField]
	private Camera _menuCamera;
	
	[SerializeField] 
	private MainMenu mainMenuScript;
	[SerializeField]
	private Texture2D _lockIcon;
	[SerializeField]
	private Texture2D _activeBackground;
	[SerializeField]
	private Texture2D _inactiveBackground;
	[SerializeField]
	private Texture2D _lockedBackground;
	[SerializeField]
	private ScrollPanel _bodyScroll;
	[SerializeField]
	private ScrollPanel _trailScroll;
	[SerializeField]
	private ScrollPanel _levelScroll;
	private float _itemHeight;
	private float _itemPadding;
	private float _scrollCameraStart;
	private List<StyleItemContainer> _skinContainers;
	private List<StyleItemContainer> _trailContainers;
	private List<StyleItemContainer> _levelContainers;
	/// <summary>
	/// Null until Start finds a stored match or the user clicks an item. The previous holder is
	/// given the inactive background when another is chosen.
	/// </summary>
	private StyleItemContainer _selectedSkin;
	private StyleItemContainer _selectedTrail;
	private StyleItemContainer _selectedLevel;
	/// <summary>
	/// SmoothDamp's velocity, carried between frames for the camera's X movement.
	/// </summary>
	private float yVelocity = 0.0F;
	#endregion

	#region Properties (1) 
	/// <summary>
	/// True from ShowMenu or HideMenu until MovingMenu reaches the target. While true, Update
	/// ignores all input.
	/// </summary>
	public bool Moving { get; private set; }
	#endregion Properties 

	/// <summary>
	/// Lazy filter that yields matching items in source order.
	/// </summary>
	private IEnumerable<T> Where<T>( IEnumerable<T> source, Func<T, bool> selector ) {		
		foreach ( var item in source ) {
			if ( selector( item ) ) {
				yield return item;
			}			
		}
	}

	/// <summary>
	/// Returns the first element, or default (null for containers) when the sequence is empty. The
	/// using block disposes the enumerator.
	/// </summary>
	private T FirstOrDefault<T>( IEnumerable<T> source )
	{
		using ( var enumerator = source.GetEnumerator() ) {
			return 
				enumerator.MoveNext() 
					? enumerator.Current 
					: default(T);
		}
	}

	#region Methods
	private void Start()
	{
		_skinContainers = new List<StyleItemContainer>(_skins.Length);
		_trailContainers = new List<StyleItemContainer>(_trails.Length);
		_levelContainers = new List<StyleItemContainer>(_levels.Length);
		
		_itemPadding = 0.20828f;
		// Item height comes from the prefab's Y scale and drives both item spacing and scroll
		// extent.
		_itemHeight = _styleItemContainerPrefab.transform.localScale.y;
		
		SetContainers( _skins, _skinContainers, _skinRoot );
		SetContainers( _trails, _trailContainers, _trailRoot );
		SetContainers( _levels, _levelContainers, _levelRoot );

		string lastSkin = ProfileManager.GetCurrentProfile().GetProfileProperty("snake-skin", "garden");
		string lastTrail = ProfileManager.GetCurrentProfile().GetProfileProperty("snake-trail", "green");
		string lastLevel = GameManager.GetLevelType();

		// If several containers share the stored name, the first in array order wins. If none
		// match, nothing is marked and the header texture is left unchanged.
		var selectedSkin = FirstOrDefault( Where(_skinContainers, container => container.Item.Name == lastSkin) );
		var selectedTrail = FirstOrDefault( Where(_trailContainers, container => container.Item.Name == lastTrail) );
		var selectedLevel = FirstOrDefault( Where(_levelContainers, container => container.Item.Name == lastLevel) );
		
		if (selectedSkin != null) {
			SetSelected( null, selectedSkin );
			_selectedSkin = selectedSkin;
			_skinStyle.material.mainTexture = selectedSkin.Item.HeaderTexture;
		}

		if (selectedTrail != null) {
			SetSelected( null, selectedTrail );
			_selectedTrail = selectedTrail;
			_trailStyle.material.mainTexture = selectedTrail.Item.HeaderTexture;
		}

		if (selectedLevel != null) {
			SetSelected( null, selectedLevel );
			_selectedLevel = selectedLevel;
			_levelStyle.material.mainTexture = selectedLevel.Item.HeaderTexture;
		}

		// Extent is n item heights plus n-1 gaps. For example, 3 items of height 1 give 3 + 2 ×
		// 0.20828 = 3.41656.
		_bodyScroll.Initialize(ScrollPanelType.Vertical, 
		                       _bodyScroll.camera,
		                       new Vector2(0f, (_itemHeight * _skinContainers.Count) + _itemPadding * (_skinContainers.Count - 1)));
		                       
		_trailScroll.Initialize(ScrollPanelType.Vertical, 
		                       	_trailScroll.camera,
		                      	new Vector2(0f, (_itemHeight * _trailContainers.Count) + _itemPadding * (_trailContainers.Count - 1)));

		_levelScroll.Initialize(ScrollPanelType.Vertical, 
		                       	_levelScroll.camera,
		                      	new Vector2(0f, (_itemHeight * _levelContainers.Count) + _itemPadding * (_levelContainers.Count - 1)));

		// The body tab's camera is the first click camera, matching RenderItems("body").
		_styleCam = _bodyScroll.camera;
	}

	private void OnMenuItemClicked(GameObject go)
	{
		// Dispatches on the GameObject name, and unknown names are ignored.
		switch(go.name) {
		case "Plane_Style_Back":
			// Saves profiles before leaving, persisting the choices written by SetProfileItem.
			ProfileManager.SaveProfiles();
			HideMenu();
			break;
		case "Plane_Style_ButtonSnake":
			RenderItems("body");
			break;
		case "Plane_Style_ButtonTrail":
			RenderItems("trail");
			break;
		case "Plane_Style_ButtonLevel":
			RenderItems("level");
			break;
		}
	}

	private void OnClick( GameObject go )
	{		
		if ( go == null ) {
			return;
		}

		StyleItemContainer container = go.GetComponent<StyleItemContainer>();

		// Objects without a container are treated as menu buttons.
		if ( container == null ) {
			OnMenuItemClicked(go);
			return;
		}

		// Locked items cause no profile write and no change of selection.
		if (!container.Item.Unlocked) {
			return;
		}

		SetProfileItem(container.Item);

		// Holds the previous selection of the same kind so SetSelected can reset its background.
		StyleItemContainer current = null;
		// Any item type other than Skin or Trail is handled as a level here, while SetProfileItem
		// treats any type other than Level or Trail as a skin.
		if ( container.Item.ItemType == StyleItemType.Skin )
		{
			current = _selectedSkin;
			_selectedSkin = container;
			_skinStyle.material.mainTexture = container.Item.HeaderTexture;
		}
		else if ( container.Item.ItemType == StyleItemType.Trail )
		{
			current = _selectedTrail;
			_selectedTrail = container;
			_trailStyle.material.mainTexture = container.Item.HeaderTexture;
		}
		else
		{
			current = _selectedLevel;
			_selectedLevel = container;
			_levelStyle.material.mainTexture = container.Item.HeaderTexture;
		}

		// Clicking the already selected item passes the same container twice: it is set inactive,
		// then active, so it ends up active.
		SetSelected( current, container );
	}

	private void SetProfileItem(StyleItem item)
	{
		// Levels go to GameManager and the others to profile properties, the same places Start
		// reads from.
		switch (item.ItemType) {
		case StyleItemType.Level:
			GameManager.SetLevelType(item.Name);
			break;

		case StyleItemType.Trail:
			ProfileManager.GetCurrentProfile().SetProfileProperty("snake-trail", item.Name);
			break;

		default:
			ProfileManager.GetCurrentProfile().SetProfileProperty("snake-skin", item.Name);
			break;
		}
	}

	private void SetContainers( IEnumerable<StyleItem> styleItems, IList<StyleItemContainer> containers, Transform root )
	{
		// The first item's centre sits padding plus half a height below the root. With height 1
		// that is 0.70828, and each later item is 1.20828 lower, so the second is at 1.91656.
		var position = root.position + Vector3.down * (_itemPadding + (_itemHeight / 2));
		foreach ( var styleItem in styleItems ) {
			var container = GetContainer( styleItem );
			container.name = styleItem.Title;
			var t = container.transform;
			// The clone is parented here, then placed in world space.
			t.parent = root;
			t.position = position;
			position.y = position.y - (_itemPadding + _itemHeight);
			containers.Add(container);
		}
	}

	private void SetSelected( StyleItemContainer last, StyleItemContainer current )
	{
		// Either argument may be null, and Start passes null for the previous selection.
		if ( last != null ) {
			last.SetBackground( _inactiveBackground );
		}

		if ( current != null ) {
			current.SetBackground( _activeBackground );
		}
	}

	private Texture2D GetTextureForItem( StyleItem item, Texture2D lockedTexture, Texture2D unlockedTexture )
	{
		return item.Unlocked
			? unlockedTexture
			: lockedTexture;
	}

	private Texture2D GetBackgroundForItem( StyleItem item )
	{
		return GetTextureForItem( item, _lockedBackground, _inactiveBackground );
	}

	private Texture2D GetIconForItem( StyleItem item )
	{
		// Locked items show the lock icon instead of their own texture.
		return GetTextureForItem( item, _lockIcon, item.Texture );
	}

	private string GetDescriptionForItem( StyleItem item )
	{
		return item.Unlocked
			? item.Description
			: item.LockedDescription;
	}

	/// <summary>
	/// The container is set up for the item's lock state. SetStyleItem links the item so OnClick
	/// can read container.Item.
	/// </summary>
	private StyleItemContainer GetContainer( StyleItem item )
	{
		var container = GetContainer();
		container.SetIcon( GetIconForItem( item ) );
		container.SetBackground( GetBackgroundForItem( item ) );
		container.SetDescription( GetDescriptionForItem( item ) );
		container.SetTitle( item.Title );
		container.SetStyleItem( item );

		return container;
	}

	private StyleItemContainer GetContainer()
	{
		// The clone stays unparented until SetContainers places it.
		var container = Instantiate( _styleItemContainerPrefab ) as StyleItemContainer;
		return container;
	}

	private void Update()
	{		
		if ( Moving ) {

			MovingMenu();
			
		}
		else {
			// Escape or Q closes the menu, but only once no slide is running.
			if ( Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Q) && !Moving) ) {
				HideMenu ();
			}
			
			// CLICKED
			if ( MainMenu.CurrentMenu == "style" )
			{
				// Both the active tab's scroll camera and the main camera are offered for hit
				// testing.
				_clickManager.Update( new[]{ _styleCam, Camera.main } );
				// Drags, such as scrolling a list, are not treated as clicks.
				if ( _clickManager.WasClicked() && !_clickManager.WasDragged() )
				{
					OnClick( _clickManager.CurrentObject.gameObject );
				}
			}
		}
	}

	private void HideMenu()
	{
		// SetCamera("hide") matches no tab, so all three scroll panels are switched off.
		// CurrentMenu becomes "main" at once, so clicks stop before the slide finishes.
		status = "hiding";
		SetCamera ("hide");
		targetX = 0.2225887f;
		Moving = true;
		MainMenu.CurrentMenu = "main";
	}

	public void ShowMenu()
	{
		_clickManager.Clear();
		// All scroll panels are switched off here, and only RenderItems turns one back on.
		SetCamera ("hide");
		status = "showing";
		targetX = -19.75646f;
		Moving = true;
	}



	public void MovingMenu() {
		Transform camTransform = _menuCamera.transform;
		Vector3 camPos = camTransform.position;
		// SmoothDamp with 0.2 s smooth time, top speed 90 units/s and the frame time, so speed
		// does not depend on frame rate.
		float xPos = Mathf.SmoothDamp(camPos.x, targetX, ref yVelocity, 0.2F, 90F, Time.deltaTime);
		// Within 0.1 units of the target the camera snaps to it and the movement ends. The style
		// camera is activated on show and deactivated on hide.
		if(Mathf.Abs(xPos - targetX ) < 0.1f ){
			_styleCam.gameObject.active = (status == "showing") ? true : false;
			Moving = false;
			xPos = targetX;
		}
		camTransform.position = new Vector3(xPos, camPos.y, camPos.z);
	}

	private void SetCamera(string itemType) {
		// At most one panel is active. Any string other than the three tab names, such as "hide",
		// disables all of them.
		_bodyScroll.gameObject.active = itemType == "body";
		_trailScroll.gameObject.active = itemType == "trail";
		_levelScroll.gameObject.active = itemType == "level";
	}

	/// <summary>
	/// "body" and "trail" pick their tabs and any other string selects levels. Button textures are
	/// loaded from Resources on every call.
	/// </summary>
	private void RenderItems(string itemType) {
		if(itemType == "body") {
			_skinButton.material.mainTexture = Resources.Load("menu/button_snake_on") as Texture2D;
			_trailButton.material.mainTexture = Resources.Load("menu/button_trail_off") as Texture2D;
			_levelButton.material.mainTexture = Resources.Load("menu/button_level_off") as Texture2D;
			_styleCam = _bodyScroll.camera;
		} else if (itemType == "trail") {
			_skinButton.material.mainTexture = Resources.Load("menu/button_snake_off") as Texture2D;
			_trailButton.material.mainTexture = Resources.Load("menu/button_trail_on") as Texture2D;
			_levelButton.material.mainTexture = Resources.Load("menu/button_level_off") as Texture2D;
			_styleCam = _trailScroll.camera;
		} else {
			_skinButton.material.mainTexture = Resources.Load("menu/button_snake_off") as Texture2D;
			_trailButton.material.mainTexture = Resources.Load("menu/button_trail_off") as Texture2D;
			_levelButton.material.mainTexture = Resources.Load("menu/button_level_on") as Texture2D;
			_styleCam = _levelScroll.camera;
		}
		SetCamera (itemType);
	}
	#endregion Methods 
}
