// A stand-in for the Unity engine, which can't run here: its running part. It holds the scene,
// sends Awake, OnEnable and Start, runs frames and coroutines on a clock of its own, delivers the
// pointer and typing as the event system does, and prints the screen as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using Unity.VisualScripting;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 60;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> starting = new List<MonoBehaviour>();
        static readonly List<(IEnumerator routine, int resume)> routines = new List<(IEnumerator, int)>();
        static int frame;
        static Vector2 ScreenCentre => new Vector2(Screen.width / 2f, Screen.height / 2f);

        internal static IEnumerable<GameObject> Tree(GameObject root) => root.transform.children.ToArray().SelectMany(Tree).Prepend(root);

        /// <summary>
        /// Every object of the scene in drawing order: what comes later lies on top.
        /// </summary>
        public static IEnumerable<GameObject> All() => roots.ToArray().SelectMany(Tree);

        /// <summary>
        /// Destroys the scene, its pending Starts and its coroutines, before another is built.
        /// </summary>
        public static void Clear()
        {
            new List<GameObject>(roots).ForEach(Object.Destroy);
            starting.Clear();
            routines.Clear();
            Application.quitting = false;
        }

        internal static void Activate(GameObject root)
        {
            foreach (Component component in Tree(root).Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToArray())
            {
                Wake(component);
            }
        }

        internal static void Wake(Component component)
        {
            if (component is MonoBehaviour behaviour && !behaviour.destroyed)
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
                Send(behaviour, "OnEnable");
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    starting.Add(behaviour);
                }
            }
        }

        // Unity finds its messages by name, private ones and those of base classes too.
        static void Send(MonoBehaviour behaviour, string message)
        {
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(behaviour, null);
                    return;
                }
            }
        }

        /// <summary>
        /// One frame: the pending Starts, then the coroutines that are due.
        /// </summary>
        public static void Frame()
        {
            frame++;
            foreach (MonoBehaviour behaviour in starting.Where(b => !b.destroyed && b.gameObject.activeInHierarchy).ToArray())
            {
                starting.Remove(behaviour);
                Send(behaviour, "Start");
            }
            foreach (var entry in routines.ToArray())
            {
                if (entry.resume <= frame && routines.Remove(entry))
                {
                    Step(entry.routine);
                }
            }
        }

        internal static void StartCoroutine(IEnumerator routine) => Step(routine);

        internal static void StopCoroutine(IEnumerator routine) => routines.RemoveAll(entry => entry.routine == routine);

        // Runs the routine to its next yield; it waits for the next frame, or as many as its WaitForSeconds asks.
        static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                int frames = routine.Current is WaitForSeconds wait ? (int)Math.Ceiling(wait.seconds * FramesPerSecond - 1e-4) : 1;
                routines.Add((routine, frame + Math.Max(1, frames)));
            }
        }

        /// <summary>
        /// The active objects with an Image under a screen point (pixels from the bottom-left), topmost first.
        /// </summary>
        public static List<GameObject> Raycast(Vector2 point)
        {
            Vector2 centred = point - ScreenCentre;
            return All().Where(g => g.activeInHierarchy && g.GetComponent<Image>() != null && g.transform.Contains(centred)).Reverse().ToList();
        }

        static T Handler<T>(Vector2 point) where T : class
        {
            for (Transform transform = Raycast(point).FirstOrDefault()?.transform; transform != null; transform = transform.parent)
            {
                if (transform.GetComponent<T>() is T handler)
                {
                    return handler;
                }
            }
            return null;
        }

        public static void Click(Vector2 point) => Handler<IPointerClickHandler>(point)?.OnPointerClick(new PointerEventData { position = point });

        public static void Drag(Vector2 from, Vector2 to) => Handler<IDragHandler>(from)?.OnDrag(new PointerEventData { position = to });

        /// <summary>
        /// Replaces the text of the input field at the point, one character at a time through its
        /// validator, then ends the edit.
        /// </summary>
        public static void TypeText(Vector2 point, string text)
        {
            TMP_InputField field = Raycast(point).Select(g => g.GetComponent<TMP_InputField>()).First(f => f != null);
            string value = "";
            int caret = 0;
            foreach (char ch in text)
            {
                if (field.inputValidator != null)
                {
                    field.inputValidator.Validate(ref value, ref caret, ch);
                }
                else
                {
                    value = value.Insert(caret++, ch.ToString());
                }
            }
            field.text = value;
            field.onEndEdit.Invoke(value);
        }

        /// <summary>
        /// The screen as text: a line for each active object in drawing order, with its centre
        /// (pixels from the bottom-left), size, angle, colours and text.
        /// </summary>
        public static string Render()
        {
            StringBuilder screen = new StringBuilder();
            foreach (GameObject g in All().Where(g => g.activeInHierarchy))
            {
                Transform t = g.transform;
                Vector2 centre = t.Centre + ScreenCentre;
                int depth = 0;
                for (Transform p = t.parent; p != null; p = p.parent)
                {
                    depth++;
                }
                screen.Append(string.Format(CultureInfo.InvariantCulture, "{0}{1} at {2:0},{3:0} size {4:0}x{5:0} angle {6:0}",
                    new string(' ', depth * 2), g.name, centre.x, centre.y, t.size.x, t.size.y, t.Angle));
                screen.Append(g.GetComponent<Image>() is Image image ? " colour #" + image.color.ToHexString() : "");
                screen.Append(g.GetComponent<Button>() is Button button ? " button #" + button.colors.normalColor.ToHexString() : "");
                screen.Append(g.GetComponent<TMP_Text>() is TMP_Text label ? " text \"" + label.text + "\"" : "");
                screen.Append(g.GetComponent<TMP_InputField>() is TMP_InputField field ? " field \"" + field.text + "\"" : "");
                screen.Append(g.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown ? " value " + dropdown.value : "");
                screen.AppendLine();
            }
            return screen.ToString();
        }
    }
}
