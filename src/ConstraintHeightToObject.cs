/*
 * Keeps this RectTransform's height equal to the Source's preferred height plus HeightOffest,
 * never below MinHeight, and resizes in Update whenever that preferred height differs from the
 * last one applied.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(RectTransform))]
public class ConstraintHeightToObject : MonoBehaviour
{
	public Transform Source;

	public float HeightOffest;

	public float MinHeight;

	private float _initialHeight;

	private RectTransform _self;

	/// <summary>
	/// Takes the preferred height of the first Text, Image or LayoutGroup found on Source and
	/// multiplies it by that component's local x scale; throws when Source has none of these.
	/// </summary>
	private float SourceHeight
	{
		get 
		{
			if(Source.GetComponent<Text>())
				return Source.GetComponent<Text>().preferredHeight * Source.GetComponent<Text>().transform.localScale.x;

			if(Source.GetComponent<Image>())
				return Source.GetComponent<Image>().preferredHeight * Source.GetComponent<Image>().transform.localScale.x;

			if(Source.GetComponent<LayoutGroup>())
				return Source.GetComponent<LayoutGroup>().preferredHeight * Source.GetComponent<LayoutGroup>().transform.localScale.x;

			throw new System.ArgumentException ("Illegal object type");
		}
	}

	void Awake()
	{
		_self = GetComponent<RectTransform> ();

		_initialHeight = SourceHeight;
	}

	void Start ()
	{
		UpdateHeight ();
	}

	void Update()
	{
		if (_initialHeight != SourceHeight)
			UpdateHeight ();
	}

	/// <summary>
	/// changeOffset adds to HeightOffest, so repeated calls keep shifting; e.g. source 40, offset
	/// 10 and MinHeight 60 give max(60, 50) = 60.
	/// </summary>
	public void UpdateHeight(float changeOffset = 0)
	{
		HeightOffest += changeOffset;

		if(!_self)
			return;
		
		_self.SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, Mathf.Max(MinHeight, SourceHeight + HeightOffest));

		_initialHeight = SourceHeight;
	}
}
