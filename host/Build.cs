/*
 * Creates game objects, UI objects and animator controllers for the scene builders, and fills
 * unassigned art references with blank placeholders. Obj and Ui make plain objects or
 * RectTransform objects, parent them without keeping world position, and set them active or
 * inactive; their generic forms also add one component. The controller helpers chain: State makes
 * a state, Event, Shows and With add to it and return it, Controller collects states, and On and
 * When add transitions. FillArt only sees objects that exist when it runs, so it has to come after
 * everything else is built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>What the scene builders share: objects, UI parts, blank art and animator controllers.</summary>
    internal static class Build
    {
        /// <summary>
        /// The tag is set before parenting. SetParent with false keeps the local position, rotation
        /// and scale, so a new child starts at its parent's origin.
        /// </summary>
        public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
        {
            var go = new GameObject(name);
            if (tag != null) go.tag = tag;
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        /// <summary>A UI object (with a RectTransform).</summary>
        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            // Passing RectTransform to the constructor gives the object a RectTransform instead of
            // a plain Transform. MakeArt relies on this when it tests the holder's transform type.
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
            => Ui(name, parent, active).AddComponent<T>();

        public static T Obj<T>(string name, Transform parent = null, string tag = null, bool active = true) where T : Component
            => Obj(name, parent, tag, active).AddComponent<T>();

        public static Text Label(string name, Transform parent, string text)
        {
            Text label = Ui<Text>(name, parent);
            label.text = text;
            return label;
        }

        /// <summary>A child path of UI objects, created as needed: "SafeArea/TopPanel/DNA/plus".</summary>
        public static GameObject Path(Transform root, string path)
        {
            Transform current = root;
            // Each segment is looked up among the direct children of the current object and is
            // created only when missing. Calling this twice with "Back/BackToGame" therefore
            // reuses both objects instead of doubling them.
            foreach (string part in path.Split('/'))
                current = current.Find(part) ?? Ui(part, current).transform;
            return current.gameObject;
        }

        public static Button Button(string name, Transform parent, bool active = true) => Ui<Button>(name, parent, active);

        public static GameObject Prefab(string name, bool ui = false) => Engine.Prefab(name, ui);

        // ---- blank art ----

        static readonly Type[] Assets = { typeof(Sprite), typeof(Mesh), typeof(Material), typeof(AudioClip), typeof(Font) };
        /// <summary>
        /// MakeArt adds these types as a new child object; it does not create them as loose assets.
        /// The match is on the exact type, so a field typed as a base class such as Renderer gets
        /// nothing.
        /// </summary>
        static readonly Type[] Parts =
        {
            typeof(Text), typeof(Image), typeof(TextMeshProUGUI), typeof(TextMeshPro), typeof(TextMesh), typeof(SpriteRenderer),
            typeof(SkinnedMeshRenderer), typeof(ParticleSystem), typeof(AudioSource), typeof(Camera),
        };

        /// <summary>
        /// Fills every unassigned reference to art (sprites, meshes, clips, materials, fonts, texts,
        /// images, renderers, particles, audio sources and cameras) of the game's scripts, in the scene
        /// and in its prefabs, with a blank placeholder named after the field.
        /// </summary>
        public static void FillArt()
        {
            // FindObjectsOfTypeAll also returns inactive objects and loaded prefab contents, so
            // hidden menus and prefabs are filled too. Scripts from any assembly other than
            // Player's are skipped.
            foreach (Object o in Resources.FindObjectsOfTypeAll(typeof(MonoBehaviour)))
            {
                var script = (MonoBehaviour)o;
                if (script.GetType().Assembly == typeof(Player).Assembly) FillFields(script, script.gameObject);
            }
        }

        static void FillFields(object owner, GameObject holder)
        {
            // Walks up the base types while they belong to the game's assembly and reads only the
            // public instance fields each type declares. Each inherited field is visited once, by
            // its declaring type, and engine base classes such as MonoBehaviour are never scanned.
            for (Type t = owner.GetType(); t != null && t.Assembly == typeof(Player).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = f.GetValue(owner);
                    // A null reference gets a placeholder when MakeArt knows its type. A non-null
                    // value is kept as it is.
                    if (value == null)
                    {
                        object art = MakeArt(f.FieldType, f.Name, holder);
                        if (art != null) f.SetValue(owner, art);
                    }
                    else if (value is IList list && !(value is string))
                    {
                        // Arrays give their element type directly; any other list is taken to be
                        // generic, with the element type as its first argument. Null slots are
                        // named from the field name plus the index, so a two-slot Sprite array
                        // field named icons gets icons0 and icons1.
                        Type element = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (list[i] == null) list[i] = MakeArt(element, f.Name + i, holder);
                            else if (IsData(element)) FillFields(list[i], holder);
                        }
                    }
                    else if (IsData(f.FieldType)) FillFields(value, holder);
                }
        }

        /// <summary>
        /// Nested data is recursed into only when it is a class from the game's assembly marked
        /// [Serializable]. Value types and engine types are skipped.
        /// </summary>
        static bool IsData(Type t) => t.IsClass && t.Assembly == typeof(Player).Assembly && t.GetCustomAttribute<SerializableAttribute>() != null;

        static object MakeArt(Type type, string name, GameObject holder)
        {
            // Asset types become free objects named after the field. Component types become a new
            // child of the holder that carries that component; the child is a UI child when the
            // holder has a RectTransform. Any other type returns null and leaves the field
            // unchanged.
            if (Array.IndexOf(Assets, type) >= 0)
            {
                var asset = (Object)Activator.CreateInstance(type);
                asset.name = name;
                return asset;
            }
            if (Array.IndexOf(Parts, type) >= 0)
                return (holder.transform is RectTransform ? Ui(name, holder.transform) : Obj(name, holder.transform)).AddComponent(type);
            return null;
        }

        // ---- animator controllers ----

        public static AnimatorState State(string name, string tag = null, float length = 1f, string next = null, bool loop = false)
            => new AnimatorState { name = name, tag = tag, length = length, next = next, loop = loop };

        /// <summary>
        /// Event, Shows, With, On and When all return the object they were given, so calls chain.
        /// </summary>
        public static AnimatorState Event(this AnimatorState state, float time, string function, object argument = null)
        {
            state.events.Add(new StandIn.AnimationEvent { time = time, functionName = function, argument = argument });
            return state;
        }

        public static AnimatorState Shows(this AnimatorState state, string path, bool active = true)
        {
            // The value is keyed by path, so a second call for the same path replaces the first
            // value.
            state.activates[path] = active;
            return state;
        }

        public static AnimatorState With(this AnimatorState state, StateMachineBehaviour behaviour)
        {
            state.behaviours.Add(behaviour);
            return state;
        }

        public static AnimatorController Controller(params AnimatorState[] states)
        {
            var controller = new AnimatorController();
            controller.states.AddRange(states);
            return controller;
        }

        /// <summary>From any state (from null) on a trigger.</summary>
        public static AnimatorController On(this AnimatorController c, string trigger, string to, string from = null)
        {
            c.transitions.Add(new AnimatorTransition { trigger = trigger, to = to, from = from });
            return c;
        }

        /// <summary>From any state (from null) when a bool has that value.</summary>
        public static AnimatorController When(this AnimatorController c, string condition, bool value, string to, string from = null)
        {
            // Given a from state, the transition applies only from that state. This lets Idle and
            // Move switch on one bool while other states ignore it.
            c.transitions.Add(new AnimatorTransition { condition = condition, value = value, to = to, from = from });
            return c;
        }

        public static Animator Animate(this GameObject go, AnimatorController controller)
        {
            // Reuses an Animator already on the object, so animating the same object twice swaps
            // the controller instead of adding a second component.
            Animator animator = go.GetComponent<Animator>() ?? go.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            return animator;
        }

        public static T Behaviour<T>() where T : StateMachineBehaviour => (T)Activator.CreateInstance(typeof(T));
    }
}
