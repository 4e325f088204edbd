using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using BitBenderGames;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Plays the engine's part for the game: starts it on the title scene and delivers the player's
// input, one command at a time. Program reads the commands from standard input; the tests call
// the same methods in process.
//
//   click <Component>.<method> [args]    a button wired in the scene: calls that public method
//                                        on the active scene object carrying the component
//   button <GameObject name>             a Button the code wired itself: its onClick
//   tap <x> <y> / longtap <x> <y>        a touch on the farm at grid point x,y (a character
//                                        standing there gets OnMouseDown)
//   drag <x1> <y1> <x2> <y2>             a finger dragged over the farm
//   pointer <down|drag|up> <target> [<x> <y>]
//                                        a finger on a UI element (Component or GameObject name,
//                                        "Name[n]" for the n-th); x y are a grid point
//   wait <seconds>                       frames for that many seconds of real time
//   screen                               the texts that active UI shows
//   quit                                 OnApplicationQuit, then the end
//
// After each command one frame runs.
public static class GameHost
{
    public const string TitleScene = "Title";
    public const string GameScene = "Game";

    // Frames a touch lasts: long-tap progress and drags are spread over them.
    private const int LongTapFrames = 10;
    private const int DragFrames = 5;

    // How far the first drag event moves the finger: a finger pulling an item out of its cell
    // moves a little to the right before it goes where it is going.
    private static readonly Vector2 PullOut = new Vector2(10f, 0f);

    private static GameObject pressed_;
    private static Vector2 pointerPosition_;
    private static bool pointerDragging_;
    // The farm's touch controller that also follows the finger on a UI element, and where that
    // finger's drag began; null when it doesn't.
    private static TouchInputController pointerFarmInput_;
    private static Vector2 pointerDragStart_;

    public static bool HasQuit { get; private set; }

    private static Dictionary<FieldInfo, object> staticsAtStart_;

    // A new process starts the game's classes with their static fields as the code declares them;
    // a second start in the same process (the tests) puts them back so: the values that the
    // static initializers gave, the objects among them made anew.
    private static void ResetGameStatics()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (staticsAtStart_ == null)
        {
            staticsAtStart_ = new Dictionary<FieldInfo, object>();
            foreach (Type type in typeof(SCMainController).Assembly.GetTypes())
            {
                if (type.IsGenericTypeDefinition) continue;
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(statics))
                {
                    if (!field.IsLiteral && !field.IsInitOnly) staticsAtStart_[field] = field.GetValue(null);
                }
            }
            return;
        }
        foreach (KeyValuePair<FieldInfo, object> initial in staticsAtStart_)
        {
            object value = initial.Value;
            if (value != null && !(value is string) && !value.GetType().IsValueType)
            {
                value = Activator.CreateInstance(value.GetType(), true);
            }
            initial.Key.SetValue(null, value);
        }
    }

    // Starts the game afresh on the title scene with its save (SampleGameState.txt and the
    // preferences) in saveDir, on a device without a connection unless online.
    public static void Start(string saveDir, bool online = false)
    {
        ResetGameStatics();
        EngineHost.Reset();
        EngineHost.InternetReachability = online ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
        HasQuit = false;
        pressed_ = null;
        pointerDragging_ = false;
        pointerFarmInput_ = null;
        Directory.CreateDirectory(saveDir);
        EngineHost.PersistentDataPath = Path.GetFullPath(saveDir);
        // The game opens some of its bundled meta JSON (the preset truck orders) by a path
        // relative to the working directory: the player runs in the folder they sit in.
        Directory.SetCurrentDirectory(EngineHost.ResourcesPath);
        EngineHost.BuildScenes.Clear();
        EngineHost.BuildScenes.Add(TitleScene);
        EngineHost.BuildScenes.Add(GameScene);
        EngineHost.SceneBuilder = Scenes.Build;
        Prefabs.RegisterResources();
        EngineHost.LoadScene(TitleScene);
        EngineHost.RunFrame();
    }

    // Carries out one command line and runs a frame; returns what the command itself prints
    // (the game's own log lines go to the console as they happen).
    public static string Command(string line)
    {
        string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        if (HasQuit)
        {
            return "the game has quit\n";
        }
        StringBuilder output = new StringBuilder();
        try
        {
            Run(words, output);
        }
        catch (HostException e)
        {
            output.Append(e.Message).Append('\n');
        }
        if (!HasQuit)
        {
            EngineHost.RunFrame();
        }
        // The game asked to quit (Application.Quit): the player closes, as after quit.
        if (!HasQuit && EngineHost.QuitRequested)
        {
            EngineHost.Quit();
            HasQuit = true;
            output.Append("the game has quit\n");
        }
        return output.ToString();
    }

    private sealed class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }

    private static void Run(string[] words, StringBuilder output)
    {
        switch (words[0])
        {
            case "click":
                Need(words, 2, "click <Component>.<method> [args]");
                Click(words[1], Slice(words, 2));
                break;
            case "button":
                Need(words, 2, "button <GameObject name>");
                PressButton(words[1]);
                break;
            case "tap":
                Need(words, 3, "tap <x> <y>");
                Tap(GridToScreen(Int(words[1]), Int(words[2])), false);
                break;
            case "longtap":
                Need(words, 3, "longtap <x> <y>");
                Tap(GridToScreen(Int(words[1]), Int(words[2])), true);
                break;
            case "drag":
                Need(words, 5, "drag <x1> <y1> <x2> <y2>");
                Drag(GridToScreen(Int(words[1]), Int(words[2])), GridToScreen(Int(words[3]), Int(words[4])));
                break;
            case "pointer":
                Need(words, 3, "pointer <down|drag|up> <Component or GameObject name> [<x> <y>]");
                Pointer(words);
                break;
            case "wait":
                Need(words, 2, "wait <seconds>");
                EngineHost.Run(Float(words[1]));
                break;
            case "screen":
                Screen(output);
                break;
            case "quit":
                EngineHost.Quit();
                HasQuit = true;
                break;
            default:
                throw new HostException("unknown command: " + words[0]);
        }
    }

    private static void Need(string[] words, int count, string usage)
    {
        if (words.Length < count)
        {
            throw new HostException("usage: " + usage);
        }
    }

    private static string[] Slice(string[] words, int from)
    {
        string[] rest = new string[Math.Max(0, words.Length - from)];
        Array.Copy(words, from, rest, 0, rest.Length);
        return rest;
    }

    private static int Int(string s)
    {
        int v;
        if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v))
        {
            throw new HostException("not a whole number: " + s);
        }
        return v;
    }

    private static float Float(string s)
    {
        float v;
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
        {
            throw new HostException("not a number: " + s);
        }
        return v;
    }

    // ---- the farm: grid points and the touch controller ----

    // The screen point of the centre of tile x,y: map_to_screen gives the tile's front corner,
    // the centre is half a tile higher; the farm camera turns it into a screen point.
    public static Vector2 GridToScreen(int x, int y)
    {
        if (GridManager.instance == null || MobileTouchCamera.Instance == null)
        {
            throw new HostException("no farm in this scene");
        }
        Vector2 corner = GridManager.instance.map_to_screen(x, y);
        Vector3 centre = new Vector3(corner.x, corner.y + GridManager.instance.gridCellHeight / 2f, 0f);
        Vector3 screen = MobileTouchCamera.Instance.main.WorldToScreenPoint(centre);
        return new Vector2(screen.x, screen.y);
    }

    private static TouchInputController Touch()
    {
        MobileTouchCamera camera = MobileTouchCamera.Instance;
        TouchInputController input = camera != null ? camera.GetComponent<TouchInputController>() : null;
        if (input == null)
        {
            throw new HostException("no touch controller in this scene");
        }
        return input;
    }

    private static void Tap(Vector2 at, bool longTap)
    {
        TouchInputController input = Touch();
        Deliver(() => input.RaiseFingerDown(at));
        Deliver(() => MouseDown(at));
        EngineHost.RunFrame();
        if (longTap)
        {
            for (int i = 1; i <= LongTapFrames; i++)
            {
                float progress = (float)i / LongTapFrames;
                Deliver(() => input.RaiseLongTapProgress(progress));
                EngineHost.RunFrame();
            }
        }
        Deliver(() => input.RaiseInputClick(at, false, longTap));
        Deliver(() => input.RaiseFingerUp());
    }

    // As the engine does for a finger that goes down on the farm: the first active 2D collider
    // under it (a visitor, the peddler) gets OnMouseDown.
    private static void MouseDown(Vector2 at)
    {
        Vector3 world = MobileTouchCamera.Instance.main.ScreenToWorldPoint(new Vector3(at.x, at.y, 0f));
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Collider2D collider in go.GetComponents<Collider2D>())
            {
                Bounds bounds = collider.bounds;
                if (collider.enabled && bounds.Contains(new Vector3(world.x, world.y, bounds.center.z)))
                {
                    EngineHost.SendMessage(go, "OnMouseDown");
                    return;
                }
            }
        }
    }

    private static void Drag(Vector2 from, Vector2 to)
    {
        TouchInputController input = Touch();
        Deliver(() => input.RaiseFingerDown(from));
        EngineHost.RunFrame();
        Deliver(() => input.RaiseDragStart(from, false));
        for (int i = 1; i <= DragFrames; i++)
        {
            Vector2 current = Vector2.Lerp(from, to, (float)i / DragFrames);
            Deliver(() => input.RaiseDragUpdate(from, current, Vector3.zero));
            EngineHost.RunFrame();
        }
        Deliver(() => input.RaiseDragStop(to, Vector3.zero));
        Deliver(() => input.RaiseFingerUp());
    }

    // An exception in an input handler is logged, as the engine does, and play goes on.
    private static void Deliver(Action raise)
    {
        try
        {
            raise();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    // ---- buttons and wired methods ----

    private static void Click(string target, string[] args)
    {
        int dot = target.LastIndexOf('.');
        if (dot <= 0 || dot == target.Length - 1)
        {
            throw new HostException("usage: click <Component>.<method> [args]");
        }
        string typeName = target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        Component component = FindComponent(typeName);
        MethodInfo method = null;
        object[] values = null;
        foreach (MethodInfo m in component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
        {
            if (m.Name != methodName)
            {
                continue;
            }
            object[] converted = Convert(m.GetParameters(), args);
            if (converted != null)
            {
                method = m;
                values = converted;
                break;
            }
        }
        if (method == null)
        {
            throw new HostException(typeName + " has no public method " + methodName + " taking " + args.Length + " argument(s) of those values");
        }
        try
        {
            method.Invoke(component, values);
        }
        catch (TargetInvocationException e)
        {
            // As the engine does for an exception in a listener: logged, and play goes on.
            Debug.LogException(e.InnerException ?? e);
        }
    }

    private static Component FindComponent(string name)
    {
        string baseName;
        int index;
        SplitIndex(name, out baseName, out index);
        List<Component> found = new List<Component>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            foreach (Component c in go.GetComponents<Component>())
            {
                if (IsOfType(c, baseName) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                {
                    found.Add(c);
                }
            }
        }
        if (found.Count <= index)
        {
            throw new HostException("no active " + name + " in the scene");
        }
        return found[index];
    }

    private static bool IsOfType(Component c, string typeName)
    {
        for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            if (t.Name == typeName)
            {
                return true;
            }
        }
        return false;
    }

    // "Name[2]" is the third of that name; "Name" the first.
    private static void SplitIndex(string name, out string baseName, out int index)
    {
        baseName = name;
        index = 0;
        int open = name.LastIndexOf('[');
        if (open > 0 && name.EndsWith("]"))
        {
            baseName = name.Substring(0, open);
            index = Int(name.Substring(open + 1, name.Length - open - 2));
        }
    }

    // The arguments converted to the parameters' types, or null when they don't fit; missing
    // trailing arguments take the parameters' defaults.
    private static object[] Convert(ParameterInfo[] parameters, string[] args)
    {
        if (args.Length > parameters.Length)
        {
            return null;
        }
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++)
        {
            if (i >= args.Length)
            {
                if (!parameters[i].HasDefaultValue)
                {
                    return null;
                }
                values[i] = parameters[i].DefaultValue;
                continue;
            }
            object v;
            if (!TryConvert(args[i], parameters[i].ParameterType, out v))
            {
                return null;
            }
            values[i] = v;
        }
        return values;
    }

    private static bool TryConvert(string s, Type type, out object value)
    {
        value = null;
        CultureInfo inv = CultureInfo.InvariantCulture;
        if (type == typeof(string))
        {
            value = s;
            return true;
        }
        if (type.IsEnum)
        {
            try
            {
                value = Enum.Parse(type, s);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        if (type == typeof(bool))
        {
            bool b;
            if (!bool.TryParse(s, out b))
            {
                return false;
            }
            value = b;
            return true;
        }
        if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(float) || type == typeof(double))
        {
            double d;
            if (!double.TryParse(s, NumberStyles.Float, inv, out d))
            {
                return false;
            }
            if ((type == typeof(int) || type == typeof(long) || type == typeof(short)) && d != Math.Floor(d))
            {
                return false;
            }
            value = System.Convert.ChangeType(d, type, inv);
            return true;
        }
        return false;
    }

    private static void PressButton(string name)
    {
        string baseName;
        int index;
        SplitIndex(name, out baseName, out index);
        List<Button> found = new List<Button>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go.name == baseName && go.activeInHierarchy)
            {
                Button b = go.GetComponent<Button>();
                if (b != null)
                {
                    found.Add(b);
                }
            }
        }
        if (found.Count <= index)
        {
            throw new HostException("no active button " + name + " in the scene");
        }
        Button button = found[index];
        if (!button.isActiveAndEnabled || !button.interactable)
        {
            throw new HostException("button " + name + " does not take clicks now");
        }
        PointerEventData data = new PointerEventData();
        data.position = UiScreenPoint(button.gameObject);
        data.pointerEnter = button.gameObject;
        button.OnPointerClick(data);
    }

    // ---- a finger on a UI element ----

    // As the event system does: the finger goes to the UI element it pressed.
    private static void Pointer(string[] words)
    {
        string phase = words[1];
        // A finger already down stays on its object, even when that object hides meanwhile.
        GameObject target = phase != "down" && pressed_ != null && Names(pressed_, words[2]) ? pressed_ : FindTarget(words[2]);
        bool hasPoint = words.Length >= 5;
        Vector2 point = hasPoint ? GridToScreen(Int(words[3]), Int(words[4])) : Vector2.zero;
        switch (phase)
        {
            case "down":
                Press(target);
                break;
            case "drag":
                if (!hasPoint)
                {
                    throw new HostException("usage: pointer drag <target> <x> <y>");
                }
                if (pressed_ != target)
                {
                    Press(target);
                }
                if (!pointerDragging_)
                {
                    pointerDragging_ = true;
                    Send<IBeginDragHandler>(target, h => h.OnBeginDrag(Data(target, Vector2.zero)));
                    pointerDragStart_ = pointerPosition_;
                    pointerFarmInput_ = FarmInputFollowing(target);
                    if (pointerFarmInput_ != null)
                    {
                        Deliver(() => pointerFarmInput_.RaiseDragStart(pointerDragStart_, false));
                    }
                    EngineHost.RunFrame();
                    MovePointer(target, pointerPosition_ + PullOut);
                }
                MovePointer(target, point);
                break;
            case "up":
                if (pressed_ != target)
                {
                    Press(target);
                }
                if (hasPoint && pointerDragging_)
                {
                    MovePointer(target, point);
                }
                // As the event system does on a release: pointer up first, then the end of the drag.
                Send<IPointerUpHandler>(target, h => h.OnPointerUp(Data(target, Vector2.zero)));
                if (pointerDragging_)
                {
                    Send<IEndDragHandler>(target, h => h.OnEndDrag(Data(target, Vector2.zero)));
                }
                if (pointerFarmInput_ != null)
                {
                    TouchInputController input = pointerFarmInput_;
                    Vector2 at = pointerPosition_;
                    Deliver(() => input.RaiseDragStop(at, Vector3.zero));
                    Deliver(() => input.RaiseFingerUp());
                }
                pressed_ = null;
                pointerDragging_ = false;
                pointerFarmInput_ = null;
                break;
            default:
                throw new HostException("usage: pointer <down|drag|up> <Component or GameObject name> [<x> <y>]");
        }
    }

    private static void Press(GameObject target)
    {
        pressed_ = target;
        pointerDragging_ = false;
        pointerPosition_ = UiScreenPoint(target);
        Send<IPointerDownHandler>(target, h => h.OnPointerDown(Data(target, Vector2.zero)));
    }

    private static void MovePointer(GameObject target, Vector2 to)
    {
        Vector2 delta = to - pointerPosition_;
        pointerPosition_ = to;
        Send<IDragHandler>(target, h => h.OnDrag(Data(target, delta)));
        if (pointerFarmInput_ != null)
        {
            TouchInputController input = pointerFarmInput_;
            Vector2 start = pointerDragStart_;
            Deliver(() => input.RaiseDragUpdate(start, to, Vector3.zero));
        }
        EngineHost.RunFrame();
    }

    // As on a device, the farm's touch controller sees a finger dragged over UI too (so an item
    // pulled out of a shop cell follows it onto the farm), unless the finger is on the attribute
    // window, which locks the farm's input for its own fingers (the scene wires its
    // SetInputOnLockedArea), so a tool dragged from it moves neither the camera nor the farm.
    private static TouchInputController FarmInputFollowing(GameObject target)
    {
        MobileTouchCamera camera = MobileTouchCamera.Instance;
        if (camera == null || target.GetComponentInParent<SCAttributeWindow>() != null)
        {
            return null;
        }
        return camera.GetComponent<TouchInputController>();
    }

    private static PointerEventData Data(GameObject target, Vector2 delta)
    {
        PointerEventData data = new PointerEventData();
        data.position = pointerPosition_;
        data.delta = delta;
        data.pointerEnter = target;
        data.pressEventCamera = null;
        return data;
    }

    // As the event system does: the event goes to the first object up from the target that
    // handles it, to every handler on that object.
    private static void Send<T>(GameObject target, Action<T> call) where T : class
    {
        for (Transform t = target.transform; t != null; t = t.parent)
        {
            List<T> handlers = new List<T>();
            foreach (Component c in t.gameObject.GetComponents<Component>())
            {
                T h = c as T;
                if (h != null && (!(c is Behaviour) || ((Behaviour)c).isActiveAndEnabled))
                {
                    handlers.Add(h);
                }
            }
            if (handlers.Count == 0)
            {
                continue;
            }
            foreach (T h in handlers)
            {
                try
                {
                    call(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            return;
        }
    }

    // A GameObject by name, else the object of a component by its type name; "Name[n]" is the
    // n-th (from 0) of several.
    private static GameObject FindTarget(string name)
    {
        string baseName;
        int index;
        SplitIndex(name, out baseName, out index);
        List<GameObject> named = new List<GameObject>();
        foreach (GameObject go in EngineHost.AllObjects)
        {
            if (go.name == baseName && go.activeInHierarchy)
            {
                named.Add(go);
            }
        }
        if (named.Count > index)
        {
            return named[index];
        }
        return FindComponent(name).gameObject;
    }

    private static bool Names(GameObject go, string name)
    {
        string baseName;
        int index;
        SplitIndex(name, out baseName, out index);
        if (go.name == baseName)
        {
            return true;
        }
        foreach (Component c in go.GetComponents<Component>())
        {
            if (IsOfType(c, baseName))
            {
                return true;
            }
        }
        return false;
    }

    // UI sits on an overlay canvas: its world position is its screen position.
    private static Vector2 UiScreenPoint(GameObject go)
    {
        Vector3 p = go.transform.position;
        return new Vector2(p.x, p.y);
    }

    // ---- what the screen shows ----

    private static void Screen(StringBuilder output)
    {
        foreach (GameObject root in EngineHost.RootObjects)
        {
            ListTexts(root.transform, root.name, output);
        }
    }

    private static void ListTexts(Transform t, string path, StringBuilder output)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        foreach (Text text in t.GetComponents<Text>())
        {
            if (text.enabled && text.text.Length > 0)
            {
                output.Append(path).Append(": ").Append(text.text.Replace("\n", "\\n")).Append('\n');
            }
        }
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            ListTexts(child, path + "/" + child.name, output);
        }
    }
}
