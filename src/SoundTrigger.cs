/*
 * When an object tagged Player enters this trigger, raises OnTrigger, passes Sounds to any
 * SoundsController, plays the effect, notifies a sibling collectable and, if DestroyOnTrigger is
 * set, destroys itself.
 */
using UnityEngine;

public class SoundTrigger : MonoBehaviour
{
    public AudioClip[] Sounds;
    public ParticleSystem ParticleEffect;
    public UnityEngine.Events.UnityEvent OnTrigger;

	public float Volume = 1;

	public bool DestroyOnTrigger = true;

    void PlayCollectSound()
    {
        if (Sounds == null || Sounds.Length == 0)
            return;

        SoundsController soundsController = FindObjectOfType<SoundsController>();

        if (soundsController == null)
            return;

        soundsController.PlayObjectSound(Volume, Sounds);
    }

	void OnTriggerEnter(Collider other)
	{
		if (!other.gameObject.tag.Equals ("Player"))
			return;

		OnTrigger.Invoke ();

		PlayCollectSound ();

		if (ParticleEffect)
			ParticleEffect.Play ();

		var collect = GetComponent<AbstractCollectableComponent>();

		if (collect)
			collect.OnCollectHandle ();

		// Unity defers the destruction to the end of the frame, so the steps above complete first.
		if (DestroyOnTrigger)
			Destroy (gameObject);
			
	}
}
