/*
 * Runs the game from typed commands. The constructor resets the Engine, seeds Random, sets the
 * data folder and registers both scene builders; Start boots Menu and steps one frame, and Run
 * passes each input line to Execute. Execute dispatches on the first word, and each command that
 * changes the scene is followed by one Engine.Step. Targets are found by walking the live
 * hierarchy with Hierarchy and Resolve, and words are turned into arguments and member values by
 * ParseArgs and Parse through reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CnControls;
using StandIn;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
    /// <summary>
    /// One run of the game: the Unity player's part. It registers the build list, loads "Menu" and
    /// turns each typed command into taps, joystick moves, key presses or waiting frames.
    /// </summary>
    public class Session
    {
        /// <summary>
        /// Command output goes here, and through Debug.Out so does the log.
        /// </summary>
        readonly TextWriter _out;

        public Session(int seed, string dataDir, TextWriter output)
        {
            _out = output;
            Debug.Out = output;
            Engine.Reset();
            // InitState with the same seed gives the same UnityEngine.Random sequence on each run.
            UnityEngine.Random.InitState(seed);
            // The folder is made absolute; without --data the default persistentDataPath stays.
            if (dataDir != null) Application.persistentDataPath = Path.GetFullPath(dataDir);
            Application.identifier = VersionControl.F2PBundleID;
            // Scenes are registered by name with their builder; Start boots Menu by that name.
            Engine.AddScene("Menu", MenuScene.Build);
            Engine.AddScene("Game", GameScene.Build);
        }

        public void Start()
        {
            Engine.Boot("Menu");
            // One frame is stepped before the first command is read.
            Engine.Step();
        }

        /// <summary>Reads commands until quit or the end of input.</summary>
        public void Run(TextReader input)
        {
            string line;
            // Stops on a quit the game requested, at end of input, or when Execute returns false.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
                if (!Execute(line)) break;
            PlayerPrefs.Save();
        }

        /// <summary>Runs one command; false when it ends the session.</summary>
        public bool Execute(string line)
        {
            // At most two parts, the command word and the rest: "tap MainMenu.ClickOnPlay" gives
            // tap and MainMenu.ClickOnPlay.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing and keeps the session going.
            if (words.Length == 0) return true;
            string rest = words.Length > 1 ? words[1] : string.Empty;
            // Only the four exception types in the filter below are reported as errors; any other
            // leaves Execute and ends Run.
            try
            {
                switch (words[0])
                {
                    case "quit":
                        return false;
                    case "wait":
                        // wait steps its own frames, so no extra step follows; show only reads the
                        // scene and does not step either.
                        Wait(float.Parse(rest, CultureInfo.InvariantCulture));
                        break;
                    case "tap":
                        Tap(rest);
                        // Each scene-changing command is followed by exactly one frame before the
                        // next command is read.
                        Engine.Step();
                        break;
                    case "text":
                        Text(rest);
                        Engine.Step();
                        break;
                    case "stick":
                        Stick(rest);
                        Engine.Step();
                        break;
                    case "pointer":
                        Pointer(rest);
                        Engine.Step();
                        break;
                    case "add":
                        Add(rest);
                        Engine.Step();
                        break;
                    case "set":
                        Set(rest);
                        Engine.Step();
                        break;
                    case "key":
                        // Names must match a KeyCode member exactly, since Enum.Parse is
                        // case-sensitive here, as in key Escape.
                        Engine.PressKey(Enum.Parse<KeyCode>(rest.Trim()));
                        Engine.Step();
                        break;
                    case "show":
                        Show();
                        break;
                    default:
                        _out.WriteLine("unknown command: " + words[0]);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidOperationException || e is OverflowException)
            {
                _out.WriteLine("error: " + e.Message);
            }
            // Saved after every command, including one that printed an error.
            PlayerPrefs.Save();
            // The game can request quit during a command; then this returns false and Run stops.
            return !Engine.QuitRequested;
        }

        /// <summary>Lets the frames of that many seconds run.</summary>
        public void Wait(float seconds)
        {
            // Seconds become a whole number of frames: with a deltaTime of 0.02, wait 1 gives 50
            // steps. Zero or negative seconds give none.
            int frames = Mathf.RoundToInt(seconds / Time.deltaTime);
            for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
        }

        /// <summary>
        /// "Target.Method args": a button wired to that method of the component Resolve finds for
        /// Target. "Object": the onClick of the Button on that active object.
        /// </summary>
        public void Tap(string command)
        {
            string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) throw new ArgumentException("tap what?");
            string target = words[0];
            string args = words.Length > 1 ? words[1] : string.Empty;
            GameObject named = FindActive(target);
            // An active object with a Button and no arguments is tapped directly, so "tap
            // PlayButton" runs its onClick. With arguments, or when there is no such object, the
            // method form below is tried.
            if (named != null && named.GetComponent<Button>() != null && args.Length == 0)
            {
                named.GetComponent<Button>().onClick.Invoke();
                return;
            }
            // Splits at the last dot: MainMenu.ClickOnPlay gives the target MainMenu and the
            // method ClickOnPlay.
            int dot = target.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("no active button named " + target);
            string method = target.Substring(dot + 1);
            // Resolve returns a component whose type name matches outright; only when it matches
            // by object name must the component have the method.
            Component component = Resolve(target.Substring(0, dot), c => FindMethod(c.GetType(), method) != null);
            MethodInfo info = FindMethod(component.GetType(), method);
            object[] values = ParseArgs(info.GetParameters(), args);
            try
            {
                // An exception thrown inside the called method is logged, not rethrown, so the
                // command still counts as done and a frame still follows.
                info.Invoke(component, values);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        /// <summary>"Target.field value": types into that InputField and ends the edit.</summary>
        public void Text(string command)
        {
            string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string target = words[0];
            string value = words.Length > 1 ? words[1] : string.Empty;
            int dot = target.LastIndexOf('.');
            if (dot < 0) throw new ArgumentException("text needs Target.field");
            string fieldName = target.Substring(dot + 1);
            Component component = Resolve(target.Substring(0, dot), c => c.GetType().GetField(fieldName) != null);
            // The field's value must be an InputField; any other type, or null, gives null here
            // and the error below.
            var field = component.GetType().GetField(fieldName).GetValue(component) as InputField;
            if (field == null) throw new ArgumentException(target + " is not an input field");
            field.text = value;
            // Setting text alone fires no end-edit listeners, so they are invoked here with the
            // new value.
            field.onEndEdit.Invoke(value);
        }

        /// <summary>"X Z": holds the on-screen joystick at that direction; "0 0" lets go.</summary>
        public void Stick(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            float x = float.Parse(words[0], CultureInfo.InvariantCulture), z = float.Parse(words[1], CultureInfo.InvariantCulture);
            // The first joystick FindObjectsOfType returns is used.
            var joystick = (SimpleJoystick)Object.FindObjectsOfType(typeof(SimpleJoystick)).FirstOrDefault();
            if (joystick == null) throw new InvalidOperationException("no joystick on screen");
            // "0 0" releases the stick; any other pair drags from the origin. For example, "stick
            // 1 0" places the finger MovementRange pixels to the right.
            if (x == 0f && z == 0f) joystick.OnPointerUp(null);
            else joystick.OnDrag(new PointerEventData { pressPosition = Vector2.zero, position = new Vector2(x, z) * joystick.MovementRange });
        }

        /// <summary>
        /// Array.IndexOf compares the types exactly, so a field typed as a subclass or a base of
        /// these is not filled.
        /// </summary>
        static readonly Type[] Controls = { typeof(Slider), typeof(UnityEngine.UI.Text), typeof(TMPro.TextMeshProUGUI), typeof(Image), typeof(Button) };

        /// <summary>
        /// "Type [Name]": the editor's drop of a game script onto a new object of the current scene;
        /// each of its empty public UI controls and texts gets one on a child named after the field.
        /// </summary>
        public void Add(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) throw new ArgumentException("add what?");
            // Only MonoBehaviour types in the assembly that defines Player are searched, matched
            // by short or full name.
            Type type = typeof(Player).Assembly.GetTypes().FirstOrDefault(t => (t.Name == words[0] || t.FullName == words[0]) && typeof(MonoBehaviour).IsAssignableFrom(t));
            if (type == null) throw new ArgumentException("no game script named " + words[0]);
            // The new object has a RectTransform and is named by the second word, or by the type.
            var go = new GameObject(words.Length > 1 ? words[1] : type.Name, typeof(RectTransform));
            Component script = go.AddComponent(type);
            // Only public instance fields of a listed type that are still null after AddComponent
            // get a new child of that name.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (Array.IndexOf(Controls, f.FieldType) >= 0 && f.GetValue(script) == null)
                    f.SetValue(script, Build.Ui(f.Name, go.transform).AddComponent(f.FieldType));
        }

        /// <summary>"Target.member value": the inspector; Target is found as tap finds it.</summary>
        public void Set(string command)
        {
            string[] words = command.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            int dot = words[0].LastIndexOf('.');
            if (dot < 0 || words.Length < 2) throw new ArgumentException("set needs Target.member value");
            string member = words[0].Substring(dot + 1);
            Component component = Resolve(words[0].Substring(0, dot), c => c.GetType().GetMember(member).Length > 0);
            // A field wins over a property of the same name; a property must have a setter.
            FieldInfo field = component.GetType().GetField(member);
            PropertyInfo property = component.GetType().GetProperty(member);
            if (field == null && property?.CanWrite != true) throw new ArgumentException(component.GetType().Name + " has no member " + member);
            // The value is converted by Parse, so only string, bool, float, int and enum members
            // can be set.
            object value = Parse(field?.FieldType ?? property.PropertyType, words[1]);
            if (field != null) field.SetValue(component, value);
            else property.SetValue(component, value);
        }

        /// <summary>"X Y": puts the finger at that place of the screen, in pixels.</summary>
        public void Pointer(string command)
        {
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length != 2) throw new ArgumentException("pointer needs X Y");
            // The position is in screen pixels with z 0; it stays until the next pointer command.
            Input.mousePosition = new Vector3(float.Parse(words[0], CultureInfo.InvariantCulture), float.Parse(words[1], CultureInfo.InvariantCulture), 0f);
        }

        /// <summary>The active menus, then every active text on screen.</summary>
        public void Show()
        {
            // Two passes: first every component that implements IMenu, then every non-empty text.
            foreach (GameObject go in Hierarchy())
                foreach (Component c in go.GetComponents<Component>())
                    if (c is IMenu) _out.WriteLine("menu: " + c.GetType().Name);
            foreach (GameObject go in Hierarchy())
            {
                // A Text wins over a TMP_Text, and both over an InputField, on the same object.
                string text = go.GetComponent<UnityEngine.UI.Text>()?.text ?? go.GetComponent<TMPro.TMP_Text>()?.text ?? go.GetComponent<InputField>()?.text;
                // Line breaks print as " / "; the Tips label, for example, prints as "Tips: ?".
                if (!string.IsNullOrEmpty(text)) _out.WriteLine(go.name + ": " + text.Replace("\n", " / "));
            }
        }

        /// <summary>The scene's objects (the active ones only, or all), depth first in hierarchy order.</summary>
        static IEnumerable<GameObject> Hierarchy(bool activeOnly = true)
        {
            var stack = new Stack<Transform>();
            List<GameObject> roots = Engine.Roots();
            // Pushing in reverse makes the first root pop first; children are pushed the same way,
            // giving depth-first order in sibling order.
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i].transform);
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                // An inactive object is skipped together with its whole subtree, since its
                // children are never pushed.
                if (activeOnly && !t.gameObject.activeSelf) continue;
                yield return t.gameObject;
                for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
            }
        }

        static GameObject FindActive(string name) => Hierarchy().FirstOrDefault(go => go.name == name);

        /// <summary>
        /// A component type by name, else an object of that name and its component that fits; active
        /// ones first, then inactive ones, each in hierarchy order.
        /// </summary>
        static Component Resolve(string target, Func<Component, bool> fits)
        {
            // Active objects are searched before inactive ones; a match among the active always
            // wins.
            foreach (bool activeOnly in new[] { true, false })
            {
                // A component type name anywhere in the pass wins over an object name.
                foreach (GameObject go in Hierarchy(activeOnly))
                    foreach (Component c in go.GetComponents<Component>())
                        if (c.GetType().Name == target || c.GetType().FullName == target) return c;
                // The object-name match needs a component that satisfies fits. "MainMenu" finds
                // the MainMenu object's MI_MenuMain for ClickOnPlay, unless some component type is
                // named MainMenu.
                foreach (GameObject go in Hierarchy(activeOnly))
                    if (go.name == target && go.GetComponents<Component>().FirstOrDefault(fits) is Component fit) return fit;
            }
            throw new ArgumentException("nothing in the scene answers to " + target);
        }

        static MethodInfo FindMethod(Type type, string name)
            => type.GetMethods(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(m => m.Name == name);

        static object[] ParseArgs(ParameterInfo[] parameters, string args)
        {
            // The split is capped at the parameter count, so the last parameter takes the rest of
            // the line: "3 big box" for (int, string) gives 3 and "big box". With no parameters,
            // any words are ignored.
            string[] words = parameters.Length == 0 ? new string[0] : args.Split(' ', parameters.Length, StringSplitOptions.RemoveEmptyEntries);
            // Too few words for the parameters is an error.
            if (words.Length != parameters.Length) throw new ArgumentException("expected " + parameters.Length + " argument(s)");
            var values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++) values[i] = Parse(parameters[i].ParameterType, words[i]);
            return values;
        }

        /// <summary>
        /// Any other parameter type is rejected; an int out of range throws OverflowException,
        /// which Execute reports.
        /// </summary>
        static object Parse(Type t, string word)
            => t == typeof(string) ? word
                : t == typeof(bool) ? bool.Parse(word)
                : t == typeof(float) ? (object)float.Parse(word, CultureInfo.InvariantCulture)
                : t == typeof(int) ? (object)int.Parse(word, CultureInfo.InvariantCulture)
                : t.IsEnum ? Enum.Parse(t, word)
                : throw new ArgumentException("cannot pass a " + t.Name);
    }
}
