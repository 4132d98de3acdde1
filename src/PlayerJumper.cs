/*
 * Bounces the player with physics. Each fixed step pushes the body down by GravityValue. When a
 * downward ray from either horizontal edge of the renderer bounds finds the Floor layer within
 * half a unit while falling, vertical speed is zeroed and an upward impulse applied. IsFalling is
 * then recomputed from vertical velocity.
 */
using UnityEngine;

[System.Obsolete("use PlayerJumberV2")]
public class PlayerJumper : MonoBehaviour
{
    public bool IsFalling { get; private set; }

    public float GravityValue = 20f;
    public float JumpHeight = 10f;

    private float _distanceToFloor = 0.5f;

    private Rigidbody rb;
    private Renderer rend;
    private int _floorLayerMask;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        rend = GetComponentInChildren<Renderer>();
        _floorLayerMask = LayerMask.GetMask("Floor");

        IsFalling = true;
    }

    void FixedUpdate()
    {
        rb.AddForce(Vector3.down * GravityValue);

        if (CheckFloor(new Vector3(rend.bounds.min.x, transform.position.y, transform.position.z))
            ||
            CheckFloor(new Vector3(rend.bounds.max.x, transform.position.y, transform.position.z)))
        {
            rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
            // The impulse is JumpHeight times 10 times the fixed step. For example, 10 × 10 × 0.02
            // s gives 2.
            rb.AddForce(Vector3.up * JumpHeight * 10f * Time.fixedDeltaTime, ForceMode.Impulse);

            IsFalling = false;
        }

        // This overrides the value set just above. After the impulse, velocity points up, so
        // IsFalling stays false until the body starts descending.
        IsFalling = rb.velocity.y <= 0;
    }

    bool CheckFloor(Vector3 point)
    {
        RaycastHit hit = new RaycastHit();

        // Rays reach 50 units, but only hits within _distanceToFloor count, and only while
        // falling, so rising never triggers a bounce.
        if (Physics.Raycast(point, Vector3.down, out hit, 50, _floorLayerMask))
        {
            var distance = hit.distance;
            Debug.DrawRay(hit.point, hit.normal, Color.red, 1f);

            if (distance <= _distanceToFloor && IsFalling)
            {
                return true;
            }
        }

        return false;
    }
}
