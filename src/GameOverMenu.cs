/*
 * Handles clicks on a menu seen through its own camera. The retry object reloads the current scene
 * through GameManager, clears the game's own pause flag and destroys the menu root. The quit
 * object loads scene index 0.
 */
using UnityEngine;

/// <summary>
/// Controls for the event in game menu
/// </summary>
public class GameOverMenu : MonoBehaviour
{
    [SerializeField]
    private Camera _menuCamera;

    [SerializeField]
    private GameObject _menuRoot;

    /// <summary>
    /// Called every frame.
    /// </summary>
    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            var item = Utils.GetClickedMenuItem(this._menuCamera);

            if (item == null)
            {
                return;
            }

            switch (item.name)
            {
                case "Plane_GameOverRetry":
                    this.RestartLevel();
                    break;

                case "Plane_GameOverQuit":
                    this.QuitToMainMenu();
                    break;
            }
        }
    }

    private void ResumeGame()
    {
        GameManager.Instance.Unpause();

        this._menuRoot.SetActiveRecursively(false);
        Destroy(this._menuRoot);
    }

    private void RestartLevel()
    {
        GameManager.RestartLevel();
        // Unpause clears only the plain pause flag. A menu pause set elsewhere keeps Paused true.
        GameManager.Instance.Unpause();
        Destroy(this._menuRoot);
    }

    private void QuitToMainMenu()
    {
        // Only the scene loads here. No profile save or pause change is made on this path.
        Application.LoadLevel(0);
    }
}
