/*
 * Coroutine that moves the transform randomly in x and y by up to ±magnitude each frame for
 * duration seconds of scaled time, then restores the start position; it stops early once timeScale
 * is 0.
 */
using UnityEngine;
using System.Collections;

public class CameraShaker : MonoBehaviour
{
    public IEnumerator Shake(float duration, float magnitude)
    {
        Vector3 originPos = transform.position;

        float elapsed = 0f;

        while (elapsed < duration && Time.timeScale > 0)
        {
            var x = Random.Range(-1f, 1f) * magnitude;
            var y = Random.Range(-1f, 1f) * magnitude;

            transform.position = new Vector3(originPos.x + x, originPos.y + y, originPos.z);

            elapsed += Time.deltaTime;

            yield return null;
        }
        
        transform.position = originPos;
    }
}
