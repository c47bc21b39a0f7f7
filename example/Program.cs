/*
 * Runs the game from the console. Once the scene builders are registered and scene 0 is loaded,
 * each typed line is split into words and passed to Run. Run can advance frames, queue a key, load
 * a scene, print the active controls, or set a slider or toggle. Any other first word calls that
 * public method on the current scene's script through reflection. A failing command prints its
 * error and the loop goes on; the loop ends at end of input, on a "quit" line (spaces around it
 * allowed), or once Application.Quit has been called.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Plays the Unity host: registers the scenes, loads the menu, then reads typed lines (see README).
public static class Program
{
    public static void Main()
    {
        // Register must run before Load, because Load looks the builder up by level number and an
        // unregistered number throws KeyNotFoundException.
        Scenes.Register();
        Engine.Load(0);
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            try
            {
                Run(words);
            }
            catch (Exception error)
            {
                // A missing word (IndexOutOfRangeException), a bad number or an unknown name all
                // land here, so one bad line never stops the session.
                Console.WriteLine("? " + line + ": " + error.Message);
            }
        }
    }

    static void Run(string[] words)
    {
        switch (words[0])
        {
            case "frames":
                // Stops early if a frame called Application.Quit; for example, "frames 90" is
                // three seconds of game time at 30 frames a second while the time scale is 1.
                for (int left = int.Parse(words[1]); left > 0 && !Engine.quitRequested; left--)
                {
                    Engine.Frame();
                }
                break;
            case "key":
                // The word must match a KeyCode member name, as in "key Escape"; the key then
                // reads as down for the next frame only.
                Engine.Press(Enum.Parse<KeyCode>(words[1]));
                break;
            case "load":
                Engine.Load(int.Parse(words[1]));
                break;
            case "show":
                Show();
                break;
            case "set":
                // The second word names a public field of the scene's script; a Slider takes an
                // invariant-culture float, which the Slider clamps to 0 to 1, and anything else is
                // cast to Toggle and takes true or false.
                object control = Field(Script(), words[1]);
                if (control is Slider slider)
                {
                    slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                }
                else
                {
                    ((Toggle)control).isOn = bool.Parse(words[2]);
                }
                break;
            default:
                // Only the second word is passed on, and with no second word it is null, which a
                // parameter of value type cannot be converted from.
                Tap(Script(), words[0], words.Skip(1).FirstOrDefault());
                break;
        }
    }

    // The scene's script: MainMenu in the menu, VehicleCamera in the game.
    static MonoBehaviour Script()
    {
        return Application.loadedLevel == 0 ? UnityEngine.Object.FindObjectOfType<MainMenu>() : UnityEngine.Object.FindObjectOfType<VehicleCamera>();
    }

    // A tap on a control wired to that public method; a Toggle argument names the script's field
    // holding it, and the tap flips it first.
    public static void Tap(MonoBehaviour script, string method, string argument)
    {
        MethodInfo tapped = script.GetType().GetMethod(method) ?? throw new MissingMethodException(script.GetType().Name, method);
        // Every parameter gets the same argument string; for a float parameter, "0.5" becomes
        // 0.5f, while for a Toggle parameter the string is instead a field name whose toggle is
        // flipped and passed.
        object[] arguments = tapped.GetParameters().Select(p => p.ParameterType == typeof(Toggle)
            ? Flip((Toggle)Field(script, argument))
            : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // DoNotWrapExceptions lets the method's own exception reach Main unwrapped, so its own
        // message is printed rather than a TargetInvocationException's.
        tapped.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null);
    }

    // The control held in that public field of the script.
    static object Field(MonoBehaviour script, string name)
    {
        // GetField returns null for a name that is not a public field, so GetValue then throws
        // NullReferenceException.
        return script.GetType().GetField(name).GetValue(script);
    }

    static Toggle Flip(Toggle toggle)
    {
        toggle.isOn = !toggle.isOn;
        return toggle;
    }

    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel);
        // Lists objects in creation order, skipping any whose own flag or any parent's flag is
        // off; an object with several control kinds prints one line for each.
        foreach (GameObject shown in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            Text text = shown.GetComponent<Text>();
            Image image = shown.GetComponent<Image>();
            Slider slider = shown.GetComponent<Slider>();
            Toggle toggle = shown.GetComponent<Toggle>();
            if (text != null)
            {
                Console.WriteLine(shown.name + ": \"" + text.text + "\" " + text.color);
            }
            if (image != null)
            {
                Console.WriteLine(shown.name + ": image " + image.color + " fill " + image.fillAmount.ToString("F2", CultureInfo.InvariantCulture) + (image.sprite != null ? " " + image.sprite.name : ""));
            }
            if (slider != null)
            {
                Console.WriteLine(shown.name + ": slider " + slider.value.ToString("F2", CultureInfo.InvariantCulture));
            }
            if (toggle != null)
            {
                Console.WriteLine(shown.name + ": toggle " + (toggle.isOn ? "on" : "off"));
            }
        }
        // FindObjectOfType skips inactive objects, so the car line is printed only while an active
        // car exists, which is in the game scene.
        VehicleControl car = UnityEngine.Object.FindObjectOfType<VehicleControl>();
        if (car != null)
        {
            Console.WriteLine("car: speed " + car.speed.ToString("F1", CultureInfo.InvariantCulture) + " km/h at " + car.transform.position);
        }
    }
}
