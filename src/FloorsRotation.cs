/*
 * Rotates the object around its Y axis from player input, and does nothing while timeScale is
 * zero. The horizontal axis is read in FixedUpdate and scaled by SpeedAxis and the step time.
 * Touch is read every frame, and a drag rotates by the negative X delta times SpeedTouch.
 */
using UnityEngine;

public class FloorsRotation : MonoBehaviour
{
    public float SpeedAxis = 250;
    public float SpeedTouch = 0.5f;
    
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.timeScale == 0)
            return;

        CheckTouch();
    }

    void FixedUpdate()
    {
        if (Time.timeScale == 0)
            return;

        CheckAxis();
    }

    void CheckAxis()
    {
        // Inside FixedUpdate, Time.deltaTime gives the fixed step length, so the turn rate per
        // second does not depend on frame rate.
        transform.Rotate(0, Input.GetAxis("Horizontal") * SpeedAxis * Time.deltaTime, 0);
    }

    void CheckTouch()
    {
        int countTouch = 0;
        Vector2 deltaPosition;

        // countTouch grows as the loop goes, so a touch rotates only while exactly one live touch
        // has been counted so far. Touches after the second live one are ignored.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase != TouchPhase.Canceled && touch.phase != TouchPhase.Ended)
            {
                countTouch += 1;
            }

            if (countTouch > 0)
            {
                if (countTouch > 0 && countTouch < 2)
                {
                    deltaPosition = touch.deltaPosition;
                    transform.Rotate(0, -deltaPosition.x * SpeedTouch, 0);
                }

            }
            else
            {
                continue;
            }
        }
    }
}
