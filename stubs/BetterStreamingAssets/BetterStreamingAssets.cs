// Stand-in for the BetterStreamingAssets plug-in, which reads the streaming assets packed inside
// the app: here they are plain files under Application.streamingAssetsPath. Paths are relative to
// that folder and begin with "/".
using System;
using System.IO;
using UnityEngine;

public static class BetterStreamingAssets
{
    private static string root;

    /// <summary>Notes the streaming assets folder that later calls read from.</summary>
    public static void Initialize()
    {
        root = Path.GetFullPath(Application.streamingAssetsPath);
    }

    /// <summary>The files of one folder matching the pattern, as "/folder/name" paths, sorted by name.</summary>
    public static string[] GetFiles(string path, string searchPattern)
    {
        string folder = ToFullPath(path);
        string[] names = Directory.GetFiles(folder, searchPattern, SearchOption.TopDirectoryOnly);
        for (int i = 0; i < names.Length; i++)
        {
            names[i] = "/" + Path.GetRelativePath(Root, names[i]).Replace('\\', '/');
        }
        Array.Sort(names, StringComparer.Ordinal);
        return names;
    }

    public static string ReadAllText(string path)
    {
        return File.ReadAllText(ToFullPath(path));
    }

    private static string Root
    {
        get { return root ?? Path.GetFullPath(Application.streamingAssetsPath); }
    }

    private static string ToFullPath(string path)
    {
        return Path.Combine(Root, path.TrimStart('/', '\\'));
    }
}
