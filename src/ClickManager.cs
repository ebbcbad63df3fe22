using UnityEngine;

public class ClickManager {

	private Vector3 _initialClickPosition;
	private bool _dragged;
	/// <summary>
	/// Compared against the squared pixel distance, so 20 means a move of roughly 4.5 pixels marks
	/// a drag.
	/// </summary>
	private float _dragThreshold = 20f;

	private Collider ClickStart { get; set; }
	private Collider ClickEnd { get; set; }
	public Collider CurrentObject { get; private set; }
	
	public void Clear()
	{
		ClickStart = null;
		ClickEnd = null;
		CurrentObject = null;
		_dragged = false;
	}

	/// <summary>
	/// Must run once per frame before WasClicked or IsDragging are read, since those only reflect
	/// the last press and release.
	/// </summary>
	public void Update(params Camera[] cameras)
	{
		if (Input.GetMouseButtonDown(0))
		{
			Vector3 clickPos = Input.mousePosition;
			_initialClickPosition = clickPos;
			_dragged = false;
			ClickEnd = null;
			ClickStart = GetClickedObject(cameras, clickPos);
			CurrentObject = ClickStart;
		}
		else if (Input.GetMouseButtonUp(0) && ClickStart != null)
		{
			ClickEnd = GetClickedObject(cameras, Input.mousePosition);
			CurrentObject = ClickEnd;
		}
		else if (!Input.GetMouseButton(0))
		{
			// clear dragging when finger is released
			ClickStart = null;
			ClickEnd = null;
		}
		else
		{
			// Squared distance avoids a square root; the threshold is squared to match.
			float dragDistance = Vector3.SqrMagnitude(_initialClickPosition - Input.mousePosition);
			if (dragDistance > _dragThreshold)
			{
				_dragged = true;
			}
		}
	}

	Collider GetClickedObject(Camera[] cameras, Vector3 screenPos)
	{
		Collider clickedObject = null;
		RaycastHit hit;

		if (RaycastHelper.RaycastWithCameras(cameras, screenPos, out hit))
		{
			clickedObject = hit.collider;
		}
		return clickedObject;
	}
	
	// return true if was clicked and lifted up, for menus and buttons and stuff
	public bool WasClicked(params GameObject[] potentialClickedItems)
	{
		if (!WasClicked())
		{
			return false;
		}

		foreach (GameObject item in potentialClickedItems)
		{
			if (item == CurrentObject.gameObject)
			{
				return true;
			}
		}

		return false;
	}
	
	public bool WasClicked()
	{
		// A click needs the same collider under the pointer at press and release; sliding off the
		// object cancels it.
		return ClickStart != null && ClickStart == ClickEnd;
	}

	// returns true if being dragged
	// used for scrolling menus and the like
	public bool IsDragging()
	{
		// is dragging if clicked and still held
		return ClickStart != null && ClickEnd == null;
	}

	// returns true if the pointer moved past the drag threshold since the last press
	public bool WasDragged()
	{
		return _dragged;
	}
}
