// The console host: does the engine's host part for the game and no more. It registers the scenes,
// starts scene 0 and runs frames of the engine stand-in on the commands typed on standard input
// (see README.md), until the input ends or the game asks to quit.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    static readonly string[] AxisNames = { "Horizontal", "Vertical", "Mouse X", "Mouse Y" };

    public static void Main()
    {
        Scenes.Register();
        Host.Start(0);
        string line;
        while (!Host.QuitAsked && (line = Console.ReadLine()) != null)
            Run(line);
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return;
        string rest = string.Join(" ", words.Skip(1)), name = string.Join(" ", words.Skip(1).SkipLast(1));
        bool number = float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float value);
        switch (words[0])
        {
            case "frames" when number:
                for (int i = 0; i < value && !Host.QuitAsked; i++)
                    Host.Frame();
                return;
            case "axis" when number && AxisNames.Contains(name):
                Host.Axes[name] = value;
                return;
            case "key" when Enum.TryParse(rest, out KeyCode key) && Enum.IsDefined(key):
                Host.Keys.Add(key);
                return;
            case "mouse" when rest == "down" || rest == "up":
                Host.MouseHeld = rest == "down";
                return;
            case "click" when Find<Button>(rest) is Button button:
                button.onClick();
                return;
            case "slider" when number && Find<Slider>(name) is Slider slider:
                slider.value = value;
                return;
            case "show" when rest == "":
                foreach (var o in Host.Objects.Where(o => o.activeInHierarchy))
                {
                    string text = o.GetComponent<Text>()?.text ?? o.GetComponent<TMP_Text>()?.text;
                    var image = o.GetComponent<Image>();
                    Console.WriteLine($"  {o.name} {o.transform.position}" + (text != null ? $" \"{text}\"" : "")
                        + (image != null ? $" alpha {Math.Max(0, image.color.a):F2}" : ""));
                }
                return;
        }
        Console.WriteLine($"Unknown command or name: {line.Trim()}");
    }

    // The component on an active object of that name in the current scene.
    public static T Find<T>(string name) where T : class =>
        Host.Objects.Where(o => o.activeInHierarchy && o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);
}
