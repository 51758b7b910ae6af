// The host's part of a start: builds scene 0, then turns typed commands into clicks and frames,
// printing after each command what it changed on the screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// This is the console front end. The screen is the list of lines Screen makes from enabled
    /// components, and changes are shown as differences between two such lists.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scene.Start();
            // The whole screen is printed once, and after that only differences are printed.
            List<string> shown = Screen();
            Console.WriteLine(string.Join(Environment.NewLine, shown));
            string line;
            // The loop stops at end of input or at a line that reads quit once spaces are trimmed.
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                string error = Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                // A failed command leaves shown as it was, so the next difference is still taken
                // against the last printed screen.
                if (error != null)
                {
                    Console.WriteLine(error);
                    continue;
                }
                List<string> now = Screen();
                // Lines present before but gone now print with a minus, and new lines print with a
                // plus. For example, a line shown twice before and once now prints one minus.
                foreach (string gone in Minus(shown, now)) Console.WriteLine("- " + gone);
                foreach (string added in Minus(now, shown)) Console.WriteLine("+ " + added);
                shown = now;
            }
        }

        // Runs one command; a wrong one changes nothing and returns what was wrong.
        public static string Command(string[] words)
        {
            // An empty or blank line splits into no words and gets the usage text.
            if (words.Length == 0) return "commands: click NAME [N], slide NAME VALUE, wait SECONDS, screen, quit";
            float number = 0;
            int nth = 1;
            switch (words[0])
            {
                // With no count, nth stays 1. A given count must parse as a positive integer, or
                // the case fails and the command is rejected.
                case "click" when words.Length == 2 || (words.Length == 3 && int.TryParse(words[2], out nth) && nth > 0):
                    // The count is 1-based over the enabled buttons with that name, so "click Home
                    // 2" takes the second. Too few matches give null.
                    Button button = Shown<Button>(words[1]).ElementAtOrDefault(nth - 1);
                    if (!button) return $"no button {words[1]} {nth} on the screen";
                    button.onClick.Invoke();
                    Frames.Step();
                    return null;
                // The value is parsed with the invariant culture, so 0.5 works on every machine
                // while 0,5 fails.
                case "slide" when words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out number):
                    Slider slider = Shown<Slider>(words[1]).FirstOrDefault();
                    if (!slider) return $"no slider {words[1]} on the screen";
                    slider.value = number;
                    Frames.Step();
                    return null;
                // Negative or unparsable seconds fall through to the not-a-command reply.
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number) && number >= 0:
                    Frames.Run(number);
                    return null;
                case "screen":
                    Console.WriteLine(string.Join(Environment.NewLine, Screen()));
                    return null;
            }
            return $"not a command: {string.Join(" ", words)} (click NAME [N], slide NAME VALUE, wait SECONDS, screen, quit)";
        }

        /// <summary>
        /// Returns every enabled component of type T whose object has that name, anywhere in the
        /// loaded objects.
        /// </summary>
        static IEnumerable<T> Shown<T>(string name) where T : Behaviour
        {
            return UnityEngine.Object.FindObjectsOfType<T>().Where(c => c.enabled && c.name == name);
        }

        // What is shown: texts, buttons, sliders, images with a sprite or a fill, and sprites.
        public static List<string> Screen()
        {
            var lines = new List<string>();
            foreach (Behaviour c in UnityEngine.Object.FindObjectsOfType<Behaviour>().Where(c => c.enabled))
            {
                switch (c)
                {
                    case Text t: lines.Add($"text    {t.name}: {t.text}"); break;
                    case TextMeshProUGUI t: lines.Add($"text    {t.name}: {t.text.Replace("\n", " | ")}"); break;
                    case Button b: lines.Add($"button  {b.name}"); break;
                    case Slider s: lines.Add($"slider  {s.name} = {s.value:0.00}"); break;
                    // An Image is listed by its sprite if it has one, otherwise by its fill only
                    // when the fill is below 1. An Image with neither adds no line.
                    case Image i when i.sprite: lines.Add($"image   {i.name}: {i.sprite.name}"); break;
                    case Image i when i.fillAmount < 1: lines.Add($"image   {i.name}: fill {i.fillAmount:0.00}"); break;
                    case SpriteRenderer r: lines.Add($"sprite  {r.name} at {r.transform.position}"); break;
                }
            }
            return lines;
        }

        /// <summary>
        /// Yields the items of a that b does not cover, counting duplicates: a = x, x, y with b = x
        /// gives x, y.
        /// </summary>
        static IEnumerable<string> Minus(List<string> a, List<string> b)
        {
            var left = b.GroupBy(s => s).ToDictionary(g => g.Key, g => g.Count());
            foreach (string s in a)
            {
                // Each match in b cancels only one occurrence.
                if (left.TryGetValue(s, out int n) && n > 0) left[s] = n - 1;
                else yield return s;
            }
        }
    }
}
