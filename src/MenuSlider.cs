/*
 * Pages through child items laid out in a row. ShowItem tweens this container so that the chosen
 * item lands at the container's starting x, restores that item's scale and shrinks the previous
 * item to BackScale. OnStart fires when a change begins, and OnEnd fires from OnCompleteMove when
 * the container's move finishes. Dragging moves the container with the pointer; on release it
 * steps one item in the drag direction, or tweens back when no step is possible. The nav buttons
 * are enabled only where a neighbour exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class MenuSlider : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public float SpaceBetween;
    public float AnimationSpeed = 0.5f;
    public Vector3 BackScale = Vector3.one;
	public UnityEngine.Events.UnityEvent OnStart;
    public UnityEngine.Events.UnityEvent OnEnd;

    public Button NavLeft;
    public Button NavRight;

    public Transform[] Childs
    {
        get
        {
            var result = new System.Collections.Generic.List<Transform>();

            for (var i = 0; i < transform.childCount; i++)
                result.Add(transform.GetChild(i));

            return result.ToArray();
        }
    }

    /// <summary>
    /// Wraps a transform and keeps its scale from construction, so ScaleTo scales relative to that
    /// original and ScaleReset returns to it; e.g. an origin of (2,2,1) with to (0.5,0.5,1) tweens
    /// to (1,1,1).
    /// </summary>
    public class Animed
    {
        public Animed(Transform item)
        {
            Item = item;
            _originScale = Item.localScale;
        }

        private Vector3 _originScale;

        public Transform Item;

        public Vector3 Position
        {
            get { return Item.position; }
            set { Item.position = value; }
        }

        public Vector3 Scale
        {
            get { return Item.localScale; }
            set { Item.localScale = value; }
        }

        public Rect Rect
        {
            get { return Item.GetComponent<RectTransform>().rect; }
        }

        public delegate void Callback();

        public event Callback OnCompleteMove;

        public void ScaleTo(Vector3 to, float time = 1)
        {
            var item = new Vector3(_originScale.x * to.x, _originScale.y * to.y, _originScale.z * to.z);

            iTween.ScaleTo(Item.gameObject, item, time);
        }

        public void ScaleReset(float time = 1)
        {
            iTween.ScaleTo(Item.gameObject, _originScale, time);
        }

        public void Move(Vector3 to, float time = 1)
        {
            // The move eases out exponentially, and its oncomplete message names OnCompleteMove,
            // which is sent to the moved object.
            var moveHash = iTween.Hash("position", to, "time", time, "oncomplete", "OnCompleteMove", "easetype", iTween.EaseType.easeOutExpo);

            iTween.MoveTo(Item.gameObject, moveHash);
        }
    }

    private System.Collections.Generic.List<Animed> _childs;

    private Animed _menu;

    private int _currentPosition = -1;

    public int CurrentPosition
    {
        get { return _currentPosition; }
    }

    public Transform CurrentItem
    {
        get { return Childs[_currentPosition]; }
    }

    private Vector3 _initialMenuPos;

    void Start()
    {
        _initialMenuPos = transform.position;
        _childs = new System.Collections.Generic.List<Animed>();

        _menu = new Animed(this.transform);
        _menu.OnCompleteMove += OnCompleteMove;

        for (var i = 0; i < transform.childCount; i++)
            _childs.Add(new Animed(transform.GetChild(i)));

        ArrangeItems();

        ShowItem(0);
    }

    /// <summary>
    /// Measures from the first item's position: each item is placed one scaled width to the right
    /// of its slot, and the slot advances by that width plus SpaceBetween. E.g. widths 100 and 80
    /// with spacing 10 put the items at +100 and +190. Each item also shrinks to BackScale
    /// instantly.
    /// </summary>
    private void ArrangeItems()
    {
		var firstItem = _childs.First ();
		var itemPosition = firstItem.Position;

		foreach(var item in _childs)
		{
			item.Position = itemPosition + (Vector3.right * item.Item.GetComponent<RectTransform> ().sizeDelta.x * item.Item.lossyScale.x);
			item.ScaleTo (BackScale, 0);

			itemPosition.x += item.Item.GetComponent<RectTransform> ().sizeDelta.x * item.Item.lossyScale.x + SpaceBetween;
		}
    }

	/// <summary>
	/// Clamps index into range, so ShowNext at the last item returns false. It also returns false
	/// when the index is already current. The offset example: an item at x 300 with a starting x of
	/// 100 moves the container 200 left.
	/// </summary>
	public bool ShowItem(int index)
    {
        if (index < 0)
            index = 0;
        else if (index > _childs.Count - 1)
            index = _childs.Count - 1;

        if (index == _currentPosition)
            return false;

        var offset = _childs[index].Position.x - _initialMenuPos.x;
        _menu.Move(transform.position - (Vector3.right * offset), AnimationSpeed);

        // -1 means no item has been shown yet, so there is no previous item to shrink.
        if (_currentPosition != -1)
            _childs[_currentPosition].ScaleTo(BackScale, AnimationSpeed);

        _childs[index].ScaleReset(AnimationSpeed);

        _currentPosition = index;

		UpdateNavButtons ();

        OnStart.Invoke();

		return true;
    }

	private void UpdateNavButtons()
	{
		NavLeft.interactable = _currentPosition > 0;
		NavRight.interactable = _currentPosition < _childs.Count - 1;
	}

    private void OnCompleteMove()
    {
        OnEnd.Invoke();
    }

    public void ShowNext()
    {
        ShowItem(_currentPosition + 1);
    }

    public void ShowPrev()
    {
        ShowItem(_currentPosition - 1);
    }

    /// <summary>
    /// Holds the container position from when the current drag began, so a rejected release can
    /// tween back; it is cleared after each drag.
    /// </summary>
    private Vector3? _dragTransformSaved;

    public void OnDrag(PointerEventData eventData)
    {
        if (!_dragTransformSaved.HasValue)
            _dragTransformSaved = transform.position;

        transform.position += Vector3.right * eventData.delta.x;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        var changed = false;

        // Releasing left of the press point advances to the next item; releasing at or right of it
        // goes to the previous item.
        if (eventData.position.x < eventData.pressPosition.x)
        {
            changed = ShowItem(_currentPosition + 1);
        }
        else
        {
            changed = ShowItem(_currentPosition - 1);
        }

        // ShowItem returns false at either end, so the container tweens back to where the drag
        // started over 0.5 s.
        if (!changed)
            iTween.MoveTo(gameObject, _dragTransformSaved.Value, 0.5f);

        _dragTransformSaved = null;
    }
}
