using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Logic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start's settings: where the data lives, the language, the device and the users that the
    /// sign-in stand-ins sign in.
    /// </summary>
    public class Options
    {
        public string DataPath = "data";
        public SystemLanguage Language = SystemLanguage.English;
        public string DeviceId = "stand-in-device";
        public int? Seed;

        /// <summary>--name value pairs: --data DIR, --lang en|ru, --device ID, --seed N, --vk|--fb|--google ID:NAME, --drop SECONDS.</summary>
        public static Options Parse(string[] args)
        {
            Options options = new Options();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                string value = args[i + 1];
                string[] user = value.Split(new[] { ':' }, 2);
                switch (args[i])
                {
                    case "--data": options.DataPath = value; break;
                    case "--lang": options.Language = value == "ru" ? SystemLanguage.Russian : SystemLanguage.English; break;
                    case "--device": options.DeviceId = value; break;
                    case "--seed": options.Seed = int.Parse(value); break;
                    case "--vk": SocialUsers.VkId = user[0]; SocialUsers.VkName = user.Length > 1 ? user[1] : user[0]; break;
                    case "--fb": SocialUsers.FbId = user[0]; SocialUsers.FbName = user.Length > 1 ? user[1] : user[0]; break;
                    case "--google": SocialUsers.GoogleId = user[0]; SocialUsers.GoogleName = user.Length > 1 ? user[1] : user[0]; break;
                    case "--drop": GameServer.DropAfter = float.Parse(value, CultureInfo.InvariantCulture); break;
                    default: throw new ArgumentException("Unknown option " + args[i]);
                }
            }
            return options;
        }
    }

    /// <summary>
    /// Unity's part: builds the scenes, runs the frames on the game clock and turns typed commands
    /// into the taps, drags and keys of a player. It writes each change of the controller's state,
    /// and the engine stand-in writes what Debug is given.
    /// </summary>
    public class Session
    {
        /// <summary>Game time run after each command, so that what it starts can show.</summary>
        const float Settle = 1f;

        readonly TextWriter output;

        string lastState;

        ILogicControllerAdvanced watched;

        public Session(Options options, TextWriter output)
        {
            this.output = output;
            Engine.Reset();
            Engine.DataPath = options.DataPath;
            Engine.Language = options.Language;
            Engine.DeviceId = options.DeviceId;
            if (options.Seed.HasValue) Engine.Seed(options.Seed.Value);
            Engine.RegisterScene("Loading", LoadingScene.Build);
            Engine.RegisterScene("Domino", DominoScene.Build);
        }

        public bool Quit
        {
            get { return Engine.QuitRequested; }
        }

        /// <summary>The registered name of the controller's active state.</summary>
        public static string State
        {
            get
            {
                ILogicControllerAdvanced controller = GameMainLogic.Controller;
                if (controller == null || controller.Active == null) return null;
                foreach (KeyValuePair<string, ILogic> pair in (IEnumerable)controller)
                {
                    if (pair.Value == controller.Active) return pair.Key;
                }
                return controller.Active.GetType().Name;
            }
        }

        public void Start()
        {
            Engine.LoadScene("Loading");
            Run(5);
        }

        /// <summary>Runs frames for the given game time.</summary>
        public void Run(float seconds)
        {
            for (int n = (int)Math.Ceiling(seconds / Engine.FrameTime); n > 0 && !Quit; n--) Frame();
        }

        /// <summary>
        /// A frame, then the state. The state is also looked at on each global event, so that a state
        /// that hands over to another within the frame (as the lobby does to the daily bonus) shows.
        /// </summary>
        void Frame()
        {
            Engine.Frame();
            if (GameMainLogic.Controller != null && GameMainLogic.Controller != watched)
            {
                watched = GameMainLogic.Controller;
                watched.OnGlobalEvent += (sender, args) => ReportState();
            }
            ReportState();
        }

        void ReportState()
        {
            string state = State;
            if (state != null && state != lastState)
            {
                output.WriteLine("state: " + state);
                lastState = state;
            }
        }

        /// <summary>Carries out one command line; false once the program is to end.</summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return !Quit;
            string rest = line.Trim().Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "tap":
                    Tap(rest);
                    break;
                case "drag":
                    if (words.Length < 3) throw new ArgumentException("drag takes two names");
                    // Names may hold spaces ("Bone 3"): the first split where both halves name objects.
                    int split = 1;
                    while (split < words.Length - 2 && (Look.Find(string.Join(" ", words, 1, split)) == null || Look.Find(string.Join(" ", words, split + 1, words.Length - split - 1)) == null)) split++;
                    Drag(string.Join(" ", words, 1, split), string.Join(" ", words, split + 1, words.Length - split - 1));
                    break;
                case "type":
                    // type NAME TEXT: the words typed into an input field.
                    GameObject typed = words.Length > 1 ? Look.Find(words[1]) : null;
                    InputField input = typed != null ? typed.GetComponent<InputField>() : null;
                    if (input == null) output.WriteLine("no input field: " + rest);
                    else input.text = rest.Substring(words[1].Length).Trim();
                    Run(Settle);
                    break;
                case "key":
                    if (rest != "escape") throw new ArgumentException("Unknown key " + rest);
                    Engine.KeysDown.Add(KeyCode.Escape);
                    Run(Settle);
                    break;
                case "wait":
                    Run(float.Parse(rest, CultureInfo.InvariantCulture));
                    break;
                case "look":
                    Look.Write(output);
                    break;
                case "quit":
                    Application.Quit();
                    break;
                default:
                    output.WriteLine("unknown command: " + words[0]);
                    break;
            }
            return !Quit;
        }

        /// <summary>The end of the input quits as the quit command does.</summary>
        public void End()
        {
            if (!Quit) Application.Quit();
        }

        /// <summary>
        /// Press and release on the object: a tk2d button gets ClickDown, one frame, then ClickUp, and the
        /// next frame sees the mouse button released there; a UI button calls the handlers that its onClick
        /// holds; on another world object the pointer goes down and up at its place.
        /// </summary>
        void Tap(string name)
        {
            GameObject go = Look.Find(name);
            if (go == null)
            {
                output.WriteLine("no object to tap: " + name);
                return;
            }
            Engine.MousePosition = go.transform.position;
            tk2dSimpleButton simple = go.GetComponent<tk2dSimpleButton>();
            tk2dEmptyButton empty = go.GetComponent<tk2dEmptyButton>();
            Button button = go.GetComponent<Button>();
            Action down = null;
            Action<bool> up = null;
            if (simple != null && simple.enabled && simple.Enabled)
            {
                down = simple.ClickDown;
                up = simple.ClickUp;
            }
            else if (empty != null && empty.enabled && empty.Enabled)
            {
                down = empty.ClickDown;
                up = empty.ClickUp;
            }
            if (down != null)
            {
                Engine.MouseHeld = true;
                down();
                Frame();
                Engine.MouseHeld = false;
                up(true);
                Engine.MouseUp = true;
            }
            else if (button != null && button.enabled && button.interactable)
            {
                button.onClick.Invoke();
            }
            else
            {
                output.WriteLine("not a button, or disabled: " + name);
                if (go.transform is RectTransform) return;
                // On a world object the finger still goes down and up there, for code that reads the
                // pointer (the double-tap move's drop).
                Engine.MouseDown = Engine.MouseHeld = true;
                Frame();
                Engine.MouseHeld = false;
                Engine.MouseUp = true;
            }
            Run(Settle);
        }

        /// <summary>
        /// Press on one object, move the pointer onto the other over a few frames, release. A UI
        /// object gets the drag's events as the event system gives them, at the pointer's screen
        /// position in pixels.
        /// </summary>
        void Drag(string fromName, string toName)
        {
            GameObject from = Look.Find(fromName), to = Look.Find(toName);
            if (from == null || to == null)
            {
                output.WriteLine("no object to drag: " + (from == null ? fromName : toName));
                return;
            }
            Vector3 start = from.transform.position, end = to.transform.position;
            PointerEventData pointer = new PointerEventData { position = ScreenPoint(from.transform, start) };
            Engine.MousePosition = start;
            Engine.MouseDown = Engine.MouseHeld = true;
            foreach (IBeginDragHandler handler in from.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(pointer);
            Frame();
            const int steps = 8;
            for (int i = 1; i <= steps; i++)
            {
                Engine.MousePosition = Vector3.Lerp(start, end, i / (float)steps);
                pointer.position = ScreenPoint(from.transform, Engine.MousePosition);
                foreach (IDragHandler handler in from.GetComponents<IDragHandler>()) handler.OnDrag(pointer);
                Frame();
            }
            Engine.MouseUp = true;
            Engine.MouseHeld = false;
            foreach (IEndDragHandler handler in from.GetComponents<IEndDragHandler>()) handler.OnEndDrag(pointer);
            Frame();
            Run(Settle);
        }

        /// <summary>Screen pixels from the bottom left of a point given around the object's canvas.</summary>
        static Vector2 ScreenPoint(Transform t, Vector3 point)
        {
            while (t.parent != null && t.GetComponent<Canvas>() == null) t = t.parent;
            return new Vector2(point.x - t.position.x + Screen.width / 2, point.y - t.position.y + Screen.height / 2);
        }
    }
}
