/*
 * A wearable object tied to one skin name, held in Snake's addon array. Snake sets it from the
 * chosen skin, fades it with the body and may destroy it on death; _destroyed then blocks further
 * changes to it.
 */
using System;
using UnityEngine;

[Serializable]
public class SnakeSkinAddon
{
	[SerializeField]
	private string _name;
	[SerializeField]
	private GameObject _target;
	private string _originalSkin;
	private Renderer _renderer;
	private bool _destroyed;
	[SerializeField]
	private bool _hideOnSkinChange = true;
	[SerializeField]
	private bool _destroyOnDeath = true;

	public void SetOriginalSkin(string name)
	{
		_originalSkin = name;

		if (_destroyed)
			return;
	
		_target.active = name == _name;
	}

	/// <summary>
	/// Acts only for the addon matching the original skin, and only if hiding on skin change is
	/// enabled.
	/// </summary>
	public void SetSkin(string name)
	{
		if (!_hideOnSkinChange)
			return;

		if (_name != _originalSkin || _destroyed)
			return;

		if (name == _name)
			_target.active = true;
		else
			_target.active = false;
	}

	public void SetAlpha(float alpha)
	{
		if (_destroyed)
			return;

		if (_renderer == null)
		{
			_renderer = _target.renderer;
			if (_renderer == null)
				return;
		}

		Material mat = _renderer.material;

		Color col = mat.color;
		col.a = alpha;

		mat.color = col;
	}

	public void OnDeath()
	{
		if (!_destroyOnDeath)
			return;

		if (_destroyed)
			return;

		GameObject.Destroy(_target);
		_destroyed = true;
	}
}
