using UnityEngine;

/// <summary>
/// Menu helpers shared by the screens.
/// </summary>
public static class Utils
{
	/// <summary>
	/// The object whose collider is under the mouse as the main camera sees it, or null.
	/// </summary>
	public static GameObject GetClickedMenuItem()
	{
		return GetClickedMenuItem(Camera.main);
	}

	public static GameObject GetClickedMenuItem(Camera camera)
	{
		RaycastHit hit;
		if (RaycastHelper.RaycastWithCameras(new Camera[] { camera }, Input.mousePosition, out hit))
			return hit.collider.gameObject;
		return null;
	}
}
