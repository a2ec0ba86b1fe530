/*
 * Runs the game from a text console. It builds the scene for an Android device at API level 30 and
 * passes an optional first argument to LevelOptimizationConfig's HandleResponse. It lets the
 * engine run a tenth of a second and prints the usage. It then reads commands until the game quits
 * or input ends. Perform dispatches each command, mostly as one Engine input call followed by a
 * single frame, and bad arguments print the usage instead of ending the session.
 */
using System;
using System.Globalization;
using CoinRush.Components;
using CoinRush.Components.ABTest;
using UnityEngine;

/// <summary>
/// The start: builds the scene on an Android phone that can vibrate, hands in the split-test group given as the
/// argument as the PSDK would, then plays it from one command a line on standard input.
/// </summary>
public static class Program
{
    private const string Usage = "commands: tap <button> | touch <x> <y> | drag <x> <y> | release | key <KeyCode> | wait <seconds> | show | offline";

    public static void Main(string[] args)
    {
        SceneBuilder scene = SceneBuilder.Build(30);

        if (args.Length > 0)
            LevelOptimizationConfig.Instance.HandleResponse(args[0]);

        Engine.Run(0.1f);
        Console.WriteLine(Usage);

        string line;

        // ReadLine returns null at end of input, which ends the loop; HasQuit is tested first, so
        // no further line is read once the game has quit.
        while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so runs of spaces count as one and a blank line yields no
            // words.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);

            if (words.Length == 0)
                continue;

            Console.WriteLine("> " + line);

            // Missing words raise IndexOutOfRangeException, unparsable numbers FormatException and
            // unknown key names ArgumentException from Enum.Parse; each of these only prints the
            // usage.
            try
            {
                Perform(scene, words);
            }
            catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is ArgumentException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    private static void Perform(SceneBuilder scene, string[] words)
    {
        switch (words[0])
        {
            case "tap":
                // The words after tap are rejoined with single spaces, so "tap Node 0" looks for
                // the button named "Node 0".
                if (!scene.Tap(string.Join(" ", words, 1, words.Length - 1)))
                    Console.WriteLine("no such button on screen");
                break;
            case "touch":
                Engine.FingerDown(Number(words[1]), Number(words[2]));
                Engine.Frame();
                break;
            case "drag":
                Engine.FingerMove(Number(words[1]), Number(words[2]));
                Engine.Frame();
                break;
            case "release":
                Engine.FingerUp();
                Engine.Frame();
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(words[1]));
                Engine.Frame();
                break;
            case "wait":
                Engine.Run(Number(words[1]));
                break;
            case "show":
                Console.WriteLine(scene.Show());
                break;
            case "offline":
                LevelInterfaceManager.Instance.ShowNoInternetConnectionMessage();
                Engine.Frame();
                break;
            default:
                Console.WriteLine(Usage);
                break;
        }
    }

    private static float Number(string text)
    {
        // The invariant culture makes "0.5" mean one half whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
