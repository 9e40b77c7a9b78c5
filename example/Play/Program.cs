/*
 * Loads the scene, clearing saved keys when --delete-all-keys is given, then reads standard input
 * line by line and hands each command to GameScene, printing its reply, until quit or the end of
 * input.
 */
using System;
using System.Linq;
using System.Globalization;

// The start: loads the game's scene and takes typed commands until quit or the end of the input.
public static class Program
{
    const string Commands = "commands: click PATH | drag PATH DY | wait SECONDS | look | quit";

    public static void Main(string[] args)
    {
        GameScene.Load(args.Contains("--delete-all-keys"));
        Console.WriteLine("Scene loaded. " + Commands);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            if (command == "quit") break;
            if (command == "click" && words.Length == 2) Console.WriteLine(GameScene.Click(words[1]));
            else if (command == "drag" && words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float deltaY)) Console.WriteLine(GameScene.Drag(words[1], deltaY));
            else if (command == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) GameScene.Wait(seconds);
            else if (command == "look") Console.Write(GameScene.Look());
            else Console.WriteLine(Commands);
        }
    }
}
