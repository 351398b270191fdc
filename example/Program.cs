// The host's part, which Unity plays in the game: creates the scene's two objects, runs the engine
// stand-in's frames at about 30 a second until stopped (Ctrl+C) or for the seconds given as the
// argument, then quits.
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;
using ZALDATO;

public static class Program
{
    public static void Main(string[] args)
    {
        double seconds = args.Length > 0 ? double.Parse(args[0], CultureInfo.InvariantCulture) : double.PositiveInfinity;
        bool stopped = false;
        Console.CancelKeyPress += delegate (object sender, ConsoleCancelEventArgs e)
        {
            e.Cancel = true;
            stopped = true;
        };

        new GameObject("Game").AddComponent<Game>();
        new GameObject("GalriTraUtils").AddComponent<GalriTraUtils>();
        Stopwatch clock = Stopwatch.StartNew();
        while (!stopped && clock.Elapsed.TotalSeconds < seconds)
        {
            EngineLoop.RunFrame();
            Thread.Sleep(33);
        }
        EngineLoop.Quit();
    }
}
