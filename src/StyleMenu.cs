/*
 * Drives the snake style screen, where the player picks a body skin and a trail. Start applies the
 * profile's saved choices, builds one row per skin and trail under two holder objects, and shows
 * the body tab. Update routes clicks: a hit from the no-argument hit test switches tabs or goes
 * back. Otherwise a hit through the scroll camera on an unlocked row saves and shows that style.
 * Showing and hiding slide the menu camera along x, and the scroll camera is switched on only once
 * a show has finished.
 */
using UnityEngine;
using System.Collections.Generic;

public class StyleMenu : MonoBehaviour 
{
	/// <summary>
	/// Camera used to hit-test the style rows. HideMenu turns it off at once, and MovingMenu turns
	/// it on only when a show finishes.
	/// </summary>
	public Camera _scrollCamera;
	
	[SerializeField]
	private Camera _menuCamera;
	[SerializeField]
	private Transform start;
	[SerializeField]
	private Transform target;
	[SerializeField]
	private GameObject _mainMenu;
	[SerializeField]
	private GameObject _scrollPlane;
	[SerializeField]
	private GameObject _bodyHolder;
	[SerializeField]
	private GameObject _trailHolder;
	[SerializeField]
	private GameObject _titleTextBlackPrefab;
	[SerializeField]
	private GameObject _titleTextWhitePrefab;
	public bool _moving = false;
	/// <summary>
	/// Set to showing or hiding by ShowMenu and HideMenu; MovingMenu reads it on arrival to decide
	/// the scroll camera's state.
	/// </summary>
	private string status = string.Empty;
	/// <summary>
	/// SmoothDamp velocity for the camera's x slide, carried from frame to frame.
	/// </summary>
	private float yVelocity = 0.0F;
	public float smoothTime = 1.0F;
	/// <summary>
	/// Child renderers of this menu, searched by name to retexture the tab and header planes;
	/// SetBody and SetTrail refresh it.
	/// </summary>
	private Renderer[] components;
	/// <summary>
	/// The x position the menu camera slides toward, set by ShowMenu or HideMenu.
	/// </summary>
	private float targetX;

	/// <summary>
	/// Rows in on-screen order; Update also searches them by TitleText to refuse clicks on locked
	/// rows.
	/// </summary>
	private List<StyleMenuItem> styleMenuBodyItems = new List<StyleMenuItem>();
	private List<StyleMenuItem> styleMenuTrailItems = new List<StyleMenuItem>();

	void Start () {
		// Gathered first because RenderSelectionStatus, at the end of Start, searches this array.
		components = (Renderer[]) GetComponentsInChildren<Renderer>();	

		//get users previous snake and trail
		RenderCurrentProfileSnakeAndTrail();

		GenerateBodyItems();
		GenerateTrailItems();

		RenderSelectionStatus("body");
	}
	private void RenderCurrentProfileSnakeAndTrail()
	{
		var profile = ProfileManager.GetCurrentProfile();
		// If the saved skin is city, this calls SetBody("on_snake_city"), which writes city back
		// to the profile and loads the texture named on_snake_city.
		SetBody("on_snake_" + profile.GetProfileProperty("snake-skin", "garden"));
		SetTrail("on_trail_" + profile.GetProfileProperty("snake-trail", "green"));
	}
	/// <summary>
	/// Switches the tab. For body, the body container and header get their selected textures, the
	/// trail holder moves 20 units along local x and the body holder returns to its origin; any
	/// other value does the reverse for the trail tab.
	/// </summary>
	private void RenderSelectionStatus(string selectionStatus)
	{
		if (selectionStatus == "body") {
			//Get the rendered and change the texture
			foreach (var r in components) {	
				if (r.name == "Plane_Style_BodyContainer") {
					r.renderer.material.mainTexture = Resources.Load("body_on") as Texture;
				}
				if (r.name == "Plane_Style_TrailContainer") {
					r.renderer.material.mainTexture = Resources.Load("trail") as Texture;
				}
				if (r.name == "Plane_Style_Header") {
					r.renderer.material.mainTexture = Resources.Load("snaketype_header") as Texture;
				}
			}
			//Move the holders or close the clickable plane
			_trailHolder.transform.localPosition = new Vector3(20f, 0f, 0f); //+20
			_bodyHolder.transform.localPosition = new Vector3(0f, 0f, 0f); 
		} else {
			//Get the rendered and change the texture
			foreach (var r in components) {	
				if (r.name == "Plane_Style_BodyContainer") {
					r.renderer.material.SetTexture("_MainTex", (Resources.Load("body") as Texture));
				}
				if (r.name == "Plane_Style_TrailContainer") {
					r.renderer.material.SetTexture("_MainTex", (Resources.Load("trail_on") as Texture));
				}
				if (r.name == "Plane_Style_Header") {
					r.renderer.material.SetTexture("_MainTex", (Resources.Load("trails_header") as Texture));
				}
			}
			//Move the holders or close the clickable plane
			_trailHolder.transform.localPosition = new Vector3(0f, 0f, 0f);
			_bodyHolder.transform.localPosition = new Vector3(20f, 0f, 0f); //+20
		}
	}
	/// <summary>
	/// Saves the skin key, which is the name with its on_snake_ prefix removed, and shows the
	/// texture with the full name on the preview plane. For example, on_snake_city stores city and
	/// loads the resource on_snake_city.
	/// </summary>
	private void SetBody(string name) 
	{
		ProfileManager.GetCurrentProfile().SetProfileProperty("snake-skin", name.Replace("on_snake_", string.Empty));
		
		Debug.Log("Setting body : " + name);
		// GameObject.Find searches the whole scene and finds only active objects.
		GameObject style = GameObject.Find("Plane_Style_BodyStyle");
		style.renderer.material.mainTexture = Resources.Load(name) as Texture;
		
		// Re-gathered so the array that RenderSelectionStatus searches stays current; then every
		// child with the preview plane's name gets the same texture.
		components = (Renderer[]) GetComponentsInChildren<Renderer> ();

		foreach (var r in components) {	
			if (r.name == "Plane_Style_BodyStyle") {
				r.renderer.material.SetTexture("_MainTex", (Resources.Load(name) as Texture));
			}
		}
	}
	/// <summary>
	/// Same steps as SetBody, for the trail: the key stored under snake-trail drops the on_trail_
	/// prefix, so on_trail_fire saves fire.
	/// </summary>
	private void SetTrail(string name) 
	{
		ProfileManager.GetCurrentProfile().SetProfileProperty("snake-trail", name.Replace("on_trail_", string.Empty));

		Debug.Log("Setting trail : " + name);
		GameObject style = GameObject.Find("Plane_Style_TrailStyle");
		style.renderer.material.mainTexture = Resources.Load(name) as Texture;
		
		components = (Renderer[]) GetComponentsInChildren<Renderer> ();
		
		foreach (var r in components) {	
			if (r.name == "Plane_Style_TrailStyle") {
				r.renderer.material.SetTexture("_MainTex", (Resources.Load(name) as Texture));
			}
		}
	}

	/// <summary>
	/// Enables the renderer of every object with the tag; FindGameObjectsWithTag returns only
	/// active objects.
	/// </summary>
	private void ShowStyleItems(string tag)
	{
		var allItems = GameObject.FindGameObjectsWithTag(tag);
		foreach(var item in allItems)
		{
			item.renderer.enabled = true;
		}
	}
	/// <summary>
	/// Nothing is destroyed: the renderers of tagged objects are only disabled, and the objects and
	/// their colliders stay.
	/// </summary>
	private void DestroyStyleItems(string tag)
	{
		var allItems = GameObject.FindGameObjectsWithTag(tag);
		foreach(var item in allItems)
		{
			item.renderer.enabled = false;
		}
	}

	/// <summary>
	/// Builds the eight body rows and lays them out. Locked is the negation of a profile
	/// achievement, so a profile without that achievement sees the lock texture and the
	/// how-to-unlock text. Garden Snake is never locked.
	/// </summary>
	private void GenerateBodyItems()
	{
		// One lock texture is loaded once and shared by every row.
		Texture lockTexture = Resources.Load ("lock") as Texture;
		
		StyleMenuItem garden = new StyleMenuItem ();
		garden.StyleItemType = StyleMenuItem.ItemType.Body;
		garden.TitleText = "Garden Snake";
		garden.LockedDescription = string.Empty;
		garden.UnLockedDescription = "Your garden snake variety suit";
		garden.Locked = false;
		garden.Texture = Resources.Load ("snake_garden") as Texture;
		garden.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (garden);
		
		StyleMenuItem city = new StyleMenuItem ();
		city.StyleItemType = StyleMenuItem.ItemType.Body;
		city.TitleText = "Black Adder";
		city.LockedDescription = "Unlock after beating the City Level";
		city.UnLockedDescription = "The stealthy suit is as dark as it is \ndangerous";
		// Black Adder and Neon Snake unlock on the achievement named by LevelMapping.GetLevelName
		// for 1 and for 2; the later rows use fixed achievement keys.
		city.Locked = !ProfileManager.GetCurrentProfile().HasAchievement (LevelMapping.GetLevelName (1));
		city.Texture = Resources.Load ("snake_city") as Texture;
		city.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (city);
		
		StyleMenuItem neon = new StyleMenuItem ();
		neon.StyleItemType = StyleMenuItem.ItemType.Body;
		neon.TitleText = "Neon Snake";
		neon.LockedDescription = "Unlock after beating the Neon Level";
		neon.UnLockedDescription = "A high tech suit so forward thinking,\nits straight out of the 80’s";
		neon.Locked = !ProfileManager.GetCurrentProfile().HasAchievement (LevelMapping.GetLevelName (2));
		neon.Texture = Resources.Load ("snake_neon") as Texture;
		neon.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (neon);
		
		StyleMenuItem rattlesnake = new StyleMenuItem ();
		rattlesnake.StyleItemType = StyleMenuItem.ItemType.Body;
		rattlesnake.TitleText = "Rattlesnake";
		rattlesnake.LockedDescription = "Unlock by beating the Grass Level\nwithout using any powerups";
		rattlesnake.UnLockedDescription = "The only thing more deadly than your \nbite is this suit";
		rattlesnake.Locked = !ProfileManager.GetCurrentProfile().HasAchievement ("snake_rattlesnake");
		rattlesnake.Texture = Resources.Load ("snake_rattlesnake") as Texture;
		rattlesnake.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (rattlesnake);
		
		StyleMenuItem kingcobra = new StyleMenuItem ();
		kingcobra.StyleItemType = StyleMenuItem.ItemType.Body;
		kingcobra.TitleText = "King Cobra";
		kingcobra.LockedDescription = "Unlock by beating all levels without\ndying";
		kingcobra.UnLockedDescription = "Need we say more?\nThis is the King of suits";
		kingcobra.Locked = !ProfileManager.GetCurrentProfile().HasAchievement ("snake_cobra");
		kingcobra.Texture = Resources.Load ("snake_cobra") as Texture;
		kingcobra.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (kingcobra);
		
		StyleMenuItem afro = new StyleMenuItem ();
		afro.StyleItemType = StyleMenuItem.ItemType.Body;
		afro.TitleText = "Afro Snake";
		afro.LockedDescription = "Unlock by beating a round without\nletting a single mushroom vanish";
		afro.UnLockedDescription = "Bring back the funk";
		afro.Locked = !ProfileManager.GetCurrentProfile().HasAchievement ("snake_afro");
		afro.Texture = Resources.Load ("snake_afro") as Texture;
		afro.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (afro);
		
		StyleMenuItem camo = new StyleMenuItem ();
		camo.StyleItemType = StyleMenuItem.ItemType.Body;
		camo.TitleText = "Camouflage Snake";
		camo.LockedDescription = "Unlock by beating a level without\nrunning into an enemy";
		camo.UnLockedDescription = "So camouflaged, you won’t even know \nwhere you are";
		camo.Locked = !ProfileManager.GetCurrentProfile().HasAchievement ("snake_camo");
		camo.Texture = Resources.Load ("snake_camo") as Texture;
		camo.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (camo);
		
		StyleMenuItem america = new StyleMenuItem ();
		america.StyleItemType = StyleMenuItem.ItemType.Body;
		america.TitleText = "Captain America Snake";
		america.LockedDescription = "Unlock by beating the City Level\nwithout losing a single egg";
		america.UnLockedDescription = "The choice of outfit by heroes and\ndefenders everywhere";
		america.Locked = !ProfileManager.GetCurrentProfile().HasAchievement ("snake_america");
		america.Texture = Resources.Load ("snake_america") as Texture;
		america.LockedTexture = lockTexture;
		styleMenuBodyItems.Add (america);
		
		// Rows start at -4.7 and step 0.48, so the eight rows sit at -4.7, -4.22 and so on up to
		// -1.34. The trail rows use the same values, so the two lists overlap and are kept apart
		// only by their holders' positions.
		float yPos = -4.7f;
		foreach (StyleMenuItem st in styleMenuBodyItems) {
			// The tag decides which holder the row is parented to, and it is also what
			// ShowStyleItems and DestroyStyleItems search for.
			RenderStyleItem (st, yPos, "style_bodyitem");
			yPos += 0.48f;
		}
	}
	
	/// <summary>
	/// Same pattern as the body rows, for the eight trails. Green is never locked; the others
	/// depend on level achievements, GameManager.AchievementGameComplete or fixed keys.
	/// </summary>
	private void GenerateTrailItems()
	{
		Texture lockTexture = Resources.Load("lock") as Texture;
		
		StyleMenuItem green = new StyleMenuItem();
		green.StyleItemType = StyleMenuItem.ItemType.Body;
		green.TitleText = "Simple Green Trail";
		green.LockedDescription = string.Empty;
		green.UnLockedDescription = "Your basic green glow";
		green.Locked = false;
		green.Texture = Resources.Load("trail_green") as Texture;
		green.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(green);
		
		StyleMenuItem yellow = new StyleMenuItem();
		yellow.StyleItemType = StyleMenuItem.ItemType.Body;
		yellow.TitleText = "Yellow Trail";
		yellow.LockedDescription = "Unlock by beating the Grass Level";
		yellow.UnLockedDescription = "Your basic yellow city glow";
		yellow.Locked = !ProfileManager.GetCurrentProfile().HasAchievement(LevelMapping.GetLevelName(1));
		yellow.Texture = Resources.Load("trail_yellow") as Texture;
		yellow.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(yellow);
		
		StyleMenuItem blue = new StyleMenuItem();
		blue.StyleItemType = StyleMenuItem.ItemType.Body;
		blue.TitleText = "Blue Trail";
		blue.LockedDescription = "Unlock by beating the City Level";
		blue.UnLockedDescription = "Your basic blue glow";
		blue.Locked = !ProfileManager.GetCurrentProfile().HasAchievement(LevelMapping.GetLevelName(2));
		blue.Texture = Resources.Load("trail_blue") as Texture;
		blue.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(blue);
		
		StyleMenuItem neon = new StyleMenuItem();
		neon.StyleItemType = StyleMenuItem.ItemType.Body;
		neon.TitleText = "8-bit Trail";
		neon.LockedDescription = "Unlock by beating the Neon Level";
		neon.UnLockedDescription = "Your basic 80’s retro glow";
		neon.Locked = !ProfileManager.GetCurrentProfile().HasAchievement(GameManager.AchievementGameComplete);
		neon.Texture = Resources.Load("trail_neon") as Texture;
		neon.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(neon);
		
		StyleMenuItem sparkle = new StyleMenuItem();
		sparkle.StyleItemType = StyleMenuItem.ItemType.Body;
		sparkle.TitleText = "Sparkle Trail";
		sparkle.LockedDescription = "Unlock by completing a level without\nlosing a single egg";
		sparkle.UnLockedDescription = "Sparkle glow";
		sparkle.Locked = !ProfileManager.GetCurrentProfile().HasAchievement("trail_sparkle");
		sparkle.Texture = Resources.Load("trail_sparkle") as Texture;
		sparkle.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(sparkle);
		
		StyleMenuItem fire = new StyleMenuItem();
		fire.StyleItemType = StyleMenuItem.ItemType.Body;
		fire.TitleText = "Fire Trail";
		fire.LockedDescription = "Unlock by completing a level without\nusing a single power-up";
		fire.UnLockedDescription = "Fire glow";
		fire.Locked = !ProfileManager.GetCurrentProfile().HasAchievement("trail_fire");
		fire.Texture = Resources.Load("trail_fire") as Texture;
		fire.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(fire);
		
		StyleMenuItem stars = new StyleMenuItem();
		stars.StyleItemType = StyleMenuItem.ItemType.Body;
		stars.TitleText = "Stars Trail";
		stars.LockedDescription = "Unlock by defeating all predators in a\nround";
		stars.UnLockedDescription = "Star power glow";
		stars.Locked = !ProfileManager.GetCurrentProfile().HasAchievement("trail_star");
		stars.Texture = Resources.Load("trail_star") as Texture;
		stars.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(stars);
		
		StyleMenuItem smoke = new StyleMenuItem();
		smoke.StyleItemType = StyleMenuItem.ItemType.Body;
		smoke.TitleText = "Smoke Trail";
		smoke.LockedDescription = "Unlock by completing the City Level\nwithout losing";
		smoke.UnLockedDescription = "So hot you're smoking";
		smoke.Locked = !ProfileManager.GetCurrentProfile().HasAchievement("trail_smoke");
		smoke.Texture = Resources.Load("trail_smoke") as Texture;
		smoke.LockedTexture = lockTexture;
		styleMenuTrailItems.Add(smoke);
		
		float yPos = -4.7f;
		foreach (var st in styleMenuTrailItems) {
			RenderStyleItem(st, yPos, "style_trailitem");
			yPos += 0.48f;
		}
	}
	/// <summary>
	/// Builds one clickable row: a textured cube named after the title, with title and description
	/// text objects as its children. The cube's name must equal TitleText, because Update matches
	/// clicks by name both to refuse locked rows and to pick the style.
	/// </summary>
	private void RenderStyleItem(StyleMenuItem styleMenuItem, float yPos, string tag) 
	{
		GameObject titleText;
		// Locked rows get the white text prefab and unlocked rows the black one.
		if (styleMenuItem.Locked) {
			titleText = this._titleTextWhitePrefab;
		} else {
			titleText = this._titleTextBlackPrefab;
		}
		GameObject go = GameObject.CreatePrimitive (PrimitiveType.Cube);
		go.name = styleMenuItem.TitleText;
		go.tag = tag;
		// A tag other than these two leaves the cube at the scene root.
		if (tag == "style_bodyitem") {
			go.transform.parent = this._bodyHolder.transform;
		} else if (tag == "style_trailitem") {
			go.transform.parent = this._trailHolder.transform;
		}
		// Rotation is set in world space, and yPos goes into the holder's local z, with local x at
		// 0 and local y at 1.
		go.transform.rotation = Quaternion.AngleAxis (90, Vector3.right);
		go.transform.localPosition = new Vector3 (0.0f, 1.0f, yPos);			
		go.transform.localScale = new Vector3 (0.1F, 0.5F, 1F);
		go.renderer.material.shader = Shader.Find ("Unlit/Transparent");
		Color NewTransparentColor = new Color (1f, 1f, 1f, 1f);
		go.renderer.material.color = NewTransparentColor;
		Object.Destroy (go.GetComponent<MeshCollider> ());
		go.AddComponent<BoxCollider> ();
		// go.collider.transform is the cube's own transform, so this is the scale the row ends up
		// with, replacing the one set just above.
		go.collider.transform.localScale = new Vector3 (0.9264621f, 1f, 0.04581144f);
		go.collider.transform.rotation = go.transform.rotation;
		go.collider.transform.position = go.transform.position;
		// Locked rows show the shared lock texture instead of the style's own texture.
		if (styleMenuItem.Locked) {
			go.renderer.material.SetTexture ("_MainTex", styleMenuItem.LockedTexture);	
		} else {
			go.renderer.material.SetTexture ("_MainTex", styleMenuItem.Texture);	
		}

		// Spawned at the cube's position and turned 180 degrees about y. Scale is set before
		// parenting, and Unity keeps world scale when a parent is assigned, so 0.2 is the world
		// scale. The local position is set after parenting, so it is in the cube's space.
		var TitleText = Instantiate (titleText, go.transform.position, Quaternion.AngleAxis (180, Vector3.up)) as GameObject;
		var txt = TitleText.GetComponent<TextMesh> ();
		txt.text = styleMenuItem.TitleText;
		// Setting tag on the TextMesh component sets its GameObject's tag, so the text objects are
		// found by the same tag searches as the cube.
		txt.tag = tag;
		TitleText.transform.localScale = new Vector3 (0.2f, 0.2f, 0.2f);
		TitleText.transform.parent = go.transform;
		TitleText.transform.localPosition = new Vector3 (2.25f, 0f, -4f);

		var DescText = Instantiate (titleText, go.transform.position, Quaternion.AngleAxis (180, Vector3.up)) as GameObject;
		DescText.tag = tag;
		var desctxt = DescText.GetComponent<TextMesh> ();
		// Locked rows show how to unlock the style; unlocked rows show the flavour text.
		if (styleMenuItem.Locked) {
			desctxt.text = styleMenuItem.LockedDescription;
		} else {
			desctxt.text = styleMenuItem.UnLockedDescription;
		}
		DescText.transform.localScale = new Vector3 (0.15f, 0.15f, 0.15f);
		DescText.transform.parent = go.transform;
		DescText.transform.localPosition = new Vector3 (2.25f, -0f, -1.5f);
	}

	void Update () {
		// Keeps the camera slide going every frame until MovingMenu clears _moving.
		if (_moving)
		{
			MovingMenu();
		}
		if (Input.GetMouseButtonDown(0))
		{
			// Both hit tests run on each click. A hit from the no-argument call wins, and the
			// scroll-camera hit is used only when that call finds nothing.
			GameObject clickedObject = Utils.GetClickedMenuItem();
			GameObject scrollClickedObject = Utils.GetClickedMenuItem(_scrollCamera);

			if (clickedObject != null)
			{
				switch(clickedObject.name)
				{
					case "Plane_Style_Back":
						HideMenu();
						break;
						
					case "Plane_Style_BodyContainer":
						RenderSelectionStatus("body");
						break;
						
					case "Plane_Style_TrailContainer":
						RenderSelectionStatus("trail");
						break;
				}
			}
			else if (scrollClickedObject != null
				&& !styleMenuBodyItems.Exists(i => i.Locked && i.TitleText == scrollClickedObject.name)
				&& !styleMenuTrailItems.Exists(i => i.Locked && i.TitleText == scrollClickedObject.name))
			{	//Body
				// A click on a locked row chooses nothing.
				switch(scrollClickedObject.name)
				{
					// The names are the TitleText values given in GenerateBodyItems and
					// GenerateTrailItems, and each maps to a resource name with the on_snake_ or
					// on_trail_ prefix. For example, Black Adder selects on_snake_city and saves
					// city.
					case "Garden Snake":
						SetBody("on_snake_garden");
					break;
					
					case "Black Adder":
						SetBody("on_snake_city");
					break;
						
					case "Neon Snake":
						SetBody("on_snake_neon");
					break;
						
					case "Rattlesnake":
						SetBody("on_snake_rattle");
					break;
					
					case "King Cobra":
						SetBody("on_snake_cobra");
					break;
					
					case "Afro Snake":
						SetBody("on_snake_afro");
					break;
					
					case "Camouflage Snake":
						SetBody("on_snake_camo");
					break;
					
					case "Captain America Snake":
						SetBody("on_snake_america");
					break;
					
					//Trail
					case "Simple Green Trail":
						SetTrail("on_trail_green");
					break;
					
					case "Yellow Trail":
						SetTrail("on_trail_yellow");
					break;
					
					case "Blue Trail":
						SetTrail("on_trail_blue");
					break;
					
					case "8-bit Trail":
						SetTrail("on_trail_neon");
					break;
					
					case "Sparkle Trail":
						SetTrail("on_trail_sparkle");
					break;
					
					case "Fire Trail":
						SetTrail("on_trail_fire");
					break;
					
					case "Stars Trail":
						SetTrail("on_trail_stars");
					break;
					
					case "Smoke Trail":
						SetTrail("on_trail_smoke");
					break;					
				}
			}
		}
	}

	/// <summary>
	/// The scroll camera goes off at once, so its rows stop being drawn before the slide begins;
	/// _moving lets Update run MovingMenu until the camera arrives.
	/// </summary>
	void HideMenu()
	{
		status = "hiding";
		_scrollCamera.gameObject.active = false;
		targetX = 0.2225887f;
		_moving = true;
	}

	/// <summary>
	/// Unlike HideMenu, this leaves the scroll camera off; MovingMenu switches it on only when the
	/// camera reaches the shown position.
	/// </summary>
	public void ShowMenu()
	{
		status = "showing";
		targetX = -19.75646f;
		_moving = true;
	}
	
	public void MovingMenu()
	{	
		Transform self = _menuCamera.transform;
		Vector3 pos = self.position;
		
		// Smooth time 0.2 s, top speed 90 units/s, and the frame time, so the slide speed is fixed
		// per second rather than per frame.
		float newX = Mathf.SmoothDamp(pos.x, targetX, ref yVelocity, 0.2F, 90, Time.deltaTime);
		
		// Within 0.1 units the slide ends: x snaps to the target, _moving clears, and the scroll
		// camera is switched on only if the move was a show.
		if (Mathf.Abs(newX - targetX) < 0.1f)
		{
			if (status == "showing") {
				_scrollCamera.gameObject.active = true;		
			} else {
				_scrollCamera.gameObject.active = false;	
			}
			_moving = false;
			newX = targetX;
		}
		
		self.position = new Vector3(newX, pos.y, pos.z);
	}
}
