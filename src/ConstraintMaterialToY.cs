/*
 * Keeps this object on the camera through a PositionConstraint and scrolls its texture with camera
 * height. For example, camera y 10 divided by the default 5 gives offset 2.
 */
using UnityEngine;
using UnityEngine.Animations;

[RequireComponent(typeof(PositionConstraint))]
public class ConstraintMaterialToY : MonoBehaviour
{
    public float MaterialOffsetMultiply = 5f;

    private Vector2 _matScale;
    private Renderer _rend;

	void Start ()
	{
	    _rend = GetComponent<Renderer>();
	    _matScale = _rend.material.mainTextureScale;

	    GetComponent<PositionConstraint>()
	        .AddSource(new ConstraintSource() { sourceTransform = Camera.main.transform, weight = 1f });
	}
	
	void Update ()
	{
	    _rend.material.mainTextureOffset =
	        new Vector2(0, (Camera.main.transform.position.y / MaterialOffsetMultiply));
	}
}
