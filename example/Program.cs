using System;
using UnityEngine;
using UnityEngine.UI;
class Program {
    static void Main() {
        Host.Reset();
        Host.RegisterScene("Help", () => { new GameObject("HelpRoot"); });
        var go = new GameObject("Cover");
        var music = new GameObject("m").AddComponent<Toggle>();
        var sound = new GameObject("s").AddComponent<Toggle>();
        var c = go.AddComponent<Cover>(); c.music = music; c.sound = sound;
        Host.Step(3);
        Console.WriteLine("Main: " + (GameObject.Find("Main") != null) + " keys " + global::Main.Sington().GetKeysBySchema("LevelData").Count);
        c.OnPlayer();
        Host.RunFor(3f);
        Console.WriteLine("level: " + Application.loadedLevelName + " help " + (GameObject.Find("HelpRoot")!=null));
        foreach (var e in Host.Exceptions) Console.WriteLine(e);
    }
}
