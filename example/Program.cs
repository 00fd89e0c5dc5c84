using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: registers the game's scenes with the engine stand-in, loads the first one and hands the
/// engine standard input, one device event a line (see README). The argument `scurf` brings the
/// patient whose mouth also has scurf.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        GameScenes.Register(Array.IndexOf(args, "scurf") >= 0);
        SceneManager.LoadScene("MainMenu");
        Engine.Run(Console.In, Console.Out);
    }
}
