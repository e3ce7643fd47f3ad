// Player: `dotnet run --project Player [frames]` starts the game as the Unity player would and runs it until
// Application.Quit, or for the number of frames given.
using System;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        int frames = args.Length > 0 ? int.Parse(args[0]) : int.MaxValue;
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Player: scene " + scene.name + " loaded");
        Host.Boot();
        int run = Host.Run(frames);
        Console.WriteLine("Player: " + run + " frames");
        return 0;
    }
}
