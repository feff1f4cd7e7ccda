// The start: builds the scene, runs the lifecycle, then reads lines until input ends, each a click or a message
// (see Scene.Type), and prints the screen after each.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Scene scene = new Scene();
		scene.Start();
		Print(scene);
		// Loops until ReadLine returns null at end of input; blank lines are skipped, and each
		// other line is echoed with "> " so that its screen follows it.
		for (string line; (line = Console.ReadLine()) != null; )
		{
			if (line.Trim().Length > 0)
			{
				Console.WriteLine("> " + line.Trim());
				scene.Type(line.Trim());
				Print(scene);
			}
		}
	}

	static void Print(Scene scene)
	{
		foreach (GameObject go in scene.roots)
		{
			Print(go.transform, "");
		}
		SaveManager save = SaveManager.getInstance();
		// The level part shows "-" until some script asks for a level.
		Console.WriteLine("Layer " + scene.manager.Layer + " | coins " + save.relive + " | score " + save.score
			+ " | music " + (save.audioEnabled ? "on" : "off") + " | level asked: " + (Application.levelAsked ?? "-")
			+ (Application.quitAsked ? " | quit asked" : "") + "\n");
	}

	static void Print(Transform transform, string indent)
	{
		GameObject go = transform.gameObject;
		// An inactive object ends the walk there, so its whole subtree is left out even where its
		// children are themselves active.
		if (!go.activeSelf)
		{
			return;
		}
		string line = indent + go.name;
		// A TextMesh wins over a UI Text; line breaks become " / " to keep one object per output
		// line.
		string text = go.GetComponent<TextMesh>()?.text ?? go.GetComponent<Text>()?.text;
		if (text != null)
		{
			line += " \"" + text.Replace("\n", " / ") + "\"";
		}
		Sprite sprite = go.GetComponent<SpriteRenderer>()?.sprite ?? go.GetComponent<Image>()?.sprite;
		// Uses the engine Object's bool conversion, so a null or destroyed sprite prints nothing.
		if (sprite)
		{
			line += " [" + sprite.name + "]";
		}
		AudioSource audio = go.GetComponent<AudioSource>();
		if (audio != null)
		{
			line += audio.isPlaying ? " (playing)" : " (silent)";
		}
		if (transform.localEulerAngles.z != 0)
		{
			line += " turned " + transform.localEulerAngles.z;
		}
		Console.WriteLine(line);
		for (int i = 0; i < transform.childCount; i++)
		{
			Print(transform.GetChild(i), indent + "  ");
		}
	}
}
