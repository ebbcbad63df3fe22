using UnityEngine;

/// <summary>
/// One slide of a Slideshow; showing and hiding switch its object and everything under it.
/// </summary>
public class SlideshowItem : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActiveRecursively(true);
	}

	public void Hide()
	{
		gameObject.SetActiveRecursively(false);
	}
}
