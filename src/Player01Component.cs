/*
 * Hero whose own skill works only below its start height: it calls GodModeOn, turns the collider
 * off, jumps OwnSkillJumpHeight and lifts the camera's min-only lock until the player starts
 * falling.
 */
using UnityEngine;

public class Player01Component : AbstractPlayerComponent
{
	private Animator _animator;

	public float OwnSkillJumpHeight = 6.5f;

	public override void Start ()
	{
		base.Start ();

		_animator = GetComponent<Animator> ();
	}

	public override string CharacterName
	{
		get { return "Hiro"; }
	}

	internal override bool UseSkillOwnPersonal ()
	{
		if (transform.position.y >= _startPosition.y)
			return false;

		GodModeOn( true, false, "main");

		_camera.MinOnly = false;
		// Each handler unsubscribes itself on the first OnPlayerStartFalling, so the collider and
		// the camera's fixed minimum are each restored exactly once.
		_events.OnPlayerStartFalling += ResetCamera;
		_events.OnPlayerStartFalling += ResetCollider;

		_jumper.ColliderOff ();
		_jumper.Jump (OwnSkillJumpHeight);

		_animator.SetTrigger ("TurnAround");
		return true;
	}

	private void ResetCollider()
	{
		_jumper.ColliderOn ();

		_events.OnPlayerStartFalling -= ResetCollider;		
	}

	internal void ResetCamera()
	{
		_camera.FixMinY ();
		_camera.MinOnly = true;
		_events.OnPlayerStartFalling -= ResetCamera;
	}

	internal override void OnSuperJump(bool enabled)
	{
		_animator.SetBool("FollingThrow", enabled);
	}


}
