/*
 * Lays out the direct children in a horizontal row that starts at this object's position, and
 * scales every item except the one at _index by ScaleInactive.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MapsList : MonoBehaviour
{
	private Transform[] _items;

	private int _index;

	private float SpaceBetween = 5;

	private float ScaleInactive = 1;

	void Start ()
	{
		var l = new List<Transform> ();

		for(var i = 0; i < transform.childCount; i++)
			l.Add (transform.GetChild(i));

		_items = l.ToArray ();

		ArrangeList ();

		UpdateScales ();
	}

	/// <summary>
	/// The first item sits on the root position, and each later item's centre sits half its own
	/// width past the previous item's right edge plus SpaceBetween; e.g. widths 100 and 80 with
	/// spacing 5 put the second item 95 units right.
	/// </summary>
	private void ArrangeList()
	{
		Debug.Log ("root pos: " + transform.position);

		var itemPos = transform.position;
		foreach(var item in _items)
		{
			var w = item.GetComponent<RectTransform> ().sizeDelta.x * item.lossyScale.x;

			if(itemPos != transform.position)
				itemPos += Vector3.right * (w / 2);
			
			item.position = itemPos;

			itemPos += Vector3.right * (w / 2);

			itemPos += Vector3.right * SpaceBetween;
		}
	}

	private void UpdateScales()
	{
		for(var i = 0; i < _items.Length; i++ )
		{
			if(i == _index)
				_items[i].localScale = Vector3.one;
			else
				_items[i].localScale = Vector3.one * ScaleInactive;
		}
	}

	void Update ()
	{

	}
}
