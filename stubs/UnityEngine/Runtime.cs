// Stand-in for the Unity engine: the app, time, screen, input, camera, resources, scenes, device
// and logging. What a person would see or hear of them goes to standard output with a tag.
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum SystemLanguage { English, Japanese }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>The folder the PERSISTENT_DATA_PATH setting names, else one under the user's data folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "cat-runner");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>The machine's language: ja is Japanese, anything else English.</summary>
        public static SystemLanguage systemLanguage =>
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ja" ? SystemLanguage.Japanese : SystemLanguage.English;

        /// <summary>
        /// This stub only prints the link under the url tag, while Unity opens it in the browser or
        /// in the app that handles it.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("url", url);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log", message?.ToString());
        public static void LogWarning(object message) => Engine.Print("warning", message?.ToString());
    }

    public static class Time
    {
        public static float deltaTime => Engine.FrameTime;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1080 by 1920 in this stub, while Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    /// <summary>One finger, fed by the host through Engine.Finger.</summary>
    public static class Input
    {
        internal static bool down;
        internal static TouchPhase phase;
        internal static Vector2 position;
        public static int touchCount => down ? 1 : 0;
        public static Touch GetTouch(int index) => new Touch { phase = phase, position = position };
        public static Vector3 mousePosition => position;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public static Camera main
        {
            get
            {
                // Unity returns the first enabled camera tagged MainCamera, but this stub does not
                // check the Camera's enabled flag.
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>A perspective camera looking along +z; z of the point is the depth from the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = p.z * (float)Math.Tan(fieldOfView * Math.PI / 360);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * halfWidth, c.y + (p.y / Screen.height * 2 - 1) * halfHeight, c.z + p.z);
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object =>
            Engine.resources.TryGetValue(path, out Object asset) ? asset as T : null;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This stub always gives true, while Unity reports whether the device can vibrate.
        /// </summary>
        public static bool supportsVibration => true;
    }

    public static class Handheld
    {
        public static void Vibrate() => Engine.Print("vibrate", "");
    }

    /// <summary>Nobody is signed in: every call reports failure.</summary>
    public static class Social
    {
        public static void ReportScore(long score, string board, Action<bool> callback) => callback(false);
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => callback(false);
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the PNG's size from its header.</summary>
        public bool LoadImage(byte[] data)
        {
            // No pixels are decoded and the format is not checked, so any data of 24 bytes or more
            // succeeds, while Unity decodes PNG or JPG data and returns false when it cannot.
            if (data.Length < 24) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank PNG of the screen's size into persistentDataPath at the end of the frame.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            Engine.AtEndOfFrame(() => File.WriteAllBytes(path, BlankPng(Screen.width, Screen.height)));
        }

        static byte[] BlankPng(int width, int height)
        {
            var raw = new byte[(width + 1) * height];
            var pixels = new MemoryStream();
            using (var z = new ZLibStream(pixels, CompressionLevel.Fastest)) z.Write(raw, 0, raw.Length);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
