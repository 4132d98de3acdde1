/*
 * Helpers for Transform and GameObject: setting an Image's alpha, following a path of child names,
 * and collecting direct children or their components.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UnityExtensions
{
    /// <summary>
    /// Принудительная смена прозрачности для UI Image
    /// </summary>
    public static Color SetOpacity(this Transform origin, float opacity)
    {
        // Returns the color written, or Color.clear when the transform has no Image, in which case
        // nothing changes.
        var image = origin.GetComponent<Image>();
        if (image == null)
            return Color.clear;

        var color = image.color;
        color.a = opacity;
        image.color = color;
        return color;
    }

    public static Transform Finds(this Transform origin, params string[] names)
    {
        // Each name is looked up under the previous match, so ("A","B") finds B under A. A missing
        // step returns null, and so does an empty name list.
        var current = origin;

        for (int i = 0; i < names.Length; i++)
        {
            var item = current.Find(names[i]);
            if (!item)
            {
                break;
            }

            if (i == names.Length - 1)
            {
                return item;
            }

            current = item;
        }

        return null;
    }

    public static T Finds<T>(this Transform origin, params string[] names)
    {
        var item = Finds(origin, names);

        // When the path is not found, item is null and this call throws.
        var compo = item.GetComponent<T>();

        return compo;
    }

    public static T Finds<T>(this GameObject origin, params string[] names)
    {
        // Same lookup starting from the GameObject's transform, with the same result when the path
        // is missing.
        var item = Finds(origin.transform, names);

        var compo = item.GetComponent<T>();

        return compo;
    }

    public static List<T> GetChilds<T>(this GameObject origin)
    {
        return origin.transform.GetChilds<T>();
    }

    public static List<T> GetChilds<T>(this Transform origin)
    {
        // Only direct children are checked, in hierarchy order; children without T are skipped.
        var items = new List<T>();

        foreach (Transform item in origin)
        {
            var compo = item.gameObject.GetComponent<T>();
            if (compo != null)
            {
                items.Add(compo);
            }
        }

        return items;
    }

    public static List<Transform> GetChilds(this Transform origin)
    {
        // Lists direct children in hierarchy order; an object with no children yields an empty
        // list.
        var items = new List<Transform>();

        foreach (Transform item in origin)
        {
            items.Add(item);
        }

        return items;
    }

    public static List<GameObject> GetChilds(this GameObject origin)
    {
        // Same as the Transform version, returning each child's GameObject.
        var items = new List<GameObject>();

        foreach (Transform item in origin.transform)
        {
            items.Add(item.gameObject);
        }

        return items;
    }
}
