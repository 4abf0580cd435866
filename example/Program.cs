// Does the engine's part for one scene: builds it from the game's classes, then drives frames,
// touches and triggers through the engine's stand-in as the engine would.
using System;
using System.Linq;
using LHToolkit;
using LHToolkit.Misc;
using UnityEngine;
using UnityEngine.UI;

Console.WriteLine("== Level 2: the player walks up to a locked chest and taps");
// Load(2) rebuilds the scene from nothing and runs Start on every script before returning. The
// player stands at the origin holding one Lockpick, the chest is 3 units ahead on z, and a dead
// pedestrian is at z 20.
Demo.Load(2);
// Find and FindGameObjectWithTag return the first active match in creation order, and Load creates
// the player first.
GameObject player = GameObject.FindGameObjectWithTag("Player");
GameObject chest = GameObject.Find("Chest");
// Entering, leaving and entering again shows that the chest's detection follows the trigger. The
// frames in between only advance time.
Demo.Trigger("OnTriggerEnter", player, chest);
Demo.Frame(0.5f);
Demo.Trigger("OnTriggerExit", player, chest);
Demo.Frame(0.75f);
Demo.Trigger("OnTriggerEnter", player, chest);
Demo.Frame(1f);
// The touch begins at 1.1 and ends at 1.25. That is a 0.15 s tap, under the 0.25 s that
// ContainerTests still counts as quick.
Demo.Frame(1.1f, TouchPhase.Began);
Demo.Frame(1.25f, TouchPhase.Ended);
// Instantiate names the copy after its source, so the lock spawned from the "Lock" prefab is
// "Lock(Clone)". The prefab itself stays in the scene under its own name.
Console.WriteLine("Lock spawned at the player: " + GameObject.Find("Lock(Clone)").transform.position.Equals(player.transform.position));
// This is expected to print false, because activating the lock hides the player, as ContainerTests
// asserts.
Console.WriteLine("Player shown: " + player.activeSelf);

Console.WriteLine("== Level 3: the player walks onto the dead pedestrian and takes its clothes");
// Load clears the scene and the pending routines but not static fields or PlayerPrefs, so flags
// set on level 2 carry into level 3.
Demo.Load(3);
player = GameObject.FindGameObjectWithTag("Player");
GameObject pedestrian = GameObject.Find("RedPedestrain");
// Moving the player to z 19 puts it 1 unit from the pedestrian at z 20.
player.transform.position = new Vector3(0f, 0f, 19f);
Demo.Trigger("OnTriggerEnter", player, pedestrian);
// The button shows on the frame after the trigger, not at the trigger message itself.
Demo.Frame(1f);
Console.WriteLine("Clothes button shown: " + Demo.Shown(GameObject.Find("ClothsBtn")));
player.GetComponent<PlayerController>().GetCloths();
for (float t = 1.25f; t <= 3f; t += 0.25f)
	Demo.Frame(t);
Console.WriteLine("Player wears " + Demo.Outfit(player) + "; the pedestrian wears " + Demo.Outfit(pedestrian));

Console.WriteLine("== Level 4: the player starts in the taken clothes");
// GetCloths set the "hasCloths" preference, and PlayerPrefs survives Load, so the player on level
// 4 starts in the red clothes.
Demo.Load(4);
Console.WriteLine("Player wears " + Demo.Outfit(GameObject.FindGameObjectWithTag("Player")));

/// <summary>
/// The scene and the engine's loop, shared with the tests.
/// </summary>
public static class Demo {

	// Loads the level, builds the scene and sends Start to its scripts.
	public static void Load (int level) {
		// LoadLevel empties the scene and the routine queue. Time is reset here so that the first
		// Frame's deltaTime equals its own time.
		Application.LoadLevel(level);
		Time.time = 0f;
		GameObject player = Make("Player", "Player", new Vector3(0f, 0f, 0f));
		player.AddComponent<DamageController>();
		player.AddComponent<LHInventory>().inventory = new[] { new LHInventory.Slot { tool = "Lockpick", count = 1 } };
		PlayerController controller = player.AddComponent<PlayerController>();
		controller.rotationDamping = 5f;
		controller.PlayersTopMaterial = new Material { name = "Blue shirt" };
		controller.PlayersBottomMaterial = new Material { name = "Grey trousers" };
		controller.PedesTrainTopMaterial = new Material { name = "Red top" };
		controller.PedesTrainBottomMaterial = new Material { name = "Red trousers" };
		// Dress gives the player Tops and Bottoms children that Outfit reads. The pedestrian gets
		// the red pair further down.
		Dress(player, controller.PlayersTopMaterial, controller.PlayersBottomMaterial);
		// Each button carries an Image and a Button, since Shown checks both.
		controller.ClearLevelBtn = Button("ClearLevelBtn");
		controller.jetBtn = Button("JetBtn");
		controller.pickStickBtn = Button("PickStickBtn");
		controller.ClothsBtn = Button("ClothsBtn");
		controller.Door = new GameObject("Door");
		// The door starts hidden. PlayerTests shows it becoming active on level 4.
		controller.Door.SetActive(false);
		controller.WarningMessage = new GameObject("Warning").AddComponent<Text>();

		GameObject pedestrian = Make("RedPedestrain", "Enemy", new Vector3(0f, 0f, 20f));
		// Died is set so that this is the dead pedestrian whose clothes can be taken.
		pedestrian.AddComponent<DamageController>().Died = true;
		Dress(pedestrian, controller.PedesTrainTopMaterial, controller.PedesTrainBottomMaterial);
		controller.Pedestrain = pedestrian;

		// The prefab sits in the scene as "Lock" with no collider, so Physics.OverlapSphere never
		// returns it.
		GameObject lockPrefab = new GameObject("Lock");
		lockPrefab.AddComponent<LHLock>().requiredTool = "Lockpick";
		GameObject chest = Make("Chest", "Untagged", new Vector3(0f, 0f, 3f));
		chest.AddComponent<Animation>();
		chest.AddComponent<AudioSource>();
		LHContainer container = chest.AddComponent<LHContainer>();
		container.lockObj = lockPrefab.transform;
		container.soundLocked = new AudioClip { name = "Locked" };
		container.soundActivate = new AudioClip { name = "Open" };
		container.ControlCanvas = new GameObject("ControlCanvas");
		container.ControlCanvas2 = new GameObject("ControlCanvas2");

		new GameObject("GameManager").AddComponent<ScoreManager>().JetInstructions = new GameObject("JetInstructions").AddComponent<Text>();
		new GameObject("GamePlay").AddComponent<MenuGameplay>();
		new GameObject("AdsController").AddComponent<unityAdsScript>();
		new GameObject("Fade").AddComponent<Fading>();
		// Start is sent only after every object and reference exists, so each script's Start sees
		// the whole scene.
		GameObject.SendToScene("Start");
	}

	// An object with a collider, for the player, the chest, enemies and triggers.
	public static GameObject Make (string name, string tag, Vector3 position) {
		GameObject made = new GameObject(name) { tag = tag };
		made.transform.position = position;
		made.AddComponent<Collider>();
		return made;
	}

	static GameObject Button (string name) {
		GameObject button = new GameObject(name);
		button.AddComponent<Image>();
		button.AddComponent<Button>();
		return button;
	}

	static void Dress (GameObject wearer, Material top, Material bottom) {
		// Tops is created before Bottoms, and Outfit lists renderers in scene order, so the top is
		// named first.
		foreach (var part in new[] { ("Tops", top), ("Bottoms", bottom) }) {
			GameObject child = new GameObject(part.Item1);
			child.transform.parent = wearer.transform;
			child.AddComponent<SkinnedMeshRenderer>().material = part.Item2;
		}
	}

	// One frame at the given time, with the first touch in the given phase.
	public static void Frame (float time, params TouchPhase[] touches) {
		// deltaTime is the gap since the last Frame or Load. For example, Frame(1.5f) after
		// Frame(1f) gives 0.5.
		Time.deltaTime = time - Time.time;
		Time.time = time;
		// Each phase given becomes one Touch. With no phases given, touchCount is 0.
		Input.touches = touches.Select(phase => new Touch { phase = phase }).ToArray();
		MonoBehaviour.RunFrame();
	}

	// Both objects' scripts get the trigger message with the other's collider.
	public static void Trigger (string message, GameObject a, GameObject b) {
		// Each side receives the other's collider. Make always adds one; an object without a
		// collider would pass null.
		a.SendMessage(message, b.GetComponent<Collider>());
		b.SendMessage(message, a.GetComponent<Collider>());
	}

	public static bool Shown (GameObject button) {
		// A button counts as shown only when its image is enabled and its Button is interactable.
		// An enabled flag on the Button component is not checked.
		return button.GetComponent<Image>().enabled && button.GetComponent<Button>().interactable;
	}

	public static string Outfit (GameObject wearer) {
		// GetComponentsInChildren includes the wearer itself, which has no renderer, so only the
		// Tops and Bottoms children count. Reading material gives each renderer its own copy, so
		// later changes leave the controller's materials as they were.
		return string.Join(" and ", wearer.GetComponentsInChildren<SkinnedMeshRenderer>()
			.Select(r => r.material.name + (r.material.color.Equals(Color.black) ? " (black)" : "")));
	}
}
