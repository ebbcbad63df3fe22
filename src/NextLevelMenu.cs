/*
 * Shows end-of-level results and handles leaving the screen. Start fades out music, caches every
 * Renderer under the menu root and writes score, multiplier, profile high score and creatures
 * beaten into TextMesh components once. Escape, Q or clicking the home object saves profiles and
 * loads scene 0. Clicking retry stores the music position and reloads the current scene. Both
 * paths first deactivate the cached renderers' objects and spawn the loading prefab at the origin,
 * rotated 90° about x.
 */
using UnityEngine;

/// <summary>
/// Controls for the event in game menu
/// </summary>
public class NextLevelMenu : MonoBehaviour
{
    [SerializeField]
    private Camera _nextLevelMenuCamera;

    [SerializeField]
    private GameObject _nextLevelMenuRoot;

    [SerializeField]
    private GameObject _loadingMenuPrefab;

    [SerializeField] 
    private GameObject _scoreContainer;

    [SerializeField]
    private GameObject _multiplierContainer;

    [SerializeField]
    private GameObject _highScoreContainer;

    [SerializeField]
    private GameObject _enemiesBeatenContainer;

    private Renderer[] components;

    private void Start()
    {
        MusicManager.FadeOutMusic();

        // Collected once here, so renderers added under the root later are not hidden by
        // HideNextLevelMenu.
        this.components = this._nextLevelMenuRoot.GetComponentsInChildren<Renderer>();

        this.DisplayScores();
    }

    private void DisplayScores()
    {
        Profile profile = ProfileManager.GetCurrentProfile();

        // Values are copied once at Start and are not refreshed if GameManager changes them
        // afterwards.
        this._scoreContainer.GetComponent<TextMesh>().text = GameManager.Instance.CurrentScore.ToString();
        this._multiplierContainer.GetComponent<TextMesh>().text = GameManager.Instance.Multiplier.ToString();
        this._highScoreContainer.GetComponent<TextMesh>().text = profile.GetHighScore().ToString();
        this._enemiesBeatenContainer.GetComponent<TextMesh>().text = GameManager.Instance.CreaturesBeaten.ToString();
    }

    private void HideNextLevelMenu()
    {
        foreach (Renderer renderer in this.components)
        {
            // Deactivates each renderer's whole GameObject, not just the renderer component.
            renderer.gameObject.active = false;
        }
    }

    /// <summary>
    /// Called every frame.
    /// </summary>
    private void Update()
    {
        // Escape and Q keys quit to the main menu
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Q))
        {
            this.QuitToMainMenu();
        }

        if (Input.GetMouseButtonDown(0))
        {
            var item = Utils.GetClickedMenuItem(this._nextLevelMenuCamera);

            if (item != null)
            {
                switch (item.name)
                {
                    case "Plane_NextLevel_Retry":
                        // Only the retry path stores the music position; quitting does not.
                        MusicManager.StoreCurrentMusicPosition();
                        this.RestartLevel();
                        break;
                    case "Plane_NextLevel_Home":
                        this.QuitToMainMenu();
                        break;
                }
            }
        }
    }

    private void RestartLevel()
    {
        this.HideNextLevelMenu();
        Instantiate(this._loadingMenuPrefab, new Vector3(0, 0, 0), Quaternion.AngleAxis(90, Vector3.right));
        GameManager.RestartLevel();
        // Destroys only this component, not the menu root's GameObject.
        Destroy(this);
    }

    private void QuitToMainMenu()
    {
        this.HideNextLevelMenu();
        Instantiate(this._loadingMenuPrefab, new Vector3(0, 0, 0), Quaternion.AngleAxis(90, Vector3.right));

        // Save the player
        ProfileManager.SaveProfiles();

        // Profiles are saved before the main scene loads. The retry path does not save them.
        Application.LoadLevel(0);
    }
}
