/*
 * During play, Escape or M pauses the game through GameManager and switches to the menu: the main
 * and scroll cameras are turned off, the menu camera is turned on and the menu hierarchy is
 * activated.
 */
using UnityEngine;

public class MenuManager : MonoBehaviour 
{
    [SerializeField]
    private GameObject Menu;
    [SerializeField]
    private Camera MainCamera;
    [SerializeField]
    private Camera MenuCamera;
    [SerializeField]
    private Camera MenuScrollCamera;

	void Start () 
    {
	}
	
	void Update () 
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.M))
        {
            ShowMenu();
        }
	}

    private void ShowMenu()
    {
		GameManager.Instance.Pause();
		
        MainCamera.gameObject.active = false;
		MenuCamera.gameObject.active = true;
        Menu.SetActiveRecursively(true);
        MenuScrollCamera.gameObject.active = false;
    }
}
