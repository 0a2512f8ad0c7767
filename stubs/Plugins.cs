// Stand-in for the Unity plug-ins the scripts call: SFB file dialogs (a prompt on the console),
// Vectrosity lines (stored, not drawn), NativeGallery and NativeShare (mobile only) and SimpleScrollSnap.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace SFB
{
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) =>
            OpenFilePanel(title, directory, Filters(extension), multiselect);

        /// <summary>
        /// Unlike SFB, which opens a native dialog, this stub prints the title and filters to the
        /// console and reads the chosen paths from one typed line.
        /// </summary>
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            var answer = Ask(title + (multiselect ? " (paths separated by ';')" : ""), extensions);
            var paths = answer.Split(';').Select(p => p.Trim()).Where(p => p != "").Take(multiselect ? int.MaxValue : 1);
            return paths.Select(p => FullPath(directory, p)).ToArray();
        }

        public static string SaveFilePanel(string title, string directory, string defaultName, string extension)
        {
            var answer = Ask(title + " [" + defaultName + "]", Filters(extension));
            if (answer == "") return "";
            var ext = (extension ?? "").TrimStart('.');
            if (Path.GetExtension(answer) == "" && ext != "") answer += "." + ext;
            return FullPath(directory, answer);
        }

        static ExtensionFilter[] Filters(string extension) =>
            string.IsNullOrEmpty(extension) ? null : new[] { new ExtensionFilter("", extension) };

        static string Ask(string title, ExtensionFilter[] filters)
        {
            var exts = filters?.SelectMany(f => f.Extensions ?? new string[0]).Select(e => "*." + e.TrimStart('.')).ToList();
            Console.WriteLine(title + (exts == null || exts.Count == 0 ? "" : " (" + string.Join(", ", exts) + ")"));
            return Console.ReadLine()?.Trim() ?? "";
        }

        static string FullPath(string directory, string path) =>
            Path.GetFullPath(Path.Combine(string.IsNullOrEmpty(directory) ? Directory.GetCurrentDirectory() : directory, path));
    }
}

namespace Vectrosity
{
    public enum LineType { Continuous, Discrete, Points }

    public enum EndCap { Front, Both, Mirror, Back, None }

    public class VectorLine
    {
        internal static Camera camera3D;
        internal static readonly Dictionary<string, (EndCap cap, float[] values, Texture2D[] textures)> endCaps =
            new Dictionary<string, (EndCap, float[], Texture2D[])>();

        public VectorLine(string name, List<Vector3> points, float width, LineType lineType) : this(name, points, null, width, lineType) { }

        public VectorLine(string name, List<Vector3> points, Texture2D texture, float width, LineType lineType)
        {
            this.name = name; points3 = points; this.texture = texture; lineWidth = width; this.lineType = lineType;
        }

        public string name { get; set; }
        public List<Vector3> points3 { get; set; }
        public Texture2D texture { get; set; }
        public float lineWidth { get; set; }
        public LineType lineType { get; set; }
        public string endCap { get; set; }
        public bool active { get; set; } = true;
        internal bool drawing3DAuto;

        /// <summary>
        /// Vectrosity would then redraw the line every frame; this stub only sets a flag and draws
        /// nothing.
        /// </summary>
        public void Draw3DAuto() => drawing3DAuto = true;

        public static void Destroy(ref VectorLine line)
        {
            if (line != null) { line.active = false; line.drawing3DAuto = false; }
            line = null;
        }

        public static void SetCamera3D(Camera camera) => camera3D = camera;

        public static void SetEndCap(string name, EndCap capType, float offset, params Texture2D[] textures) =>
            endCaps[name] = (capType, new[] { offset }, textures);

        public static void SetEndCap(string name, EndCap capType, float offsetFront, float offsetBack, float scaleFront, float scaleBack, params Texture2D[] textures) =>
            endCaps[name] = (capType, new[] { offsetFront, offsetBack, scaleFront, scaleBack }, textures);
    }
}

namespace DanielLochner.Assets.SimpleScrollSnap
{
    public class SimpleScrollSnap : MonoBehaviour
    {
        public int startingPanel;
        public int CurrentPanel { get; private set; }

        /// <summary>
        /// CurrentPanel takes startingPanel on Start and then stays fixed, as this stub has no
        /// swiping or snapping.
        /// </summary>
        void Start() => CurrentPanel = startingPanel;
    }
}

public static class NativeGallery
{
    public enum Permission { Denied = 0, Granted = 1, ShouldAsk = 2 }

    public delegate void MediaPickCallback(string path);

    /// <summary>
    /// Always returns Denied and never calls the callback, where the plug-in opens the phone's
    /// gallery.
    /// </summary>
    public static Permission GetImageFromGallery(MediaPickCallback callback, string title = "", string mime = "image/*") => Permission.Denied;

    public static void OpenSettings() { }

    public static Texture2D LoadImageAtPath(string imagePath, int maxSize = -1, bool markTextureNonReadable = true, bool generateMipmaps = true, bool linearColorSpace = false)
    {
        if (!File.Exists(imagePath)) return null;
        var tex = new Texture2D(2, 2);
        return tex.LoadImage(File.ReadAllBytes(imagePath)) ? tex : null;
    }
}

public class NativeShare
{
    readonly List<string> files = new List<string>();
    string subject = "";

    /// <summary>
    /// Keeps only the file name and ignores the texture, which NativeShare would save to that file.
    /// </summary>
    public NativeShare AddFile(Texture2D texture, string createdFileName = "Image.png")
    {
        files.Add(createdFileName);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public void Share() => Console.WriteLine("NativeShare: " + subject + ": " + string.Join(", ", files));
}
