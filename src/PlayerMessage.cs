/*
 * Shows a text message that pops in with an elastic scale, stays up, then rises off the top of the
 * screen while growing, and finally hides the text. Start captures the starting position and
 * scale. Show restores them, so a new message restarts cleanly over one still animating.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMessage : MonoBehaviour
{
	public Text TextView;

	private Vector3 _initialPosition;
	private Vector3 _initialScale;

	private void Start()
	{
		this.TextView = this.transform.Finds<Text>("Text");
		this.TextView.gameObject.SetActive(false);

		this._initialPosition = this.transform.localPosition;
		this._initialScale = this.transform.localScale;
	}

	public void Show(string message, float speed = 0.5f, float showTime = 0)
	{
		Debug.Log(string.Format("show message: {0}", message));
		
		// Stopping running tweens and resetting the transform keeps overlapping calls from
		// starting at a half-animated state.
		iTween.Stop(this.gameObject);

		this.transform.localPosition = this._initialPosition;
		this.transform.localScale = this._initialScale;
		
		this.TextView.text = message;
		this.TextView.gameObject.SetActive(true);
		
		var fromScale = 0.3f;
		var toScale = 1.2f;
		
		iTween.ScaleFrom(this.gameObject, iTween.Hash("scale", Vector3.one*fromScale, "easetype", iTween.EaseType.easeOutElastic, "time", speed));
		// The target y is the screen height plus half the text height scaled by 1.2, just past the
		// top edge; the delay is speed plus showTime, e.g. 0.5 + 1 = 1.5 s.
		iTween.MoveTo(this.gameObject, iTween.Hash("y", Screen.height + this.TextView.GetComponent<RectTransform>().rect.size.y*toScale/2, "easetype", iTween.EaseType.easeInBack, "time", speed, "delay", speed+showTime));
		// iTween calls Hide by name when this last tween ends.
		iTween.ScaleTo (this.gameObject, iTween.Hash("scale", Vector3.one*toScale,  "easetype", iTween.EaseType.linear, "time", speed,  "delay", speed+showTime, "oncomplete",  "Hide"));
	}

	public void Hide()
	{
		this.TextView.gameObject.SetActive(false);
	}
}
