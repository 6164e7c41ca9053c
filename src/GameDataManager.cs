/*
 * Keeps string values per file name as key=value lines in persistentDataPath under the file name
 * plus ".txt". Each get reads the whole file again, and each set reads it, changes one key and
 * rewrites every line, so nothing is cached between calls and values survive restarts.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// String values kept per file in persistentDataPath, one key=value a line, written on each set.
/// </summary>
public static class GameDataManager
{
    public static string GetSerializeData(string file, string key, string defaultValue)
    {
        string value;
        return Load(file).TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void SetSerializeData(string file, string key, string value)
    {
        Dictionary<string, string> data = Load(file);
        data[key] = value;
        Directory.CreateDirectory(Application.persistentDataPath);
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in data)
        {
            lines.Add(pair.Key + "=" + pair.Value);
        }
        File.WriteAllLines(PathOf(file), lines);
    }

    private static Dictionary<string, string> Load(string file)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        if (File.Exists(PathOf(file)))
        {
            foreach (string line in File.ReadAllLines(PathOf(file)))
            {
                int split = line.IndexOf('=');
                // Requiring split > 0 skips lines without '=' and lines whose key would be empty.
                // The value keeps any later '=', so "a=b=c" stores "b=c" under "a".
                if (split > 0)
                {
                    data[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
        }
        return data;
    }

    private static string PathOf(string file)
    {
        return Path.Combine(Application.persistentDataPath, file + ".txt");
    }
}
