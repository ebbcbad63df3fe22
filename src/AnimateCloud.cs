/*
 * Slides a cloud from a start point toward a target, easing x with SmoothDamp while y and z take
 * the target's values, and puts it back at the start once the rounded x values match, so the
 * motion repeats. Start begins the motion at once.
 */
using System;
using UnityEngine;

public class AnimateCloud : MonoBehaviour {

	[SerializeField] private Transform start;
	[SerializeField] private Transform target;
	[SerializeField] private GameObject _plane_mainmenu;

	private bool _moving;
	[SerializeField] private float _cloudMoveSpeed;
	

	float yVelocity=0.0F;
	public float smoothTime=5.0F;

	void Start () {
		transform.position=start.position;
		MoveCloud();
		
	}

	void Update () {
		if(_moving)
			Moving();
	}


	public void MoveCloud(){
		_moving=true;
	}

    private void Moving(){
		float newX=Mathf.SmoothDamp(transform.position.x,target.position.x,ref yVelocity ,smoothTime,_cloudMoveSpeed,Time.deltaTime);
		transform.position= new Vector3(newX,target.position.y,target.position.z);
		// Convert.ToInt32 rounds to the nearest integer, so an x of 9.6 and a target x of 10.2
		// both give 10 and trigger the reset.
		if(Convert.ToInt32(transform.position.x)==Convert.ToInt32(target.position.x)) {
			transform.position=start.position;
		}
	}

	
}
