/*
 * Destroys the parent object once this particle system reports that it has stopped.
 */
using UnityEngine;

public class ParticleParentDestroy : MonoBehaviour
{
    void OnParticleSystemStopped()
    {
        Destroy(transform.parent.gameObject);
    }
}
