/*
 * Starts the game with the pads named on the command line, then runs frames from the commands read
 * on standard input, one a line, until the input ends or the game quits.
 */
using System;
using System.Globalization;
using UnityEngine;

Scenes.Start(args);
string line;
while (!Engine.quit && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    switch (words.Length == 0 ? "" : words[0])
    {
        case "wait":
            for (int i = int.Parse(words[1]); i > 0 && !Engine.quit; i--)
            {
                Engine.Step();
            }
            break;
        case "press":
            Engine.Press(words[1]);
            Engine.Step();
            break;
        case "axis":
            Engine.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture));
            Engine.Step();
            break;
        case "click":
            Scenes.Click(words[1]);
            Engine.Step();
            break;
        case "show":
            Engine.Step();
            Scenes.Show();
            break;
        default:
            Console.WriteLine("Commands: wait N, press BUTTON, axis AXIS VALUE, click Play|Exit, show");
            break;
    }
}
