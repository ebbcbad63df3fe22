/*
 * Forces a fixed width-to-height ratio on the assigned camera once, at start.
 */
using UnityEngine;

public class SetCameraAspect : MonoBehaviour {

	[SerializeField] private Camera _camera;

	void Start () {
		_camera.aspect = 0.6666667f;
	}
}
