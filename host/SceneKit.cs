// Host: helpers the scene builders use to make objects, UI controls, popups and placeholder assets.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Every builder returns what it made, and the extension methods return the object they were
    /// given, so calls chain, as in Ui(parent, name).Size(500, 40).Inactive().
    /// </summary>
    internal static class Kit
    {
        /// <summary>
        /// Scenes.RegisterAll gives this layer the name "Floor".
        /// </summary>
        public const int FloorLayer = 8;

        public static AudioClip Clip(string name)
        {
            // A one-channel clip of 22050 samples at 44100 Hz, so it is half a second long; no
            // sample data is set.
            return AudioClip.Create(name, 22050, 1, 44100, false);
        }

        public static AudioClip[] Clips(params string[] names)
        {
            return names.Select(Clip).ToArray();
        }

        public static Sprite Sprite(string name)
        {
            // The sprite covers the whole 64 by 64 texture, with its pivot at the centre; the
            // texture carries the given name.
            var texture = new Texture2D(64, 64) { name = name };
            return UnityEngine.Sprite.Create(texture, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
        }

        public static GameObject Obj(Transform parent, string name, params Type[] components)
        {
            var go = new GameObject(name, components);
            if (parent != null)
            {
                // worldPositionStays is false, so the child keeps its local defaults and sits at
                // the parent's origin rather than being moved to hold a world position.
                go.transform.SetParent(parent, false);
            }

            return go;
        }

        public static T Obj<T>(Transform parent, string name, params Type[] more) where T : Component
        {
            // T goes first in the component list, so it is added before the extra types, and
            // GetComponent<T> then returns that new component.
            return Obj(parent, name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
        }

        public static GameObject Ui(Transform parent, string name, params Type[] components)
        {
            // RectTransform is put at the front so the object gets it in place of a plain
            // Transform before any UI component is added; for Ui<Button>(p, n, typeof(Image)) the
            // list is RectTransform, Button, Image.
            return Obj(parent, name, components.Prepend(typeof(RectTransform)).ToArray());
        }

        public static T Ui<T>(Transform parent, string name, params Type[] more) where T : Component
        {
            return Ui(parent, name, more.Prepend(typeof(T)).ToArray()).GetComponent<T>();
        }

        public static GameObject Inactive(this GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static T At<T>(this T component, float x, float y, float z = 0f) where T : Component
        {
            component.transform.localPosition = new Vector3(x, y, z);
            return component;
        }

        public static GameObject At(this GameObject go, float x, float y, float z = 0f)
        {
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// Only for objects made with Ui: on a plain Transform the cast to RectTransform throws
        /// InvalidCastException.
        /// </summary>
        public static GameObject Size(this GameObject go, float width, float height)
        {
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
            return go;
        }

        // A UI text; a term makes it a LocalizationText, font makes its font follow the language.
        public static Text Label(Transform parent, string name, string text, string term = null, bool font = false)
        {
            var label = Ui<Text>(parent, name);
            label.text = text;
            // term and font act separately: a term adds a LocalizationText with Name set to it,
            // font adds a LocalizationFontItem, and either can be given without the other.
            if (term != null)
            {
                label.gameObject.AddComponent<LocalizationText>().Name = term;
            }

            if (font)
            {
                label.gameObject.AddComponent<LocalizationFontItem>();
            }

            return label;
        }

        // A button with an Image; its caption, when given, is child 0 named "Text".
        public static Button Button(
            Transform parent, string name, UnityAction onClick = null, string caption = null, string term = null)
        {
            var button = Ui<Button>(parent, name, typeof(Image));
            if (caption != null)
            {
                // The caption's font follows the language only when a term is given, because term
                // != null is passed as the font flag.
                Label(button.transform, "Text", caption, term, term != null);
            }

            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }

            return button;
        }

        public static Toggle Toggle(Transform parent, string name, string caption, string term, UnityAction<bool> onChanged)
        {
            var toggle = Ui<Toggle>(parent, name, typeof(Image));
            // A toggle's "Label" always gets a LocalizationFontItem, whether or not a term is
            // given.
            Label(toggle.transform, "Label", caption, term, true);
            toggle.onValueChanged.AddListener(onChanged);
            return toggle;
        }

        public static Image Image(Transform parent, string name, string sprite = null)
        {
            var image = Ui<Image>(parent, name);
            if (sprite != null)
            {
                // The placeholder sprite and its texture are named after the sprite argument; a
                // null argument leaves the Image with no sprite.
                image.sprite = Sprite(sprite);
            }

            return image;
        }

        // A popup stays active so FindObjectOfType sees it; its visible part is the inactive "screen".
        public static T Popup<T>(Transform parent, string name, out Transform screen, string title = null, string term = null)
            where T : AbstractPopupComponent
        {
            var popup = Ui<T>(parent, name);
            // The screen child gets an Image and is switched off here, so a new popup shows
            // nothing until that screen is activated; Target points at it.
            var target = Ui(popup.transform, "screen", typeof(Image)).Inactive();
            popup.Target = target;
            screen = target.transform;
            if (title != null)
            {
                // The title is placed on the screen, not on the popup, so it hides and shows with
                // the screen.
                Label(screen, "Title", title, term, true);
            }

            return popup;
        }

        // An inactive template with "Text" and, when numbered, "NumberImage/Text" (mission rows).
        public static GameObject Row(Transform parent, string name, bool numbered)
        {
            // The row is sized 500 by 40 and switched off only after its children are added, so it
            // comes back as an inactive template.
            var row = Ui(parent, name).Size(500, 40);
            if (numbered)
            {
                // The number label sits under the NumberImage child and starts at "0".
                Label(Image(row.transform, "NumberImage").transform, "Text", "0");
            }

            Label(row.transform, "Text", "");
            return row.Inactive();
        }

        // A TipCounterComponent / TipV2 owner: the "screen" child with its "Text" is the template.
        public static GameObject TipTemplate(Transform owner)
        {
            // Returns the screen rather than the owner, so a caller can add components to the
            // template itself, as Scenes.Store does with TipV2Screen.
            var screen = Ui(owner, "screen").Inactive();
            Label(screen.transform, "Text", "");
            return screen;
        }

        public static GameObject Prefab(string name, params Type[] components)
        {
            return EngineHost.CreatePrefab(name, components);
        }

        public static void Trigger(GameObject go, float radius = 0.5f)
        {
            var collider = go.AddComponent<SphereCollider>();
            collider.radius = radius;
            collider.isTrigger = true;
        }

        /// <summary>
        /// trigger chooses between a solid box and a trigger box of the given size.
        /// </summary>
        public static void Box(GameObject go, Vector3 size, bool trigger)
        {
            var collider = go.AddComponent<BoxCollider>();
            collider.size = size;
            collider.isTrigger = trigger;
        }
    }
}
