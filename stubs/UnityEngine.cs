// Stand-in for the Unity engine: only the members the game's scripts call. There is no renderer;
// GUI.Label prints its rect and text to the console, and the example plays the engine's part.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class Application
    {
        public static string dataPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "Persistent");
    }

    public class Object
    {
        /// <summary>
        /// The body is empty, whereas Unity keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public class TextAsset : Object
    {
        public byte[] bytes;
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
    }

    public class Resources
    {
        /// <summary>Finds Assets/Resources/&lt;path&gt;.&lt;any extension&gt;, or returns null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full)) : null;
            return file == null ? null : new TextAsset { bytes = File.ReadAllBytes(file) };
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class MonoBehaviour : Component { }

    public class GameObject : Object
    {
        List<Component> components = new List<Component>();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            Call(component, "Awake");
            return component;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>Calls the named method on every component that has one, as Unity does.</summary>
        public void SendMessage(string methodName)
        {
            foreach (Component component in components.ToArray())
            {
                Call(component, methodName);
            }
        }

        static void Call(Component component, string methodName)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, null);
            }
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white { get { return new Color { r = 1, g = 1, b = 1, a = 1 }; } }
    }

    public enum TextAnchor { MiddleRight }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
        public TextAnchor alignment;
    }

    public class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style)
        {
            Console.WriteLine("GUI.Label at ({0}, {1}, {2}, {3}): {4}", position.x, position.y, position.width, position.height, text);
        }
    }

    public class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public struct NetworkPlayer
    {
        /// <summary>This machine's own local IPv4 address.</summary>
        public string ipAddress
        {
            get
            {
                var addresses = NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Where(a => a.Address.AddressFamily == AddressFamily.InterNetwork);
                return addresses.Select(a => a.Address.ToString()).FirstOrDefault() ?? "127.0.0.1";
            }
        }
    }

    public class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public class AndroidJavaObject { }
}
