/*
 * Drives the player's bounce with iTween moves rather than physics. Jump tweens the player up and
 * chains Fall through iTween's oncomplete. Fall records the start height and adds a long linear
 * drop that throws if it ever completes. While falling, Update casts rays at both horizontal edges
 * of the player bounds. A floor hit either counts as a skipped floor or becomes a landing, which
 * snaps the position, spawns dust, raises OnLanding and jumps again.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Obsolete("use PLayerJumperV3 instead")]
public class PlayerJumperV2 : APlayerJumper
{
	private int _skipFloors;

	private GameObject _skipedFloor;

	public float JumpSpeed = 1f;

	public float FallSpeed = 1f;

	public float JumpHeight = 10f;

	public float HitDistance = 0.5f;

	public bool CanJump = true;

	public bool LogginEnable = true;

	public LayerMask FloorTriggerLayer;

	private int _floorLayerMask;

	/// <summary>
	/// Length of the downward tween added in Fall. Reaching its end calls TooLongFalling.
	/// </summary>
	private float _maxFallingDistance = 1000f;

	/// <summary>
	/// Height where the current fall began. RegisterBestDistance measures from it.
	/// </summary>
	private float _highPoint;

	public ParticleSystem dustPrefab;

	public Vector3 DustPositionOffset;

	public UnityEvent OnLanding;

	public UnityEvent OnFalling;

	private PlayersManager _players;

	public override bool IsFalling { get; internal set; }

	public float BestFallingDistance { get; private set; }

	private void Awake()
	{
		_floorLayerMask = LayerMask.GetMask("Floor");
		BestFallingDistance = 0f;
		_events = Object.FindObjectOfType<LevelEventManager>();
		_players = Object.FindObjectOfType<PlayersManager>();
	}

	private void Log(object msg)
	{
		if (LogginEnable)
		{
			Debug.Log(msg);
		}
	}

	public override void Jump(float distance = 0f)
	{
		float delay = 0f;
		// A zero or negative distance means a normal jump of JumpHeight. A given distance starts
		// after a 0.01 s delay.
		if (distance <= 0f)
		{
			distance = JumpHeight;
		}
		else
		{
			delay = 0.01f;
		}
		Log("jump by: " + distance);
		IsFalling = false;
		// Stops running tweens first so the rise is not combined with a fall still in progress.
		iTween.Stop(base.gameObject);
		// When the rise ends, iTween calls Fall by name, which starts the next fall.
		iTween.MoveBy(base.gameObject, iTween.Hash("y", distance, "speed", JumpSpeed, "easetype", iTween.EaseType.easeOutQuad, "oncomplete", "Fall", "delay", delay));
	}

	public void Fall()
	{
		Log("falling");
		_highPoint = base.transform.position.y;
		IsFalling = true;
		OnFalling.Invoke();
		iTween.MoveBy(base.gameObject, iTween.Hash("y", JumpHeight, "speed", FallSpeed, "easetype", iTween.EaseType.easeOutQuad));
		iTween.MoveAdd(base.gameObject, iTween.Hash("y", -1f * _maxFallingDistance, "speed", FallSpeed * 2f, "easetype", iTween.EaseType.linear, "oncomplete", "TooLongFalling"));
	}

	/// <summary>
	/// Marks the player as falling and sets how many floors Update lets it pass through.
	/// </summary>
	public void FallThrow(float speed, int skipFloors = 1)
	{
		IsFalling = true;
		_skipFloors = skipFloors;
	}

	private void TooLongFalling()
	{
		throw new UnityException("to loong falling");
	}

	private ColliderInfoModel CheckFloor(Vector3 point)
	{
		if (!IsFalling)
		{
			return null;
		}
		float rayGap = 0.5f;
		Debug.DrawLine(point, point - Vector3.up * HitDistance, Color.green);
		RaycastHit hitInfo = default(RaycastHit);
		// The ray starts rayGap above the point and counts hits within HitDistance + rayGap. With
		// the defaults, that is up to 1.0 along the ray, which is 0.5 below the point.
		if (Physics.Raycast(point + Vector3.up * rayGap, Vector3.down, out hitInfo, 10f, _floorLayerMask))
		{
			float distance = hitInfo.distance;
			if (distance <= HitDistance + rayGap && IsFalling)
			{
				return new ColliderInfoModel(hitInfo.collider.gameObject, hitInfo.point);
			}
		}
		return null;
	}

	public override void SkipFloors(int count)
	{
		FallThrow(0f, count);
	}

	private void Update()
	{
		float rayGap = 0.5f;
		Bounds playerBounds = _players.PlayerBounds;
		// The sample points sit at the left and right edges of the player bounds, raised by
		// rayGap. CheckFloor raises them again, so each ray starts 1.0 above the transform.
		ColliderInfoModel colliderLeft = CheckFloor(new Vector3(playerBounds.min.x, base.transform.position.y + rayGap, base.transform.position.z));
		ColliderInfoModel colliderRight = CheckFloor(new Vector3(playerBounds.max.x, base.transform.position.y + rayGap, base.transform.position.z));
		ColliderInfoModel collider = colliderLeft;
		if (collider == null)
		{
			collider = colliderRight;
		}
		else if (colliderRight != null)
		{
			// When both edges hit, the left result is reused with the midpoint. For example, hits
			// at y 2 and 4 give y 3.
			collider.Position = (colliderLeft.Position + colliderRight.Position) / 2f;
		}
		if (collider == null)
		{
			return;
		}
		// Each newly met floor is remembered and counted once while skips remain. The same floor
		// in later frames is not counted again.
		if (_skipFloors > 0 && collider.Collider != _skipedFloor)
		{
			_skipedFloor = collider.Collider;
			_skipFloors--;
			_events.ThrowFloorHandler(_players.IsOnSuperJump);
		}
		// Landing happens only on a floor other than the one being skipped, and landing clears the
		// remembered floor.
		if (!(collider.Collider == _skipedFloor))
		{
			_skipedFloor = null;
			RegisterBestDistance();
			MakeDust(collider);
			// Puts the player HitDistance - rayGap above the hit point. With the defaults that is
			// 0.5 - 0.5 = 0, so the player sits exactly on the hit y.
			base.transform.position = new Vector3(base.transform.position.x, collider.Position.y + HitDistance - rayGap, base.transform.position.z);
			OnLanding.Invoke();
			// With CanJump off, a landing during a fall halts the tweens instead of bouncing.
			if (CanJump)
			{
				Jump(0f);
			}
			else if (IsFalling)
			{
				iTween.Stop(base.gameObject);
			}
		}
	}

	public void RegisterBestDistance()
	{
		// Uses the absolute height difference, so a fall from 12 to 4 records 8 when that beats
		// the best so far.
		float current = Mathf.Abs(_highPoint - base.transform.position.y);
		if (current > BestFallingDistance)
		{
			BestFallingDistance = current;
		}
	}

	public void Stop()
	{
		iTween.Stop(base.gameObject);
	}

	private void OnDestroy()
	{
		iTween.Stop(base.gameObject);
	}

	private void MakeDust(ColliderInfoModel colliderInfo)
	{
		// Dust is parented to the floor that was hit, keeping its world position. It is then
		// placed at the hit point plus DustPositionOffset.
		ParticleSystem dust = Object.Instantiate(dustPrefab, colliderInfo.Collider.transform, true);
		dust.transform.position = colliderInfo.Position + DustPositionOffset;
		dust.transform.localScale = Vector3.one;
		dust.gameObject.SetActive(value: true);
		dust.Play();
	}
}
