using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Starts the game and reads clicks from standard input, a line each: a button's method with its argument
/// (StartGame, Choice 1, ClickTip, ChangeProcess BAR, ChangeAttribute KEY, Over, ClickMask, Quick, ...) or
/// "wait SECONDS". After each line it prints what the screen shows. End of input or Application.Quit ends it.
/// A number as the first argument seeds the game's random rolls, so that a run can be played again.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        if (args.Length > 0)
        {
            UnityEngine.Random.InitState(int.Parse(args[0]));
        }
        Host.Start();
        Host.PrintScreen();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Host.Command(line);
            Host.PrintScreen();
        }
    }
}
