using System;
using ServerStandIn;
using UnityEngine;

// The start: does the engine's part (the server stand-in and the frame loop) and runs until Application.Quit.
public static class Program
{
    public static void Main(string[] args)
    {
        var server = new GameServer();
        server.Start();
        Console.WriteLine("server stand-in at " + server.BaseUrl);
        while (!FrameLoop.QuitRequested)
        {
            FrameLoop.Step();
            System.Threading.Thread.Sleep(33);
        }
        server.Stop();
    }
}
