/*
 * Player character logic for skills, god mode and the automatic super jump. Start caches scene
 * services and subscribes to landing; each landing clears the enchant count, plays a footstep and
 * drops god-mode groups marked to end on landing. God mode is a set of named groups, and the
 * player is invulnerable while any group exists, so TakeDamage acts only when none is left.
 * Leaving floors while falling builds toward a free super jump, which ends at the first fall after
 * the next landing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AbstractPlayerComponent : MonoBehaviour
{
    public AudioClip[] FootSteps;

    public GameObject BlinkObject;
    internal APlayerJumper _jumper;
    internal CameraFolow2 _camera;
    internal LevelSceneController _level;
    internal PlayerMessage _message;
    /// <summary>
    /// Floors left while falling since the last landing; reaching exactly 3 triggers the super
    /// jump.
    /// </summary>
    private int _enchantCounter;
    internal Vector3 _startPosition;
    internal LevelEventManager _events;
    public ParticleSystem EnchantParticles;

    [HideInInspector]
    public bool IsOnSuperJump;

    public AudioClip[] DeathSounds;
    /// <summary>
    /// Active god-mode groups keyed by name; each group ends on its own, manually, by timer or on
    /// landing.
    /// </summary>
    private Dictionary<string, GodModeOptions> _godModes = new Dictionary<string, GodModeOptions>();
    public bool IsSuperJumper = true;
    public abstract string CharacterName { get; }

    public bool IsGodModeOn
    {
        // True while at least one group is present, whichever it is.
        get { return _godModes.Any(); }
    }

    public enum GodModeStates
    {
        On,
        Off
    }

    public virtual void Start()
    {
        _events = FindObjectOfType<LevelEventManager>();
        _jumper = GetComponentInParent<APlayerJumper>();
        _camera = FindObjectOfType<CameraFolow2>();
        _level = FindObjectOfType<LevelSceneController>();
        _message = FindObjectOfType<PlayerMessage>();
        _events.OnPlayerLanding += OnPlayerLanding;
        _startPosition = transform.position;
    }

    public void OnPlayerLanding(ColliderInfoModel colliderInfo)
    {
        EnchantReset();
        FootstepSounds();
        GodModeResetOnLanding();
    }

    public virtual void OnFloorLeft(GameObject floor)
    {
        if (_jumper.IsFalling)
            EnchantCheck();
    }

    private void FootstepSounds()
    {
        var soundsController = SoundsController.Instance;
        if (soundsController == null)
            return;

        soundsController.PlaySfx(FootSteps);
    }

    /// <summary>
    /// Reloads the stored counts first, then spends a charge only if the subclass's
    /// UseSkillOwnPersonal succeeds; with zero charges or a refusing subclass nothing is spent and
    /// false is returned.
    /// </summary>
    public bool UseSkillOwn()
    {
        PlayerService.Instance.ReloadValues();
        if (PlayerService.Instance.SkillOwn <= 0)
            return false;

        if (!UseSkillOwnPersonal())
            return false;

        PlayerService.Instance.SkillOwn--;
        _events.SkillOwnHandler();

        return true;
    }

    /// <summary>
    /// Refuses by default, so UseSkillOwn spends nothing unless a subclass overrides this.
    /// </summary>
    internal virtual bool UseSkillOwnPersonal()
    {
        return false;
    }

    /// <summary>
    /// isFreeCost skips both the charge check and the decrement; EnchantCheck uses it so the
    /// automatic super jump is free.
    /// </summary>
    public bool UseSkillMain(bool isFreeCost = false)
    {
        if (PlayerService.Instance.SkillMain <= 0 && !isFreeCost)
            return false;

        // Invulnerable under the "superjump" group without blinking and without ending on landing;
        // EnchantResetCompleted removes it.
        GodModeOn(false, false, "superjump");
        _jumper.SkipFloors(1);
        
        if (!isFreeCost)
            PlayerService.Instance.SkillMain--;

        _events.SkillMainHandler();
        return true;
    }

    /// <summary>
    /// Any active god-mode group blocks damage completely; otherwise a death sound plays and the
    /// level's continue screen opens.
    /// </summary>
    public void TakeDamage()
    {
        if (IsGodModeOn)
            return;

        SoundsController.Instance.PlayObjectSound(1.0f, DeathSounds);

        var level = FindObjectOfType<LevelSceneController>();
        if (level)
            level.ContinueScreen.Open();
    }

    /// <summary>
    /// Unlike the other overloads, this one neither blinks nor calls OnGodMode.
    /// </summary>
    public void GodModeOn(string group = "main")
    {
        GodModeReset(group);
        _godModes[group] = new GodModeOptions(false);
    }

    public void GodModeOn(bool resetOnLanding, bool indicate = true, string group = "main")
    {
        GodModeReset(group);
        _godModes[group] = new GodModeOptions(resetOnLanding);

        if (indicate)
            StartCoroutine("BlinkGodMode");

        OnGodMode(GodModeStates.On);
    }

    /// <summary>
    /// The timer coroutine is not cancelled by a later call; it removes only the entry it started
    /// with, so a group re-enabled for the same name keeps its own duration.
    /// </summary>
    public void GodModeOn(float timeOut, bool indicate = true, string group = "main")
    {
        GodModeReset(group);
        _godModes[group] = new GodModeOptions(false);
        StartCoroutine(GodModeOffByTime(group, timeOut));

        if (indicate)
            StartCoroutine("BlinkGodMode");

        OnGodMode(GodModeStates.On);
    }

    /// <summary>
    /// Example: GodModeOn(3f) at 0 s and GodModeOn(3f) again at 1 s; at 3 s the first coroutine
    /// finds a different entry and exits, and the second clears the group at 4 s. If the group was
    /// already removed, Off is still raised.
    /// </summary>
    IEnumerator GodModeOffByTime(string group, float timeOut)
    {
        var options = _godModes[group];
        yield return new WaitForSeconds(timeOut);
        if (_godModes.TryGetValue(group, out var current) && current != options)
            yield break;

        GodModeReset(group);
        OnGodMode(GodModeStates.Off);
    }

    public void GodModeOff(string group = "main")
    {
        GodModeReset(group);
        OnGodMode(GodModeStates.Off);
    }

    private void GodModeReset(string group)
    {
        if (!_godModes.ContainsKey(group))
            return;

        _godModes.Remove(group);
    }

    /// <summary>
    /// ToArray copies the matching entries first, so the dictionary is not changed while it is
    /// being enumerated.
    /// </summary>
    private void GodModeResetOnLanding()
    {
        foreach (var item in _godModes.Where(x => x.Value.ResetOnLanding).ToArray())
            _godModes.Remove(item.Key);
    }

    public virtual void OnGodMode(GodModeStates state)
    {
        Debug.Log("god mode changed: " + state);
    }

    /// <summary>
    /// Toggles BlinkObject every 0.05 s, starting from its current state, while any group is
    /// active, then leaves it visible. WaitForSeconds uses scaled time, so blinking stalls while
    /// timeScale is 0.
    /// </summary>
    internal IEnumerator BlinkGodMode()
    {
        var flip = BlinkObject.activeSelf;
        while (IsGodModeOn)
        {
            flip = !flip;
            BlinkObject.SetActive(flip);
            yield return new WaitForSeconds(0.05f);
        }

        BlinkObject.SetActive(true);
    }

    /// <summary>
    /// Example: leaving floors 1 and 2 while falling only counts; the third adds mission progress,
    /// plays particles, uses the main skill for free (skipping a floor and adding the "superjump"
    /// group) and raises the start event; a fourth does nothing until a landing resets the count.
    /// </summary>
    private void EnchantCheck()
    {
        if (!IsSuperJumper)
            return;

        _enchantCounter++;
        if (_enchantCounter != 3)
            return;
        
        _level.AddMissionProgress(MissionModel.LevelTaskEnum.SuperJump,1);
        EnchantParticles.Play();
        UseSkillMain(true);
        IsOnSuperJump = true;
        _events.SuperJumpHandler(LevelEventManager.StartStopStateEnum.OnStart);
        OnSuperJump(true);

        _message.Show(LocalizationService.GetString("super_jump_message", "auto"), 0.5f, 0f);
    }

    /// <summary>
    /// Landing clears the count; an active super jump, or the main skill's god mode, ends only when
    /// the player next starts falling.
    /// </summary>
    private void EnchantReset()
    {
        _enchantCounter = 0;
        
        if (IsOnSuperJump || _godModes.ContainsKey("superjump"))
            _events.OnPlayerStartFalling += EnchantResetCompleted;
    }

    private void EnchantResetCompleted()
    {
        // Unsubscribes first, so the handler runs for one fall only.
        _events.OnPlayerStartFalling -= EnchantResetCompleted;
        _enchantCounter = 0;
        EnchantParticles.Stop();

        // The stop event is raised only for an active super jump; a "superjump" group left by a
        // manual UseSkillMain is still cleared below.
        if (IsOnSuperJump)
            _events.SuperJumpHandler(LevelEventManager.StartStopStateEnum.OnStop);

        OnSuperJump(false);
        IsOnSuperJump = false;
        GodModeOff("superjump");
    }

    internal virtual void OnSuperJump(bool enabled)
    {
    }
}
