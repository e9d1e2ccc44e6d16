using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game (or, with "tiles", the tile editor) and runs it from commands typed on standard input.
/// The save lives in GAME_DATA, else in the user's local application data.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string data = Environment.GetEnvironmentVariable("GAME_DATA");
        Application.persistentDataPath = string.IsNullOrEmpty(data) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "knight-runner") : data;
        Directory.CreateDirectory(Application.persistentDataPath);
        Host.Load(args.Length > 0 && args[0] == "tiles");
        Console.WriteLine(Host.Help);
        string line;
        while ((line = Console.ReadLine()) != null && Host.Run(line))
        {
        }
    }
}
