using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The start: loads the main menu, then plays each typed line as the player's input.
public static class Player
{
    const string Usage = "usage: press BUTTON | click OBJECT | key Tab | axis Horizontal|Vertical VALUE | wait SECONDS | show | quit";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Console.WriteLine(Status());
        string line;
        while (!Engine.Quitted && (line = Console.ReadLine()) != null) Console.WriteLine(Do(line));
        if (!Engine.Quitted) Application.Quit();
    }

    // Plays one command, running at least one frame, and tells what the player sees.
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string arg = string.Join(" ", words.Skip(1)), said = "";
        float value = 0;
        bool number = words.Length > 1 && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        switch (words.FirstOrDefault())
        {
            case "press" when arg != "":
                if (GameObject.Find(arg) != null && Scenes.Buttons.TryGetValue(arg, out Action click)) click();
                else said = "There is no button " + arg + " here.\n";
                Engine.Frame();
                break;
            case "click" when arg != "":
                GameObject target = GameObject.Find(arg);
                if (target != null) Engine.Click(target);
                else said = "There is nothing called " + arg + " here.\n";
                Engine.Frame();
                break;
            case "key" when Enum.TryParse(arg, out KeyCode key):
                Engine.Press(key);
                Engine.Frame();
                break;
            case "axis" when words.Length == 3 && number:
                Engine.Axis(words[1], value);
                Engine.Frame();
                break;
            case "wait" when words.Length == 2 && number && value >= 0:
                Engine.Run(value);
                break;
            case "show":
                Engine.Frame();
                said = Show();
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                return Usage;
        }
        return said + Status();
    }

    // The scene's name and the text of each TextMeshProUGUI in it.
    static string Status() => "[" + Engine.Scene + "] " + string.Join(" | ",
        Engine.Hierarchy().SelectMany(h => Engine.Components(h.obj)).OfType<TextMeshProUGUI>().Select(t => Engine.Name(t) + ": " + t.text));

    static string Show()
    {
        var text = new StringBuilder();
        foreach (var (obj, depth) in Engine.Hierarchy())
        {
            text.Append(' ', 2 * depth).Append(Engine.Name(obj)).Append(' ').Append(obj.transform.position);
            foreach (string held in Engine.Components(obj).Select(Describe).Where(s => s != null)) text.Append(", ").Append(held);
            text.AppendLine();
        }
        return text.ToString();
    }

    static string Describe(Component c) => c switch
    {
        TextMeshProUGUI t => "text \"" + t.text + "\"",
        Renderer r => "colour " + r.material.color,
        Animator a => "IsOpen " + a.GetBool("IsOpen"),
        Slider s => "slider " + s.value,
        LineRenderer l => "line " + string.Join(" to ", Engine.Line(l)),
        Enemy e => "Enemy health " + e.Health,
        MonoBehaviour m => m.GetType().Name,
        _ => null
    };
}
