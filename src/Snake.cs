using System;
using UnityEngine;

/// <summary>
/// Player snake: input steering, level-based speed and length, a camera clamped to the level, a
/// particle trail and timed screen effects.
/// </summary>
public class Snake : ASnake
{
	[SerializeField]
	private AudioClip _biteSound;
	[SerializeField]
	private AudioClip _snakeDieSound;
	[SerializeField]
	private AudioClip _pickupIceBlockSound;
	[SerializeField]
	private AudioClip _pickupTrackSuitSound;
	[SerializeField]
	private SnakeSkinAddon[] _addons;

	/// <summary>
	/// The amount of time left to revert to the normal skin
	/// </summary>
	private float _revertSkinTimeLeft;
	private bool _revertSkinCoroutineStarted;

	private Texture2D _originalHead;
	private Texture2D _originalBody;
	private Texture2D _originalTail;

	/// <summary>
	/// Array of all particle emitters used by the snake
	/// </summary>
	private ParticleEmitter[] _trailEmitters;
	/// <summary>
	/// If the emitters were emitting
	/// </summary>
	private bool _wasEmitting;

	/// <summary>
	/// Used to generate the bounds
	/// </summary>
	private float _camY;
	/// <summary>
	/// The x camera min bound
	/// </summary>
	private float _xMin;
	/// <summary>
	/// The x camera max bound
	/// </summary>
	private float _xMax;
	/// <summary>
	/// The z camera min bound
	/// </summary>
	private float _zMin;
	/// <summary>
	/// The z camera max bound
	/// </summary>
	private float _zMax;
	/// <summary>
	/// The main camera transform
	/// </summary>
	private Transform _mainCamTrans;

	/// <summary>
	/// Reference to the image effect helper
	/// </summary>
	private ImageEffectHelper _imageEffectHelper;
	/// <summary>
	/// A time based stack containing the ids of image effects
	/// </summary>
	private TimeBasedStack<string> _imageEffectStack;

	public bool HasSuperPowers()
	{
		return _skinStack.HasItem("super");
	}

	protected void OnImageEffectTimeout(string effect)
	{
		_imageEffectHelper.DisableEffect(effect);
	}

	public void ApplyTemporaryImageEffect(string name, float time)
	{
		_imageEffectHelper.EnableEffect(name);
		// The stack times the effect out and OnImageEffectTimeout disables it, so the helper must
		// stay on the main camera.
		_imageEffectStack.Add(name, time, true, false);
	}

	protected override void PlayPoisonedSound()
	{
	}

	protected override void PlayBiteSound()
	{
		SoundManager.Instance.PlaySound(_biteSound);
	}

	protected override void PlaySpeedSound()
	{
		SoundManager.Instance.PlaySound(_pickupTrackSuitSound);
	}

	protected override void PlayFrozenSound()
	{
		SoundManager.Instance.PlaySound(_pickupIceBlockSound);
	}

	protected override void PlayBootsTrackSound()
	{
	}

	protected override void PlayInvulnerabilitySound()
	{
	}

	public void PlayPickupSound()
	{
		// Pickups reuse the bite sound.
		PlayBiteSound();
	}

	protected override float GetInitialSpeed()
	{
		return GameManager.Instance.LevelParameters.GetPlayerSpeed(GameManager.LevelNumber, GameManager.Difficulty);
	}

	protected override float GetInitialLength()
	{
		return GameManager.Instance.LevelParameters.GetPlayerLength(GameManager.LevelNumber, GameManager.Difficulty);
	}

	protected void DestroyWearables()
	{
		foreach (SnakeSkinAddon _addon in _addons)
		{
			_addon.OnDeath();
		}
	}

	protected override void SetSnakeAlpha(float currentAlpha)
	{
		base.SetSnakeAlpha(currentAlpha);
		// Addons fade with the body so invisibility blinking covers worn extras too.
		foreach (SnakeSkinAddon _addon in _addons)
		{
			_addon.SetAlpha(currentAlpha);
		}
	}

	protected override ISteeringModule GetSteeringModule()
	{
		return new InputSteeringModule(OwnTransform);
	}

	private void SetOriginalTextures()
	{
		_originalHead = GameManager.Instance.GetHeadTexture();
		_originalBody = GameManager.Instance.GetBodyTexture();
		_originalTail = GameManager.Instance.GetTailTexture();
	}

	private void SetTextures()
	{
		if (HeadRenderer == null)
		{
			Debug.Log("Need to set renderers on player snake");
			return;
		}

		// Renderers get the textures captured in SetOriginalTextures, which must run first.
		HeadRenderer.material.mainTexture = _originalHead;
		BodyRenderer.material.mainTexture = _originalBody;
		TailRenderer.material.mainTexture = _originalTail;

		string skinName = GameManager.Instance.Skin;

		foreach (SnakeSkinAddon addon in _addons)
		{
			addon.SetOriginalSkin(skinName);
		}
	}

	public override void OnCollision(IGameItem collidedObject)
	{
		// Only hitting another snake's segment counts as hitting an enemy; the snake's own body
		// does not fire the event.
		if (collidedObject is SnakeSegment &&
			(collidedObject as SnakeSegment).BelongsTo != this)
		{
			EventMessage message = new EventMessage(GameManager.EventTypePlayer, GameManager.ActionHitEnemy);
			EventManager.Fire(message);
		}

		base.OnCollision(collidedObject);
	}

	protected override void Die()
	{
		//Destroy wearables
		DestroyWearables();

        EventMessage message = new EventMessage(GameManager.EventTypePlayer, GameManager.ActionPlayerDeath);
        EventManager.Fire(message);

		base.Die();

		SoundManager.Instance.PlaySound(_snakeDieSound);;
		GameManager.Instance.OnPlayerDeath(this);
	}

	protected override void Update()
	{
		//Update image effect stack
		if (!GameManager.Instance.Paused)
			_imageEffectStack.Update(Time.deltaTime);

		#region Particle emitting logic

		//Manually manage the emitting state of the particle emitters
		if (GameManager.Instance.Paused || Frozen)
		{
			//If were emitting, stop
			if (_wasEmitting && _trailEmitters != null)
			{
				//Stop emitting
				foreach (ParticleEmitter emitter in _trailEmitters)
				{
					emitter.emit = false;
				}
				_wasEmitting = false;
			}
		}
		else
		{
			//If not emitting, start
			if (!_wasEmitting && _trailEmitters != null)
			{
				//Start emitting
				foreach (ParticleEmitter emitter in _trailEmitters)
				{
					emitter.emit = true;
				}
				_wasEmitting = true;
			}
		}

		#endregion

		// The camera follows after base.Update so it uses this frame's moved position.
		base.Update();

        Vector3 camPos = this.OwnTransform.position;
        camPos.y = _camY;
        // Clamping keeps the view inside the level: with orthographicSize 5 and aspect 1.6, half
        // width is 8, so on a 40 wide level x stays between 8 and 32.
        camPos.x = Mathf.Clamp(camPos.x, _xMin, _xMax);
        camPos.z = Mathf.Clamp(camPos.z, _zMin, _zMax);
		_mainCamTrans.position = camPos;
	}

	protected override void Start()
	{
		// Cache is reset before SetTextures and base.Start run.
		_skinCache.ResetCache();

		Camera mainCam = Camera.main;
		_mainCamTrans = mainCam.transform;

		// calc bounds
		float width = mainCam.orthographicSize * mainCam.aspect;
		float height = mainCam.orthographicSize;

		// Camera height is kept from the scene; only x and z follow the snake.
		_camY = _mainCamTrans.position.y;
		_xMin = width;
		// If the level is narrower than the view, _xMax falls below _xMin.
		_xMax = GameManager.Instance.GameBounds.width - width;
		_zMin = height;
		_zMax = GameManager.Instance.GameBounds.height - height;

		//Add a little invincibility time at the start
		AddInvincibilityTime(2.0f, false);

		SetOriginalTextures();

		//Set the skins
		SetTextures();

		//Get the trail
		GameObject trailInstance = Instantiate(GameManager.Instance.GetTrailPrefab()) as GameObject;
		if (trailInstance != null)
		{
			Transform trailInstanceTransform = trailInstance.transform;

			trailInstanceTransform.parent = Tail;
			trailInstanceTransform.localPosition = new Vector3(0, -0.2f, 0);
			trailInstanceTransform.localRotation = Quaternion.identity;

			//Get all the particle emitters
			_trailEmitters = trailInstanceTransform.GetComponentsInChildren<ParticleEmitter>();
			foreach (ParticleEmitter trailEmitter in _trailEmitters)
			{
				// Emitters start off; _wasEmitting true keeps Update from starting them until
				// EnableEmitter clears the flag 1.5 s later, so the trail appears after the snake
				// has moved off.
				trailEmitter.emit = false;
			}
			_wasEmitting = true;
			Invoke("EnableEmitter", 1.5f);
		}

		//Get the image effect helper
		_imageEffectHelper = mainCam.GetComponent<ImageEffectHelper>();
		_imageEffectStack = new TimeBasedStack<string>();
		_imageEffectStack.OnItemTimeout += OnImageEffectTimeout;

		base.Start();
	}

	/// <summary>
	/// Called by name through Invoke; renaming breaks the delayed trail start.
	/// </summary>
	private void EnableEmitter()
	{
		_wasEmitting = false;
	}

	protected override void OnIceCube()
	{
		MusicManager.UseLowestPitch();
	}

	protected override void SpeedModified(int currentSpeedModifier)
	{
		//parameters changed, apply immediately
		MusicManager.ModifyPitch(currentSpeedModifier);
	}
}
