/*
 * Drives the player's bounce with a Rigidbody. FixedUpdate applies custom gravity and caps falling
 * speed, and each collision reports a landing and jumps again. SkipFloors makes the player's
 * sphere collider a trigger so it passes through floors. Each floor-layer trigger it exits lowers
 * the count and raises the floor-thrown event, and the collider turns solid again when the count
 * reaches zero.
 */
using System.Linq;
using UnityEngine;

public class PlayerJumperV3 : APlayerJumper
{
	public AudioClip SuperJumpSound;

	public float JumpVelocity = 10f;

	public float MaxFallVelocity = 10f;

	public float GravityValue = -9.81f;

	public float SuperJumpSoundVolume = 1f;

	private object _skipFloorLock = new object();

	private Rigidbody _rigidbody;

	private SphereCollider _collider;

	private PlayersManager _player;

	private int _skipFloors;

	private Collider _skipFloorsLast;

	private LayerMask _floorLayer;

	public override bool IsFalling
	{
		get
		{
			// Falling is derived from vertical velocity, and the setter ignores writes.
			return _rigidbody.velocity.y < 0f;
		}
		internal set
		{
		}
	}

	public override void SkipFloors(int count)
	{
		_skipFloors += count;
		if (_skipFloors > 0)
		{
			_collider.isTrigger = true;
		}
	}

	public override void Jump(float distance = 0f)
	{
		// Zero means the default JumpVelocity. The value becomes upward speed, and horizontal
		// velocity is reset to zero.
		if (distance == 0f)
		{
			distance = JumpVelocity;
		}
		_rigidbody.velocity = new Vector3(0f, distance);
		OnJumpHandler();
	}

	private void Awake()
	{
		_rigidbody = GetComponent<Rigidbody>();
		_player = GetComponent<PlayersManager>();
	}

	internal override void Start()
	{
		base.Start();
		_floorLayer = LayerMask.GetMask("Floor");
		if ((bool)_player)
		{
			// With a PlayersManager, the collider comes from its current player object rather than
			// this one.
			_collider = _player.CurrentPlayer.GetComponent<SphereCollider>();
		}
		else
		{
			_collider = GetComponent<SphereCollider>();
		}
		_rigidbody.isKinematic = false;
		// Built-in gravity is off because FixedUpdate applies GravityValue as a force each physics
		// step.
		_rigidbody.useGravity = false;
		if ((bool)SuperJumpSound)
		{
			_events.OnSuperJump += OnSuperJump;
		}
	}

	private void FixedUpdate()
	{
		_rigidbody.AddForce(0f, GravityValue, 0f, ForceMode.Force);
		if (IsFalling)
		{
			// Only downward motion is clamped, so the upward jump speed may exceed
			// MaxFallVelocity.
			_rigidbody.velocity = Vector3.ClampMagnitude(_rigidbody.velocity, MaxFallVelocity);
		}
	}

	internal override void Update()
	{
		DebugText.Set("Moving to ", (!IsFalling) ? "up" : "down");
		base.Update();
	}

	private void OnCollisionEnter(Collision other)
	{
		OnLandingHandler(new ColliderInfoModel(other.gameObject, other.contacts.First().point));
		Jump();
	}

	private void OnTriggerExit(Collider other)
	{
		lock (_skipFloorLock)
		{
			if (_skipFloors <= 0)
			{
				return;
			}
			// Exiting the same collider twice in a row counts once.
			if ((bool)_skipFloorsLast && other.gameObject == _skipFloorsLast.gameObject)
			{
				return;
			}
			_skipFloorsLast = other;
			// Only objects whose layer bit is in the Floor mask lower the count.
			if ((int)_floorLayer == ((int)_floorLayer | (1 << other.gameObject.layer)))
			{
				_skipFloors--;
				_events.ThrowFloorHandler((bool)_player && _player.IsOnSuperJump);
			}
			// The count is clamped at zero, and the collider becomes solid again.
			if (_skipFloors <= 0)
			{
				_skipFloors = 0;
				_collider.isTrigger = false;
			}
		}
	}

	public override void ColliderOff()
	{
		_collider.isTrigger = true;
	}

	public override void ColliderOn()
	{
		_collider.isTrigger = false;
	}

	private void OnSuperJump(LevelEventManager.StartStopStateEnum state)
	{
		if (state == LevelEventManager.StartStopStateEnum.OnStart && (bool)SuperJumpSound)
		{
			SoundsController.Instance.PlaySfx2(SuperJumpSoundVolume, SuperJumpSound);
		}
	}
}
