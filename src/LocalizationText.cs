/*
 * Fills the sibling Text with the localized string for Name at Start and on inspector edits, and
 * offers context-menu commands to reload the tables or preview Russian.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
[ExecuteInEditMode]
public class LocalizationText : MonoBehaviour
{
    public string Name = "notset";

	void Start()
	{
		UpdateView ();
	}

	void UpdateView()
	{
		GetComponent<Text>().text = LocalizationService.GetString(Name);
	}

	/// <summary>
	/// Clears the cached tables so the next lookup reloads the JSON from Resources.
	/// </summary>
	[ContextMenu("Reset dictionary")]
	private void ResetDictionary()
	{
		LocalizationService.Reset ();
		UpdateView ();
	}

	[ContextMenu("Apply default")]
	private void ApplyDefault()
	{
		UpdateView ();
	}

	[ContextMenu("Apply RUS")]
	private void ApplyRu()
	{
		GetComponent<Text>().text = LocalizationService.GetString(Name, "ru");
	}

    private void OnValidate()
    {
		UpdateView ();
    }

}
