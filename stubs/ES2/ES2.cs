// Replacement for Easy Save 2 (ES2), written for this build: the calls SavedGameData makes.
// Each key is kept as one small text file, <key>.es2, under Application.persistentDataPath,
// so a saved value survives a restart.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ES2
{
    static string PathOf(string key)
    {
        return Path.Combine(Application.persistentDataPath, key + ".es2");
    }

    public static bool Exists(string key)
    {
        return File.Exists(PathOf(key));
    }

    public static T Load<T>(string key)
    {
        string text = File.ReadAllText(PathOf(key));
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    public static void Save<T>(T value, string key)
    {
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(PathOf(key), Convert.ToString(value, CultureInfo.InvariantCulture));
    }

    public static void Delete(string key)
    {
        string path = PathOf(key);
        if (File.Exists(path))
            File.Delete(path);
    }
}
