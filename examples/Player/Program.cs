// The host: plays the game headless on the stand-in engine, one command a line from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Path.GetTempPath(), "zendara-data");
        int seed = 0, width = 1370, height = 768;
        // Options are read as name and value pairs. A name at the end with no value after it is
        // dropped, so "--seed 5 --data" sets only the seed to 5.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--data": data = args[i + 1]; break;
                case "--seed": seed = int.Parse(args[i + 1]); break;
                case "--screen":
                    // A value such as "800x600" splits at 'x' into width 800 and height 600.
                    var size = args[i + 1].Split('x');
                    width = int.Parse(size[0]);
                    height = int.Parse(size[1]);
                    break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
        }
        // The data folder is created before Host.Reset receives it.
        Directory.CreateDirectory(data);
        Host.Reset(data, seed, width, height);
        Host.LoadScene("StartScene");

        string line;
        // Reading stops at the end of input or once Host.Quit is set, and Main then returns 0.
        while (!Host.Quit && (line = Console.ReadLine()) != null)
        {
            // Everything from the first '#' on is ignored. For example, "click Start # go" leaves
            // the words click and Start.
            int hash = line.IndexOf('#');
            var words = (hash >= 0 ? line.Substring(0, hash) : line).Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // The words after the command are joined with single spaces, so "click  Main  Menu"
            // passes "Main Menu".
            string rest = words.Length > 1 ? string.Join(" ", words, 1, words.Length - 1) : "";
            switch (words[0])
            {
                case "quit": return 0;
                case "wait": Host.Wait(Number(words[1])); break;
                case "frames": Host.Frames(int.Parse(words[1])); break;
                case "click": Host.Click(rest); break;
                // Any second word other than up or down is treated as a move, with x and y taken
                // from the third and fourth words.
                case "touch":
                    if (words[1] == "up")
                    {
                        Host.TouchUp();
                    }
                    else if (words[1] == "down")
                    {
                        Host.TouchDown(Number(words[2]), Number(words[3]));
                    }
                    else
                    {
                        Host.TouchMove(Number(words[2]), Number(words[3]));
                    }
                    break;
                case "key": Host.Key(words[1]); break;
                case "keydown": Host.KeyDown(words[1]); break;
                case "keyup": Host.KeyUp(words[1]); break;
                case "drag": Host.Drag(words[1], Number(words[2])); break;
                case "show": Host.Output.Write(Host.Show()); break;
                case "where": Host.Output.WriteLine(Host.Where(rest)); break;
                default: Host.Output.WriteLine("unknown command: " + words[0]); break;
            }
        }
        return 0;
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
