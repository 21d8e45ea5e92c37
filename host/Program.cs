// The start: does Unity's part. Registers the two scenes, loads "Main", then reads the player's
// commands from standard input, one a line, until its end:
//   wait S      run S seconds
//   tap         press and release at the screen centre
//   hold S      press at the screen centre, run S seconds, release
//   drag DX     press at the screen centre, move DX pixels sideways in half a second, release
//   click NAME  invoke the onClick of the active object NAME's Button, if interactable
//   key NAME    press a key (a KeyCode name such as Escape) for one frame
//   look        print the current board and the text of every active Text under the canvas
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Main");
        string line;
        while ((line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Command(string line)
    {
        string[] parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0)
            return;
        Console.WriteLine("> " + line.Trim());
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                Engine.Run(Number(arg));
                break;
            case "tap":
                Hold(0);
                break;
            case "hold":
                Hold(Number(arg));
                break;
            case "drag":
                Drag(Number(arg));
                break;
            case "click":
                Click(arg);
                break;
            case "key":
                if (Enum.TryParse(arg, true, out KeyCode key))
                {
                    Engine.PressKey(key);
                    Engine.Step();
                }
                else
                    Console.WriteLine("no key " + arg);
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown command: " + parts[0]);
                break;
        }
    }

    static float Number(string text) =>
        float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : 0f;

    /// <summary>Press for one frame plus the given seconds, then release for one frame.</summary>
    static void Hold(float seconds)
    {
        Engine.SetMouseButton(true);
        Engine.Step();
        Engine.Run(seconds);
        Engine.SetMouseButton(false);
        Engine.Step();
    }

    static void Drag(float dx)
    {
        Vector3 start = Engine.mousePosition;
        Engine.SetMouseButton(true);
        Engine.Step();
        for (int i = 1; i <= 30; i++)
        {
            Engine.mousePosition = start + new Vector3(dx * i / 30f, 0, 0);
            Engine.Step();
        }
        Engine.SetMouseButton(false);
        Engine.Step();
        Engine.mousePosition = start;
    }

    static void Click(string name)
    {
        GameObject go = GameObject.Find(name);
        Button button = go != null ? go.GetComponent<Button>() : null;
        if (button == null)
            Console.WriteLine("no active button " + name);
        else if (!button.interactable)
            Console.WriteLine(name + " is not interactable now");
        else
        {
            button.onClick.Invoke();
            Engine.Step();
        }
    }

    static void Look()
    {
        Console.WriteLine("board: " + BoardManager.Instance.CurrentBoard);
        Canvas canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
        foreach (Text text in canvas.GetComponentsInChildren<Text>())
            if (text.enabled && text.text != "")
                Console.WriteLine("  " + text.name + ": " + text.text);
    }
}
