// The host: the short example that plays the Unity engine's part for this headless build (see README).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using BranoVex.Injector;
using BranoVex.Interface;
using BranoVex.Interface.NGUI;
using CmnTools.Suice;
using Rummy.DependencyInjection;
using Rummy.Interface;
using UnityEngine;
using UnityEngine.Headless;

namespace Host
{
    /// <summary>
    /// The engine's part: the start scene, the scene loads, the frame loop, and the typed commands of a
    /// player (show, click, type, drag, back, wait, quit). Command returns what it prints.
    /// </summary>
    public class HostGame
    {
        public const float FrameSeconds = 1f / 30f;

        /// <summary>
        /// Frames run after a tap, a key or typed text, so that its effect shows.
        /// </summary>
        private const float SettleSeconds = 0.35f;

        /// <summary>
        /// Where names are looked up first: the newest popup, then the layers below it.
        /// </summary>
        private static readonly InterfaceLayer[] LayerOrder =
        {
            InterfaceLayer.SystemPopupInterface, InterfaceLayer.PopupInterface, InterfaceLayer.NotificationInterface,
            InterfaceLayer.LoadingInterface, InterfaceLayer.DefaultInterface
        };

        private RummyInjector injector;
        private Dictionary<string, GuiViewController> controllers;
        private List<string> shownViews = new List<string>();
        private readonly StringBuilder changes = new StringBuilder();
        private bool quit;
        private bool quitReported;

        /// <summary>
        /// The real time since the start and the game time run so far: frames catch up with the
        /// real clock after commands that take time, so that the game's timers keep the server's pace.
        /// </summary>
        private readonly Stopwatch realClock = new Stopwatch();
        private double gameSeconds;

        /// <summary>
        /// Resets the engine; a PlayerPrefs file (and with it the device id kept beside it) may be given.
        /// </summary>
        public HostGame(string playerPrefsPath = null)
        {
            Engine.Reset();
            if (playerPrefsPath != null)
            {
                Engine.PlayerPrefsPath = playerPrefsPath;
            }
        }

        public bool Finished
        {
            get { return quit || Engine.QuitRequested; }
        }

        public void Start()
        {
            Engine.SceneLoader = LoadScene;
            Engine.PrefabLoader = LoadPrefab;
            injector = StartScene.Build();
            realClock.Start();
            Tick();
        }

        public void Tick()
        {
            Engine.Tick(FrameSeconds);
            gameSeconds += FrameSeconds;
            Track();
        }

        /// <summary>
        /// Runs frames at about 30 per second of real time, so that the network keeps pace.
        /// </summary>
        public void Wait(float seconds)
        {
            for (int frame = 1; frame * FrameSeconds <= seconds + 1e-4f && !Finished; frame++)
            {
                Tick();
                int ahead = (int)((gameSeconds - realClock.Elapsed.TotalSeconds) * 1000);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }

        public string Command(string line)
        {
            StringBuilder output = new StringBuilder(Changes());
            string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return output.ToString();
            }
            switch (words[0])
            {
                case "show":
                    Show(output, words.Length > 1 && words[1] == "all");
                    break;
                case "click":
                    if (words.Length == 2)
                    {
                        Click(output, words[1]);
                        break;
                    }
                    goto default;
                case "type":
                    if (words.Length >= 3)
                    {
                        TypeText(output, words[1], line.Trim().Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries)[2]);
                        break;
                    }
                    goto default;
                case "drag":
                    if (words.Length == 3)
                    {
                        Drag(output, words[1], words[2]);
                        break;
                    }
                    goto default;
                case "back":
                    Engine.PressKey(KeyCode.Escape);
                    Wait(SettleSeconds);
                    output.AppendLine("pressed back");
                    break;
                case "wait":
                    float seconds;
                    if (words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                    {
                        Wait(seconds);
                        break;
                    }
                    goto default;
                case "quit":
                    quit = true;
                    break;
                default:
                    output.AppendLine("commands: show [all] | click <element or path> | type <element> <text> | drag <element> <target> | back | wait <seconds> | quit");
                    break;
            }
            Track();
            output.Append(Changes());
            return output.ToString();
        }

        /// <summary>
        /// The views opened and closed since the last call, and the game's quit.
        /// </summary>
        public string Changes()
        {
            string text = changes.ToString();
            changes.Clear();
            return text;
        }

        private void Track()
        {
            List<string> views = ActiveViews().Select(v => v.name).ToList();
            foreach (string view in views.Except(shownViews))
            {
                changes.AppendLine("opened " + view);
            }
            foreach (string view in shownViews.Except(views))
            {
                changes.AppendLine("closed " + view);
            }
            shownViews = views;
            if (Engine.QuitRequested && !quitReported)
            {
                quitReported = true;
                changes.AppendLine("the game quit");
            }
        }

        // ---- scenes ----

        /// <summary>
        /// A view's scene: UIRoot/Camera/&lt;layer&gt;/&lt;view&gt;, the layer being the one its controller
        /// is on. Other scenes hold nothing here.
        /// </summary>
        private void LoadScene(string sceneName)
        {
            if (!Enum.IsDefined(typeof(SceneNames), sceneName))
            {
                return;
            }
            GameObject root = new GameObject("UIRoot");
            root.SetActive(false);
            Transform camera = ViewBuilder.NewChild("Camera", root.transform).transform;
            Transform layer = ViewBuilder.NewChild(Controller(sceneName).InterfaceLayerData.Data.ToString(), camera).transform;
            ViewBuilder.BuildView(sceneName, ViewBuilder.ViewEnum(sceneName), layer);
            root.SetActive(true);
        }

        /// <summary>
        /// A prefab the game loads from Resources and instantiates: a view built from its Elements
        /// enum, or the rating plug-in's object carrying UniRate, under a hidden holder, so that only
        /// its copies wake.
        /// </summary>
        private static GameObject LoadPrefab(string path)
        {
            Type elements = ViewBuilder.FindEnum(path == "GenericButton" ? "ElementsPrefabButton" : null);
            if (elements == null && path != "UniRate/UniRatePrefab")
            {
                return null;
            }
            GameObject holder = new GameObject("Prefab " + path);
            holder.SetActive(false);
            if (elements == null)
            {
                GameObject rating = ViewBuilder.NewChild("UniRatePrefab", holder.transform);
                rating.AddComponent<UniRate>();
                return rating;
            }
            return ViewBuilder.BuildView(path, elements, holder.transform);
        }

        /// <summary>
        /// The game's view controllers are singletons of the injector, which UnityInjector keeps to itself.
        /// </summary>
        private GuiViewController Controller(string viewName)
        {
            if (controllers == null)
            {
                Injector container = (Injector)typeof(UnityInjector)
                    .GetProperty("Injector", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(injector);
                controllers = new Dictionary<string, GuiViewController>();
                foreach (Type type in typeof(GuiView).Assembly.GetTypes())
                {
                    if (typeof(GuiViewController).IsAssignableFrom(type) && !type.IsAbstract && type.IsDefined(typeof(SingletonAttribute), false))
                    {
                        GuiViewController controller = (GuiViewController)container.GetInstance(type);
                        if (controller.GetViewName() != null)
                        {
                            controllers[controller.GetViewName().ToString()] = controller;
                        }
                    }
                }
            }
            return controllers[viewName];
        }

        // ---- what the screen shows ----

        private static List<GameObject> ActiveViews()
        {
            List<GameObject> views = new List<GameObject>();
            foreach (InterfaceLayer layer in LayerOrder)
            {
                GameObject root = GameObject.FindGameObjectWithTag(layer.ToString());
                for (int i = root == null ? -1 : root.transform.childCount - 1; i >= 0; i--)
                {
                    GameObject view = root.transform.GetChild(i).gameObject;
                    if (view.activeInHierarchy && view.GetComponent<GuiView>() != null)
                    {
                        views.Add(view);
                    }
                }
            }
            return views;
        }

        private static void Show(StringBuilder output, bool all)
        {
            foreach (GameObject view in ActiveViews())
            {
                output.AppendLine(view.name + " (" + view.transform.parent.name + ")");
                ShowChildren(output, view.transform, "  ", all);
            }
        }

        private static void ShowChildren(StringBuilder output, Transform node, string indent, bool all)
        {
            foreach (Transform child in node)
            {
                GameObject go = child.gameObject;
                if (!all && !go.activeInHierarchy)
                {
                    continue;
                }
                if (go.GetComponent<GuiElement>() != null || go.GetComponent<GuiView>() != null)
                {
                    output.AppendLine(indent + ViewBuilder.ElementName(go) + ": " + Describe(go));
                    ShowChildren(output, child, indent + "  ", all);
                }
                else
                {
                    ShowChildren(output, child, indent, all);
                }
            }
        }

        private static string Describe(GameObject go)
        {
            List<string> parts = new List<string>();
            UIInput input = go.GetComponent<UIInput>();
            UILabel label = go.GetComponent<UILabel>();
            UISprite sprite = go.GetComponent<UISprite>();
            UITexture texture = go.GetComponent<UITexture>();
            UISlider slider = go.GetComponent<UISlider>();
            NGUIElementSwitch switchElement = go.GetComponent<NGUIElementSwitch>();
            NGUIElementCheckbox checkbox = go.GetComponent<NGUIElementCheckbox>();
            UIButton button = go.GetComponent<UIButton>();
            if (input != null)
            {
                parts.Add("input \"" + input.value + "\"");
            }
            else if (label != null)
            {
                parts.Add("\"" + label.text + "\"");
            }
            if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
            {
                parts.Add("sprite " + sprite.spriteName);
            }
            if (texture != null && texture.mainTexture != null)
            {
                parts.Add("texture " + texture.mainTexture.name);
            }
            if (slider != null)
            {
                parts.Add("value " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            }
            if (switchElement != null)
            {
                parts.Add(switchElement.IsOn ? "on" : "off");
            }
            if (checkbox != null)
            {
                parts.Add(checkbox.IsSelected ? "checked" : "unchecked");
            }
            if (button != null)
            {
                parts.Add(button.isEnabled ? "button" : "button disabled");
            }
            if (!go.activeInHierarchy)
            {
                parts.Add("inactive");
            }
            return string.Join(", ", parts);
        }

        // ---- what the player does ----

        /// <summary>
        /// An element by name or by path (View/Element, View/Row/Element ...) among the active views, the
        /// newest popup first; "Name[2]" is the third match.
        /// </summary>
        private static GameObject Find(string target)
        {
            int index = 0;
            int open = target.LastIndexOf('[');
            if (open > 0 && target.EndsWith("]") && int.TryParse(target.Substring(open + 1, target.Length - open - 2), out index))
            {
                target = target.Substring(0, open);
            }
            string[] path = target.Split('/');
            List<GameObject> views = ActiveViews();
            List<GameObject> named = views.Where(v => v.name == path[0]).ToList();
            if (path.Length > 1 && named.Count > 0)
            {
                views = named;
                path = path.Skip(1).ToArray();
            }
            List<Transform> found = new List<Transform>();
            foreach (GameObject view in views)
            {
                Match(view.transform, path, 0, found);
            }
            return index < found.Count ? found[index].gameObject : null;
        }

        private static void Match(Transform node, string[] path, int part, List<Transform> found)
        {
            foreach (Transform child in node)
            {
                if (!child.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (ViewBuilder.ElementName(child.gameObject) == path[part])
                {
                    if (part == path.Length - 1)
                    {
                        found.Add(child);
                    }
                    else
                    {
                        Match(child, path, part + 1, found);
                    }
                }
                Match(child, path, part, found);
            }
        }

        /// <summary>
        /// The path from the view down to the object.
        /// </summary>
        private static string PathOf(GameObject go)
        {
            string path = ViewBuilder.ElementName(go);
            for (Transform t = go.transform.parent; t != null && !Enum.IsDefined(typeof(InterfaceLayer), t.gameObject.tag); t = t.parent)
            {
                path = ViewBuilder.ElementName(t.gameObject) + "/" + path;
            }
            return path;
        }

        private GameObject FindOrSay(StringBuilder output, string target)
        {
            GameObject go = Find(target);
            if (go == null)
            {
                output.AppendLine("no active element " + target);
            }
            return go;
        }

        /// <summary>
        /// A tap: NGUI sends OnClick to the object under the finger, unless its collider is off.
        /// </summary>
        private void Click(StringBuilder output, string target)
        {
            GameObject go = FindOrSay(output, target);
            if (go == null)
            {
                return;
            }
            Collider collider = go.GetComponent<Collider>();
            if (collider != null && !collider.enabled)
            {
                output.AppendLine(PathOf(go) + " is disabled");
                return;
            }
            string path = PathOf(go);
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
            Wait(SettleSeconds);
            output.AppendLine("clicked " + path);
        }

        /// <summary>
        /// Text into an input field and Enter; or, for a button that opens the touch keyboard, a tap
        /// and the text typed on that keyboard.
        /// </summary>
        private void TypeText(StringBuilder output, string target, string text)
        {
            GameObject go = FindOrSay(output, target);
            if (go == null)
            {
                return;
            }
            string path = PathOf(go);
            UIInput input = go.GetComponent<UIInput>();
            if (input != null)
            {
                input.value = text;
                input.Submit();
            }
            else
            {
                go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
                Tick();
                if (!Engine.TypeOnKeyboard(text))
                {
                    output.AppendLine(path + " takes no text");
                    return;
                }
            }
            Wait(SettleSeconds);
            output.AppendLine("typed into " + path);
        }

        /// <summary>
        /// NGUI's drag: OnDragStart to the item, OnDragOver to the surface under it, then OnDragEnd to
        /// the item with that surface hovered, which releases the item onto it.
        /// </summary>
        private void Drag(StringBuilder output, string itemName, string targetName)
        {
            GameObject item = FindOrSay(output, itemName);
            GameObject target = FindOrSay(output, targetName);
            if (item == null || target == null)
            {
                return;
            }
            UIDragDropItem dragged = item.GetComponentInChildren<UIDragDropItem>();
            if (dragged == null)
            {
                output.AppendLine(PathOf(item) + " cannot be dragged");
                return;
            }
            item = dragged.gameObject;
            string path = "dragged " + PathOf(item) + " to " + PathOf(target);
            item.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
            target.SendMessage("OnDragOver", item, SendMessageOptions.DontRequireReceiver);
            UICamera.hoveredObject = target;
            item.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
            UICamera.hoveredObject = null;
            Wait(SettleSeconds);
            output.AppendLine(path);
        }
    }
}
