/*
 * Hero whose own skill lasts OwnSkillDuration seconds: it sets the InOwnSkill animator flag, calls
 * GodModeOn under its own group, plays particles and halves the jumper's max fall velocity, then
 * winds down in two timed stages that restore them.
 */
using UnityEngine;

public class Player02Component : AbstractPlayerComponent
{
	private const string GodModeSkillOwnGroup = "skill_own_player2";

	private Animator _animator;

	private bool _skillOwnUsing;

	public ParticleSystem OwnSkillParticles;

	public float OwnSkillDuration = 20;

	private float _initialMaxFallVelocity;

	public override string CharacterName
	{
		get { return "Miko"; }
	}

	public override void Start ()
	{
		base.Start ();

		_animator = GetComponent<Animator> ();

		_jumper = FindObjectOfType<PlayerJumperV3> ();

		_events = FindObjectOfType<LevelEventManager> ();

		// Saved once so the skill can halve the value and later restore it exactly.
		_initialMaxFallVelocity = ((PlayerJumperV3)_jumper).MaxFallVelocity;
	}

	internal override bool UseSkillOwnPersonal ()
	{
		// _skillOwnUsing blocks a second activation until StopSkillOwn2 clears it.
		if (_skillOwnUsing)
			return false;

		_animator.SetBool ("InOwnSkill", true);

		GodModeOn (GodModeSkillOwnGroup);

		// With a duration of 20, StopSkillOwn1 runs at 18 s and schedules StopSkillOwn2 two
		// seconds later, so the skill ends at 20 s.
		Invoke ("StopSkillOwn1", OwnSkillDuration - 2);

		OwnSkillParticles.Play (); 

		if (_jumper) {
			((PlayerJumperV3)_jumper).MaxFallVelocity = _initialMaxFallVelocity * 0.5f;
		}

		_skillOwnUsing = true;

		return true;
	}

	internal void StopSkillOwn1()
	{
		GodModeOn (2, true, GodModeSkillOwnGroup);

		Invoke ("StopSkillOwn2", 2);
	}

	internal void StopSkillOwn2()
	{
		_animator.SetBool ("InOwnSkill", false);

		OwnSkillParticles.Stop ();

		if (_jumper) 
		{
			((PlayerJumperV3)_jumper).MaxFallVelocity = _initialMaxFallVelocity;
		}

		_skillOwnUsing = false;
	}

	internal override void OnSuperJump(bool enabled)
	{
		_animator.SetBool("FollingThrow", enabled);
	}
}
