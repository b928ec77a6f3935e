/*
 * Runs the game from a text script: it registers the scenes built in code, loads Loader, then
 * applies each script line and prints a snapshot of the scenes, UI texts, image fills and the
 * player after it. PlayerPrefs are written out once input ends.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// Does the engine's part: loads build scene 0, then reads a key script from standard input, one line
// at a time: "SECONDS [KEY ...]" holds those keys for that long, "click METHOD" presses a button.
Scenes.AddToBuild();
Directory.CreateDirectory(Application.dataPath + "/Resources/Level Images");
SceneManager.LoadScene("Loader");
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Blank lines and # comment lines are skipped with no echo and no snapshot.
    if (words.Length == 0 || words[0].StartsWith("#"))
        continue;
    Console.WriteLine("> " + line);
    if (words[0] == "click")
    {
        foreach (var g in Object.FindObjectsOfType<GameObject>())
            g.SendMessage(words[1]);
    }
    else
    {
        // Hold replaces the whole held set before the frames run, so a line such as "2" with no
        // keys releases every key for 120 frames.
        Host.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
        // Invariant culture, so "0.5" means half a second in any locale.
        Host.Run(float.Parse(words[0], CultureInfo.InvariantCulture));
    }
    PrintScreen();
}
PlayerPrefs.Save();

static void PrintScreen()
{
    var scenes = Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name);
    Console.WriteLine($"  scenes: {string.Join(", ", scenes)}; time scale {Time.timeScale}");
    foreach (var t in Object.FindObjectsOfType<TextMeshProUGUI>())
        Console.WriteLine($"  {t.gameObject.name}: {t.text}");
    foreach (var i in Object.FindObjectsOfType<Image>())
        Console.WriteLine($"  {i.gameObject.name}: fill {i.fillAmount:0.##}");
    if (PlayerController.Instance)
    {
        var lights = Object.FindObjectsOfType<Light>().Select(l => l.gameObject.name);
        Console.WriteLine($"  player at {PlayerController.Instance.transform.position}, lit by {string.Join(", ", lights)}");
    }
}
