// The start: loads the main scene, runs the player loop and reads typed commands, one a line:
//   Component.Method args   calls the handler on the scene's object, as the UI element wired to it would
//   show path               prints a value as JSON, e.g. show ProjectController.actualProject.name
//   frames N                runs N frames
//   input ...               sets the input state for the next frame (see SetInput)
//   quit                    ends the app
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
        int signIn = 0;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--signin-standin") signIn = int.Parse(args[++i]);
        }
        Start(data);
        if (signIn > 0) SignInStandIn(signIn);
        Console.WriteLine(FirstScreen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            var output = Execute(line);
            if (output != null) Console.WriteLine(output);
        }
        Quit();
        return Runtime.errors.Count == 0 ? 0 : 1;
    }

    // loads the scene and runs frames until the launch fade has ended and the start has settled
    public static void Start(string dataFolder)
    {
        Application.dataFolder = Path.GetFullPath(dataFolder);
        Directory.CreateDirectory(Application.dataFolder);
        Scene.Load();
        var launch = Scene.Get<AppLaunch>();
        for (int i = 0; i < 2000 && launch.LaunchCanvas.activeSelf; i++) Runtime.Frame();
        Settle();
    }

    public static void Quit() => Runtime.Quit();

    // the sign-in stand-in (it always refuses) on 127.0.0.1:port, the sign-in URL's host mapped to it
    public static void SignInStandIn(int port)
    {
        StandIns.SignInStandIn.Start(port);
        UnityWebRequest.hosts[new Uri((string)Value("LoginManager.loginUrl")).Host] = "127.0.0.1:" + port;
    }

    public static string FirstScreen()
    {
        var intro = Scene.Get<Intro>();
        return "version choice " + (intro.VersionUI.activeSelf ? "shown" : "hidden")
            + ", language " + LanguageController.Instance.GetKey()
            + ", sign-in button: " + intro.LoginText.text
            + ", projects: " + ProjectController.Instance.AllProjects.Count;
    }

    // runs frames until the loading tasks settle
    public static void Settle(int minFrames = 3)
    {
        for (int i = 0; i < 3000; i++)
        {
            bool web = UnityWebRequest.inFlight > 0;
            Runtime.Frame();
            bool busy = ProjectController.Instance != null && ProjectController.Instance.taskCounter > 0 || web;
            if (i + 1 >= minFrames && !busy) return;
            if (busy) Thread.Sleep(1);
        }
    }

    public static string Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return null;
        var space = line.IndexOf(' ');
        var head = space < 0 ? line : line.Substring(0, space);
        var rest = space < 0 ? "" : line.Substring(space + 1).Trim();
        try
        {
            switch (head)
            {
                case "show": return Show(rest);
                case "frames":
                    for (int i = int.Parse(rest); i > 0; i--) Runtime.Frame();
                    return null;
                case "input":
                    SetInput(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    return null;
                default:
                    var result = Call(head, rest);
                    Settle();
                    return result is string || result is ValueType ? Json(result) : null;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e is TargetInvocationException t ? t.InnerException : e);
            return null;
        }
    }

    // input key K (pressed and released), input down K / up K (held from / released at the next frame;
    // K a KeyCode name or a mouse button number), input mouse X Y, input axis NAME V, input screen W H
    static void SetInput(string[] w)
    {
        bool button = w.Length > 1 && int.TryParse(w[1], out _);
        switch (w[0])
        {
            case "key": var k = Enum.Parse<KeyCode>(w[1]); Input.keysDown.Add(k); Input.keysUp.Add(k); break;
            case "down" when button: Input.buttons.Add(int.Parse(w[1])); Input.buttonsDown.Add(int.Parse(w[1])); break;
            case "up" when button: Input.buttons.Remove(int.Parse(w[1])); Input.buttonsUp.Add(int.Parse(w[1])); break;
            case "down": Input.keys.Add(Enum.Parse<KeyCode>(w[1])); Input.keysDown.Add(Enum.Parse<KeyCode>(w[1])); break;
            case "up": Input.keys.Remove(Enum.Parse<KeyCode>(w[1])); Input.keysUp.Add(Enum.Parse<KeyCode>(w[1])); break;
            case "mouse": Input.mouse = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0); break;
            case "axis": Input.axes[string.Join(" ", w[1..^1])] = float.Parse(w[^1], CultureInfo.InvariantCulture); break;
            case "screen": Screen.width = int.Parse(w[1]); Screen.height = int.Parse(w[2]); break;
            default: throw new ArgumentException("input " + string.Join(" ", w));
        }
    }

    // the target may be a path (e.g. MenuSwitcher.Buttons[1].onClick.Invoke); a handler's return value is printed
    static object Call(string head, string rest)
    {
        var dot = head.LastIndexOf('.');
        var target = Value(head.Substring(0, dot));
        var name = head.Substring(dot + 1);
        var args = Tokens(rest).ToList();
        var methods = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Where(m => m.Name == name && m.GetParameters().Length >= args.Count
                        && m.GetParameters().Skip(args.Count).All(p => p.IsOptional)).ToList();
        if (methods.Count == 0) throw new MissingMethodException(target.GetType().Name, name);
        foreach (var m in methods.OrderBy(m => m.GetParameters().Length))
        {
            object[] values;
            try
            {
                var ps = m.GetParameters();
                values = ps.Select((p, i) => i < args.Count ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            }
            catch (Exception) { continue; }
            return m.Invoke(target, values);
        }
        throw new ArgumentException("arguments do not fit " + head);
    }

    // whitespace-separated JSON values; a bare word is a string
    static IEnumerable<JToken> Tokens(string text)
    {
        int pos = 0;
        while (pos < text.Length)
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
            if (pos >= text.Length) yield break;
            int end = pos, depth = 0;
            bool quoted = false;
            for (; end < text.Length; end++)
            {
                char c = text[end];
                if (quoted) { if (c == '\\') end++; else if (c == '"') quoted = false; }
                else if (c == '"') quoted = true;
                else if (c == '[' || c == '{') depth++;
                else if (c == ']' || c == '}') depth--;
                else if (char.IsWhiteSpace(c) && depth == 0) break;
            }
            var word = text.Substring(pos, end - pos);
            JToken token;
            try { token = JToken.Parse(word); } catch (JsonReaderException) { token = new JValue(word); }
            yield return token;
            pos = end;
        }
    }

    static object Convert(JToken token, Type type)
    {
        if (type == typeof(string)) return token.Type == JTokenType.String ? (string)token : token.ToString(Formatting.None);
        if (type.IsEnum) return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (int)token);
        if (type == typeof(object[]) || type == typeof(object)) return Plain(token);
        if (token.Type == JTokenType.String && type != typeof(string)) throw new FormatException();
        return token.ToObject(type);
    }

    // JSON arrays as the UI items send them: whole numbers as int, other numbers as float
    static object Plain(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Array: return token.Select(Plain).ToArray();
            case JTokenType.Integer: return (int)token;
            case JTokenType.Float: return (float)token;
            case JTokenType.Boolean: return (bool)token;
            case JTokenType.Null: return null;
            default: return (string)token;
        }
    }

    static object Root(string name)
    {
        var type = Scene.ControllerTypes.FirstOrDefault(t => t.Name == name) ?? typeof(ProjectController).Assembly.GetType(name);
        if (type == null) return null;
        return Scene.Get(type) ?? (object)Object.FindObjectsOfType(type, true).FirstOrDefault();
    }

    public static object Value(string path)
    {
        var parts = path.Split('.');
        return Walk(Root(parts[0]) ?? throw new ArgumentException("no object " + parts[0]), parts.Skip(1));
    }

    // the value at the path's fields, properties, [indices] and component names from an object
    public static object Walk(object value, IEnumerable<string> parts)
    {
        foreach (var part in parts)
        {
            var name = part;
            var index = -1;
            if (part.EndsWith("]"))
            {
                var open = part.IndexOf('[');
                index = int.Parse(part.Substring(open + 1, part.Length - open - 2));
                name = part.Substring(0, open);
            }
            var type = value.GetType();
            var flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy;
            MemberInfo member = (MemberInfo)type.GetField(name, flags) ?? type.GetProperty(name, flags);
            // on an object, a component type name reads that component (e.g. Searcher.ColorList[1].button.ColorFabricButton)
            var go = (value as Component)?.gameObject ?? value as GameObject;
            var ct = member == null && go != null ? Scene.FindType(name) : null;
            if (member == null && ct == null) throw new ArgumentException(type.Name + " has no " + name);
            value = ct != null ? go.GetComponent(ct) : member is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)member).GetValue(value);
            if (index >= 0) value = ((IList)value)[index];
        }
        return value;
    }

    static string Show(string path) => Json(Value(path));

    static string Json(object value) => JsonConvert.SerializeObject(value, new JsonSerializerSettings
    {
        ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        Converters = { new EngineValues() }
    });

    // engine objects print as their name, engine value types as their text
    class EngineValues : JsonConverter
    {
        public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t) || t.Assembly == typeof(Object).Assembly && t.IsValueType && !t.IsEnum && !t.IsPrimitive && t != typeof(Vector3Int);
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            writer.WriteValue(value is Object o ? (o ? o.name : null) : value.ToString());
        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
