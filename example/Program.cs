using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: loads "lvlscene", runs the frames that are typed and prints the screen.
Console.WriteLine("Type a number of frames to run, or a key to release in one frame: space, z or r.");
lvlscene.load();
string line;
while ((line = Console.ReadLine()) != null)
{
    if (int.TryParse(line, out int frames))
        for (int i = 0; i < frames; i++) Engine.Frame();
    else if (Enum.TryParse(line.Trim(), true, out KeyCode key))
        Engine.Frame(key);
    else
        continue;
    Console.WriteLine();
    foreach (var obj in Engine.objects.Where(obj => obj.transform.parent == null).ToArray())
        print(obj.transform, "");
}

// Each active object with its world position and text, its children below it.
static void print(Transform transform, string indent)
{
    var obj = transform.gameObject;
    if (!obj.activeSelf) return;
    var text = obj.GetComponent<Text>();
    Console.WriteLine(indent + obj.name + " " + transform.position + (text ? " " + text.text : ""));
    foreach (Transform child in transform)
        print(child, indent + "  ");
}
