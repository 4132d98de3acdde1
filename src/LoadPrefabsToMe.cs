using UnityEngine;

/// <summary>
/// Загружает указанные префабы при инициализации объекта
/// </summary>
public class LoadPrefabsToMe : MonoBehaviour 
{
	public GameObject[] Prefabs;

	/// <summary>
	/// Instantiates each prefab as a child of this object; an empty or unassigned array does
	/// nothing.
	/// </summary>
	private void Awake()
	{
		if (Prefabs == null || Prefabs.Length == 0)
		{
			return;
		}

		foreach (var item in Prefabs)
		{
			Instantiate(item, transform);
		}
	}
}
