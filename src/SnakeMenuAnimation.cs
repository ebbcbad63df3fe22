/*
 * Shows the current frame of a TileAnimation built from _materials on this renderer, but only
 * while _animating is true.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnakeMenuAnimation : MonoBehaviour {
	[SerializeField] private List<Material> _materials;

	private TileAnimation tileAnimation;
	public bool _animating=false;

	[SerializeField] private float _tileSpeed = 0.2f;

	void Awake() {
		tileAnimation = new TileAnimation(_materials);
		tileAnimation.SetTileSpeed(_tileSpeed);
	}

	void Update() {
		if (_animating) {
			// The renderer's shared material is replaced directly, with no per-renderer copy.
			renderer.sharedMaterial = tileAnimation.GetCurrentMaterial();
		}
	}

	public void ResetAnimation() {
		tileAnimation.Reset();
	}
}
