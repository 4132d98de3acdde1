/*
 * A persistent singleton loading overlay whose panel CanvasGroup fades in or out in coroutines.
 * Static Show and Hide route to the instance, or run the callback at once when there is none.
 * Awake sets alpha to 0 and starts a hide, so the overlay begins deactivated.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class SceneLoadingIndicator : MonoBehaviour
{
	public static SceneLoadingIndicator Instance;
	public Image Panel;
	public GameObject Content;

	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
			
			//анимация загрузки
			Panel.GetComponent<CanvasGroup>().alpha = 0;
			
			// With alpha already 0 the fade loop is skipped, and after the one-second wait the
			// panel and content are deactivated.
			this.HideExec();
		}
		else if (this != Instance)
		{
			Destroy(this.gameObject);
			return;
		}
		
		DontDestroyOnLoad(this.gameObject);
	}

	private void HideExec(Action onCompleted = null)
	{
		StartCoroutine(FadeOut(onCompleted));
	}
	
	private void ShowExec(Action onCompleted = null)
	{
		StartCoroutine(FadeIn(onCompleted));
	}
	
	private IEnumerator FadeIn(Action onCompleted)
	{
		this.Panel.gameObject.SetActive(true);
		Content.SetActive(true);
		var timeExecuted = 0f;
		var timeout      = 3f;
		var cg = Panel.GetComponent<CanvasGroup>();
		// Alpha rises 0.05 per frame, about 20 frames for a full fade; the 3 s unscaled timeout
		// ends it early, and unscaled time keeps it running while the game is paused.
		while (cg.alpha < 1 && timeExecuted < timeout)
		{
			cg.alpha += 0.05f;
			timeExecuted += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}

		if (onCompleted != null)
		{
			onCompleted();
		}
	}
	
	private IEnumerator FadeOut(Action onCompleted)
	{
		// Waits one real-time second before fading out.
		yield return new WaitForSecondsRealtime(1);
		
		var timeExecuted = 0f;
		var timeout      = 3f;
		var cg = Panel.GetComponent<CanvasGroup>();
		while (cg.alpha > 0 && timeExecuted < timeout)
		{
			cg.alpha -= 0.05f;
			timeExecuted += Time.unscaledDeltaTime;
			yield return new WaitForEndOfFrame();
		}
		Panel.gameObject.SetActive(false);
		this.Content.SetActive(false);
		if (onCompleted != null)
		{
			onCompleted();
		}
	}

	public static void Show(Action onCompleted = null)
	{
		if (Instance)
		{
			Instance.ShowExec(onCompleted);
		}
		else if (onCompleted != null)
		{
			onCompleted();
		}
	}

	public static void Hide(Action onCompleted = null)
	{
		if (Instance)
		{
			Instance.HideExec(onCompleted);
		}
		else if(onCompleted != null)
		{
			onCompleted();
		}
	}
}
