/*
 * Turns this object's collider into a horizontal slider that stores a 0–1 value in the current
 * profile under _property. Start places the _slider handle from the stored value, and Update moves
 * the handle to the pointer and writes the value back.
 */
using UnityEngine;

public class ScrollItem : MonoBehaviour {

	[SerializeField] private Transform _slider;
	[SerializeField] private string _property;

	private float _min;
	private float _max;

	[SerializeField] private float _defaultValue = 0.5f;

	private void Start () {
		float value = ProfileManager.GetCurrentProfile().GetProfilePropertyAsFloat(_property, _defaultValue);
		
		Bounds sliderBounds = collider.bounds;
		_min = sliderBounds.min.x;
		_max = sliderBounds.max.x;
		if (_min > _max) {
			float temp = _min;
			_min = _max;
			_max = temp;
		}

		SetSliderPosition(value);		
	}
	
	private void Update () {
		if (Input.GetMouseButton(0)) {
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit)) {
				// Only a ray whose first hit is this object's own collider moves the handle.
				if (hit.collider != collider) {
					return;
				}

				Vector3 position = _slider.position;
				position.x = hit.point.x;
				_slider.position = position;
				// The value runs from 1 at _min to 0 at _max. With _min 0, _max 10 and a hit at x
				// 2.5, it is 0.75, and SetSliderPosition maps 0.75 back to 2.5.
				SetProperty(Mathf.InverseLerp(_max, _min, position.x));
			}
		}
	}

	private void SetProperty(float val) {
		// Values within 0.02 of either end snap to exactly 0 or 1.
		if (val < 0.02f) {
			val = 0f;
		} else if (val > 0.98f) {
			val = 1f;
		}
		ProfileManager.GetCurrentProfile().SetProfileProperty(_property, val);
	}

	private void SetSliderPosition(float val) {
		Vector3 position = _slider.position;
		position.x = Mathf.Lerp(_max, _min, val);
		_slider.position = position;
	}
}
