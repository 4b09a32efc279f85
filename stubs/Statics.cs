// Stand-in for Unity's static services and attributes (UnityEngine). PlayerPrefs keeps its keys in
// PlayerPrefs.txt in the working directory, so saved values survive a restart as Unity's do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Engine.Assets.TryGetValue(path, out var asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static float Range(float min, float max)
        {
            // max is never returned here, since NextDouble stays below 1; Unity's float Range
            // includes max.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public enum KeyCode { Escape, Space }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.KeysDown.Contains(key);
        }
    }

    public static class Application
    {
        public static int targetFrameRate;

        public static void Quit()
        {
            Engine.HasQuit = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= System.IO.File.Exists(File)
            ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            // Every SetInt and DeleteAll rewrites the file at once; Unity writes PlayerPrefs to
            // disk on PlayerPrefs.Save or when the application quits.
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save()
        {
            System.IO.File.WriteAllLines(File, Prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }
}
