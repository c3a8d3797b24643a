// The start: registers the scenes, loads Splash, then runs the typed commands from standard input.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        GameScenes.Register();
        SceneManager.LoadScene("Splash");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            Console.WriteLine("> " + line);
            if (!Commands.Execute(line, true)) break;
        }
    }
}
