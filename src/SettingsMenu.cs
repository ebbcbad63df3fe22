/*
 * Drives the settings screen by sliding _menuCamera along x between two fixed positions. It also
 * handles clicks on named plane objects to switch tabs and change the input type, difficulty and
 * level size. Choices go to the current profile or to GameManager, and each button group's
 * textures are swapped so that the chosen option shows its "on" image. ShowMenu and HideMenu only
 * set a target x and start the movement. Update then calls MovingMenu each frame until the camera
 * arrives.
 */
using UnityEngine;

public class SettingsMenu : MonoBehaviour {
	[SerializeField] private Transform start;
	[SerializeField] private Transform target;
	public float smoothTime = 1.0f;
	[SerializeField] private GameObject _mainMenu;
	[SerializeField] private Camera _menuCamera;
	[SerializeField] private GameObject _gameContainer;
	[SerializeField] private GameObject _soundContainer;
	/// <summary>
	/// True while the camera is sliding toward targetX; MovingMenu clears it on arrival.
	/// </summary>
	public bool _moving = false;
	/// <summary>
	/// Despite its name, this holds SmoothDamp's velocity along x between frames.
	/// </summary>
	private float yVelocity = 0.0f;
	private float targetX = 0f;

	void Awake() {
		Profile profile = ProfileManager.GetCurrentProfile();
		
		// Any stored value other than "tap" is treated as "swipe". ChangeInputType also writes the
		// value back, so the profile always ends up holding one of the two values.
		string type = profile.GetProfileProperty("control-type", "swipe");
		if (type == "tap") {
			ChangeInputType("tap");
		} else {
			ChangeInputType("swipe");
		}
		
		SetMenuStatus("game");
		// Textures are set from GameManager's current values, so the buttons match settings made
		// before the menu loads.
		SetLevelSizeTextures(GameManager.GetLevelSize());
		SetDifficultyTextures(GameManager.GetDifficulty());
	}
	
	void Update () {
		if (_moving) {
			MovingMenu();
		}
		// Escape hides the menu at any time, while Q is ignored as long as the camera is still
		// sliding.
		if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Q) && _moving == false)) {
			HideMenu();
		}

		if (Input.GetMouseButtonDown(0)) {
			GameObject clickedItem = Utils.GetClickedMenuItem();
			// When nothing is clicked, the switch runs on null, which matches no case, so the
			// click is ignored.
			switch (clickedItem == null ? null : clickedItem.name) {
			case "Plane_Settings_Back":
				HideMenu();
				break;
			case "Plane_Settings_Button_Game":
				SetMenuStatus("game");
				break;
			case "Plane_Settings_Button_Sound":
				SetMenuStatus("sound");
				break;
			case "Plane_Settings_Tap":
				ChangeInputType("tap");
				break;
			case "Plane_Settings_Swipe":
				ChangeInputType("swipe");
				break;
			case "Plane_Settings_Difficulty_Easy":
				ChangeDifficulty(Difficulty.Easy);
				break;
			case "Plane_Settings_Difficulty_Medium":
				ChangeDifficulty(Difficulty.Medium);
				break;
			case "Plane_Settings_Difficulty_Hard":
				ChangeDifficulty(Difficulty.Hard);
				break;
			case "Plane_Settings_LevelSize_Small":
				ChangeLevelSize(LevelSize.Small);
				break;
			case "Plane_Settings_LevelSize_Medium":
				ChangeLevelSize(LevelSize.Medium);
				break;
			case "Plane_Settings_LevelSize_Large":
				ChangeLevelSize(LevelSize.Large);
				break;
			}
		} else if (Input.GetMouseButtonUp(0)) {
			// Volume is reset on every mouse release, whatever was clicked.
			MusicManager.ResetVolume();
		}
	}

	/// <summary>
	/// Any status other than "game" selects the sound tab.
	/// </summary>
	void SetMenuStatus(string status) {
		GameObject settingsGame = GameObject.Find("Plane_Settings_Button_Game");
		GameObject settingsSound = GameObject.Find("Plane_Settings_Button_Sound");
		
		if (status == "game") {
			settingsGame.renderer.material.mainTexture = Resources.Load("menu/button_game_on") as Texture;
			settingsSound.renderer.material.mainTexture = Resources.Load("menu/button_sound_off") as Texture;
			// Only one of the two containers is active at a time.
			_gameContainer.SetActiveRecursively(true);
			_soundContainer.SetActiveRecursively(false);
		} else {
			settingsGame.renderer.material.mainTexture = Resources.Load("menu/button_game_off") as Texture;
			settingsSound.renderer.material.mainTexture = Resources.Load("menu/button_sound_on") as Texture;
			_gameContainer.SetActiveRecursively(false);
			_soundContainer.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// The property is stored in the profile but not saved here; HideMenu saves all profiles.
	/// </summary>
	void ChangeInputType(string type) {
		Profile profile = ProfileManager.GetCurrentProfile();
		profile.SetProfileProperty("control-type", type);
		
		GameObject settingsTap = GameObject.Find("Plane_Settings_Tap");
		GameObject settingsSwipe = GameObject.Find("Plane_Settings_Swipe");
		
		if (type == "tap") {
			settingsTap.renderer.material.mainTexture = Resources.Load("tap_on") as Texture;
			settingsSwipe.renderer.material.mainTexture = Resources.Load("swipe_off") as Texture;
		} else if (type == "swipe") {
			settingsTap.renderer.material.mainTexture = Resources.Load("tap_off") as Texture;
			settingsSwipe.renderer.material.mainTexture = Resources.Load("swipe_on") as Texture;
		}
	}

	/// <summary>
	/// Exactly one button gets its "on" texture. A value outside the three cases leaves all three
	/// unchanged.
	/// </summary>
	void SetDifficultyTextures(Difficulty difficulty) {
		GameObject settingsEasy = GameObject.Find("Plane_Settings_Difficulty_Easy");
		GameObject settingsMedium = GameObject.Find("Plane_Settings_Difficulty_Medium");
		GameObject settingsHard = GameObject.Find("Plane_Settings_Difficulty_Hard");
		
		if (difficulty == Difficulty.Easy) {
			settingsEasy.renderer.material.mainTexture = Resources.Load("menu/easy_on") as Texture;
			settingsMedium.renderer.material.mainTexture = Resources.Load("menu/medium_off") as Texture;
			settingsHard.renderer.material.mainTexture = Resources.Load("menu/hard_off") as Texture;
		} else if (difficulty == Difficulty.Medium) {
			settingsEasy.renderer.material.mainTexture = Resources.Load("menu/easy_off") as Texture;
			settingsMedium.renderer.material.mainTexture = Resources.Load("menu/medium_on") as Texture;
			settingsHard.renderer.material.mainTexture = Resources.Load("menu/hard_off") as Texture;
		} else if (difficulty == Difficulty.Hard) {
			settingsEasy.renderer.material.mainTexture = Resources.Load("menu/easy_off") as Texture;
			settingsMedium.renderer.material.mainTexture = Resources.Load("menu/medium_off") as Texture;
			settingsHard.renderer.material.mainTexture = Resources.Load("menu/hard_on") as Texture;
		}
	}
	
	void ChangeDifficulty(Difficulty difficulty) {
		SetDifficultyTextures(difficulty);
		GameManager.SetDifficulty(difficulty);
	}

	void SetLevelSizeTextures(LevelSize levelSize) {
		GameObject settingsSmall = GameObject.Find("Plane_Settings_LevelSize_Small");
		GameObject settingsMedium = GameObject.Find("Plane_Settings_LevelSize_Medium");
		GameObject settingsLarge = GameObject.Find("Plane_Settings_LevelSize_Large");
		
		if (levelSize == LevelSize.Small) {
			settingsSmall.renderer.material.mainTexture = Resources.Load("menu/small_on") as Texture;
			settingsMedium.renderer.material.mainTexture = Resources.Load("menu/medium_off") as Texture;
			settingsLarge.renderer.material.mainTexture = Resources.Load("menu/large_off") as Texture;
		} else if (levelSize == LevelSize.Medium) {
			settingsSmall.renderer.material.mainTexture = Resources.Load("menu/small_off") as Texture;
			settingsMedium.renderer.material.mainTexture = Resources.Load("menu/medium_on") as Texture;
			settingsLarge.renderer.material.mainTexture = Resources.Load("menu/large_off") as Texture;
		} else if (levelSize == LevelSize.Large) {
			settingsSmall.renderer.material.mainTexture = Resources.Load("menu/small_off") as Texture;
			settingsMedium.renderer.material.mainTexture = Resources.Load("menu/medium_off") as Texture;
			settingsLarge.renderer.material.mainTexture = Resources.Load("menu/large_on") as Texture;
		}
	}
	
	void ChangeLevelSize(LevelSize levelSize) {
		GameManager.SetLevelSize(levelSize);
		SetLevelSizeTextures(levelSize); 

	}

	/// <summary>
	/// Profiles are saved before the slide starts, so changes made in the menu are kept even if the
	/// slide does not finish.
	/// </summary>
	void HideMenu() {
		ProfileManager.SaveProfiles();
		targetX = 0.2225887f;
		_moving = true;
		MainMenu.CurrentMenu = "main";
	}
	
	/// <summary>
	/// Each time it opens, the menu returns to the game tab.
	/// </summary>
	public void ShowMenu() {
		SetMenuStatus("game");
		targetX = -19.75646f;
		_moving = true;
	}
	
	public void MovingMenu() {
		Transform cameraTransform = _menuCamera.transform;
		Vector3 currentPosition = cameraTransform.position;

		// SmoothDamp with 0.2s smooth time, capped at 90 units per second, and Time.deltaTime, so
		// speed does not depend on frame rate.
		float newX = Mathf.SmoothDamp(currentPosition.x, targetX, ref yVelocity, 0.2f, 90f, Time.deltaTime);
		
		
		// Within 0.1 units, the camera snaps to the exact target and movement stops, which ends
		// the calls from Update.
		if (Mathf.Abs(newX - targetX) < 0.1f) {
			_moving = false;
			newX = targetX;
		}
		
		cameraTransform.position = new Vector3(newX, currentPosition.y, currentPosition.z);
	}
}
