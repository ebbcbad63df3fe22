using UnityEngine;

/// <summary>
/// Helpers shared by the screens and managers.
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

	/// <summary>
	/// The scene's manager of that type, or a new one on an object named after the type, as
	/// SoundManager finds its instance.
	/// </summary>
	public static T FindOrCreateManager<T>() where T : MonoBehaviour
	{
		T manager = Object.FindObjectOfType(typeof(T)) as T;
		if (manager == null)
			manager = new GameObject(typeof(T).Name).AddComponent<T>();
		return manager;
	}
}
