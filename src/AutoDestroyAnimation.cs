/*
 * Activates the object, then destroys it once its current layer-0 animation state's length has
 * passed.
 */
using UnityEngine;

public class AutoDestroyAnimation : MonoBehaviour
{
    private void Start()
    {
        gameObject.SetActive(true);
        Destroy(gameObject, gameObject.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length);
    }
}
