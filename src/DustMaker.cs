/*
 * Spawns a dust effect at each player landing. Awake subscribes to the level event manager's
 * landing event. Each landing clones the dust prefab under the touched collider, places it at the
 * contact point plus an offset, and plays its particle system.
 */
using UnityEngine;

public class DustMaker : MonoBehaviour
{
    public GameObject dustPrefab;
    public Vector3 DustPositionOffset;

    private LevelEventManager _events;

    private void Awake()
    {
        _events = FindObjectOfType<LevelEventManager>();
        _events.OnPlayerLanding += MakeDust;
    }

    void MakeDust(ColliderInfoModel colliderInfo)
    {
        // делаем анимационную пыль
        var dust = GameObject.Instantiate(dustPrefab, colliderInfo.Collider.transform, true) as GameObject;
        dust.transform.position = colliderInfo.Position + DustPositionOffset;
        // Scale is reset after parenting, so the dust's world size follows the collider's scale.
        dust.transform.localScale = Vector3.one;
        dust.gameObject.SetActive(true);

        var comp = dust.GetComponent<ParticleSystem>();
        if (comp == null)
        {
            // If the clone's root has no ParticleSystem, the first one found in its children is
            // used.
            comp = dust.GetComponentInChildren<ParticleSystem>();
        }
        comp.Play();
    }
}
