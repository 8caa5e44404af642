// The start: loads scene "main" and reads commands from standard input, one a line, until the
// input ends or the game quits. PlayerPrefs are kept in the file given as the first argument
// (player.prefs in the current folder by default).
using System;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Boot(args.Length > 0 ? args[0] : "player.prefs");
        Host.Frames(1);
        string line;
        while (!Runner.quit && (line = Console.ReadLine()) != null)
        {
            Host.Command(line);
        }
    }
}
