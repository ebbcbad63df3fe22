/*
 * Opens a web page when this object is pressed and then released, as seen from the main camera.
 */
using UnityEngine;

public class OpenAppStore : MonoBehaviour 
{
    private ClickManager _click = new ClickManager();
	
	void Update () 
    {
        _click.Update(new Camera[]{Camera.main});
		
        if(_click.WasClicked(new GameObject[] {gameObject}))
        {
            Application.OpenURL("http://www.gamestudio.example");
        }
	}
}
