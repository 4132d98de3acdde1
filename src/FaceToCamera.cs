/*
 * Turns this object every frame to face a camera, defaulting to the main camera when none is
 * assigned.
 */
using UnityEngine;

public class FaceToCamera : MonoBehaviour
{
    public Camera CameraObject;
    
    private void Start()
    {
        if (!CameraObject)
        {
            CameraObject = Camera.main;
        }
    }

    void Update()
    {
        transform.LookAt(CameraObject.transform);
    }
}
