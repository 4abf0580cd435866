using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a freshly loaded scene and cleared game flags.
static class Scene {
	public static void Load (int level) {
		AS_Bullet.isGameOver = false;
		MenuGameplay.GameHasJustStarted = false;
		MenuGameplay.playerHasStick = false;
		PlayerController.hasCloths = false;
		Demo.Load(level);
	}

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

	// What the engine printed while the action ran.
	public static string Output (Action action) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			action();
		} finally {
			Console.SetOut(console);
		}
		return output.ToString();
	}
}
