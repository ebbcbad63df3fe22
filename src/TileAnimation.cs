/*
 * Picks which material of a list to show from the time since construction or Reset, one step per
 * frame delay. It loops by default, or holds the last frame when Clamp is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileAnimation 
{
	private float _startTime;
	private float _frameDelay = 0.08f;

	private int _currentIndex;

	private IList<Material> _materials;

	public TileAnimation(IList<Material> materials) {
		_materials = materials;
		_startTime = Time.time;
	}

	public int Offset { get; set; }

	public bool Inverted { get; set; }

	public bool Clamp { get; set; }

	public void SetTextures(IList<Material> materials) {
		_materials = materials;
	}

	public void SetTileSpeed(float frameDelay) {
		_frameDelay = frameDelay;
	}

	public void Reset() {
		_startTime = Time.time;
	}

	public Material GetCurrentMaterial() {

		if (_materials == null || _materials.Count == 0) {
			return null;
		}

		// Example: 0.22 s elapsed with a 0.08 s delay, Offset 0 and four materials gives 2.75. The
		// returned material uses index 2, while GetCurrentIndex reports the rounded value 3.
		float currentIndex = (Time.time - _startTime) / _frameDelay + Offset;
		if (Clamp) {
			currentIndex = Mathf.Min(currentIndex, _materials.Count);
		} else {
			currentIndex = Mathf.Repeat(currentIndex, _materials.Count);
		}
		this._currentIndex = System.Convert.ToInt32(currentIndex);
		if (Inverted) {
			currentIndex = _materials.Count - currentIndex;
		}

		return _materials[Mathf.Clamp((int)currentIndex, 0, _materials.Count - 1)];
	}

	public int GetCurrentIndex() {
		return _currentIndex;
	}

}
