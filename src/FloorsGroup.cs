/*
 * Stacks its child floors downward, also in the editor, and re-runs when inspector values change.
 * UpdateView walks children in hierarchy order and skips inactive ones or those without
 * FloorsGroupItem. Each floor is placed at a running cursor lowered by its own TopMargin. The
 * cursor then drops by Distance plus that floor's BottomMargin. Nothing is placed when Distance is
 * not positive.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FloorsGroup : MonoBehaviour
{
    /// <summary>
    /// Скрипт расставляет этаждр по дистанции, независимо от размеров
    /// этажа
    /// </summary>

    public float Distance = 6f;

    public float TowerPaddingTop = 10f;
    public float TowerPaddingBottom = 15f;


    public float MaterialTillingY = 0.5f;

    void Start()
    {
        UpdateView();
    }

    void OnValidate()
    {
        UpdateView();
    }

    [ContextMenu("Apply")]
    public void UpdateView()
    {
        //min max для расчета высоты башни
        var max = 0f;
        var min = 0f;

        if (Distance > 0)
        {
            //позиция расстановки
            var trans = Vector3.zero;

            for (int i = 0, n = transform.childCount; i < n; i++)
            {
                var child = transform.GetChild(i);
                var floor = child.GetComponent<FloorsGroupItem>();

                if (!floor || !child.gameObject.active)
                {
                    continue;
                }

                // TopMargin lowers only this floor; it does not shift the cursor used by the
                // floors after it.
                floor.transform.localPosition = trans + Vector3.down * floor.TopMargin;
                max = Mathf.Max(floor.transform.localPosition.y, max);
                min = Mathf.Min(floor.transform.localPosition.y, min);

                // With Distance 6 and no margins, floors land at local y 0, -6 and -12.
                trans += Vector3.down * (Distance + floor.BottomMargin);
            }
        }
    }
}
