// The example: it does the engine's part for the game's scripts. It registers the scenes, starts
// "Main", then takes one command a line from standard input until the input ends.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The builders must be registered before the load: the load looks the scene's builder
            // up by name, and a name with no builder throws.
            Scenes.Register();
            Host.Load("Main");
            // One frame runs before the first command, so the new scene's components have had
            // Start and one Update before anything is clicked or shown.
            Host.Frame();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Repeated spaces give no empty words. A blank line gives no words and is skipped.
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0) Run(words);
            }
        }

        private static void Run(string[] words)
        {
            // arg is "" when only the command word came, but each case that uses it first checks
            // the word count.
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click" when words.Length == 2:
                    // A frame follows the click so that its effects show, such as a scene load,
                    // which only happens at the end of a frame.
                    if (Host.Click(arg)) Host.Frame();
                    else Console.WriteLine("no active button at " + arg);
                    break;
                // Invariant culture makes "540.5" parse on any machine. Pressing only sets the
                // input state, so the scripts see it after a later wait.
                case "press" when words.Length == 3 && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                                                   && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y):
                    Host.Press(x, y);
                    break;
                case "release" when words.Length == 1:
                    Host.Release();
                    break;
                case "wait" when words.Length == 2 && int.TryParse(arg, out int frames):
                    // A count of 0 or below runs no frame.
                    Host.Frame(frames);
                    break;
                case "show" when words.Length == 1:
                    Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
                    foreach (var root in Host.Roots) Show(root.transform, root.name);
                    foreach (var label in Host.Labels) Console.WriteLine("label: " + label);
                    break;
                case "tree" when words.Length == 2:
                    GameObject go = Host.Find(arg);
                    if (go != null && go.activeInHierarchy) Tree(go.transform, 0);
                    else Console.WriteLine("no active object at " + arg);
                    break;
                default:
                    Console.WriteLine("unknown command: " + string.Join(" ", words) + " (click PATH, press X Y, release, wait N, show, tree PATH)");
                    break;
            }
        }

        private static void Show(Transform t, string path)
        {
            // Roots have no parent, so skipping every object that is not activeSelf leaves only
            // objects active in the hierarchy.
            if (!t.gameObject.activeSelf) return;
            Text text = t.GetComponent<Text>();
            if (text != null) Console.WriteLine(path + ": " + text.text);
            Slider slider = t.GetComponent<Slider>();
            // A value of 0.5 prints as "slider 0.50".
            if (slider != null) Console.WriteLine(path + ": slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture));
            foreach (Transform child in t) Show(child, path + "/" + child.name);
        }

        private static void Tree(Transform t, int depth)
        {
            // Each level indents by two spaces, so depth 2 gives four. The position is the world
            // position.
            Console.WriteLine(new string(' ', depth * 2) + t.name + " " + t.position);
            foreach (Transform child in t.Cast<Transform>().Where(c => c.gameObject.activeSelf)) Tree(child, depth + 1);
        }
    }
}
