/*
 * Lets the user drag an object sideways with the mouse, keeping its y and z and clamping x between
 * _minX and _maxX.
 */
using UnityEngine;

public class DragObject : MonoBehaviour {
    private Vector3 screenPoint;
    private Vector3 offset;
	
	public float _minX;
	public float _maxX;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	
	void OnMouseDown()
    {
    }
	
	void OnMouseDrag()
		{
		Vector3 curScreenPoint= Input.mousePosition;
		// The mouse point is projected at a fixed depth of 20 units in front of the main camera to
		// get a world x.
		curScreenPoint.z=20.0f;
      Vector3 curPosition=  Camera.main.ScreenToWorldPoint(curScreenPoint);

		curPosition.x=Mathf.Clamp(curPosition.x,_minX,_maxX);
		transform.position=new Vector3(curPosition.x,transform.position.y,transform.position.z);
		
	}
	
	void OnGUI(){
		
	}
	
}
