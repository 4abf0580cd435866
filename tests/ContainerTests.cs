/*
 * Checks LHContainer on the level-2 chest against the activator and the lock. It covers which
 * object counts as the activator, the captions drawn each frame and how short a tap must be. It
 * also covers which slot and position a spawned lock gets, refusal without a tool or a lock,
 * opening through activate functions, and failure. Every test reloads level 2, so the chest, the
 * player and its single Lockpick start fresh.
 */
using System.Reflection;
using LHToolkit;
using LHToolkit.Misc;
using UnityEngine;
using Xunit;

public class ContainerTests {
	static LHContainer Chest { get { return GameObject.Find("Chest").GetComponent<LHContainer>(); } }

	static LHInventory.Slot Slot (string tool, int count) {
		return new LHInventory.Slot { tool = tool, count = count };
	}

	[Fact]
	public void DetectsOnlyTheActivatorInsideTheTrigger () {
		Scene.Load(2);
		Demo.Trigger("OnTriggerEnter", Demo.Make("Guard", "Enemy", new Vector3()), Chest.gameObject);
		Assert.False(Chest.activatorDetected);
		Demo.Trigger("OnTriggerEnter", Scene.Player, Chest.gameObject);
		Assert.True(Chest.activatorDetected);
		Demo.Trigger("OnTriggerExit", Scene.Player, Chest.gameObject);
		Assert.False(Chest.activatorDetected);
		Chest.ManualActivate();
		Assert.True(Chest.activatorDetected);
	}

	[Fact]
	public void CaptionsFollowTheLockAndTheTool () {
		Scene.Load(2);
		Assert.DoesNotContain("[label]", Scene.Output(() => Demo.Frame(1f)));
		Chest.ManualActivate();
		string held = Scene.Output(() => Demo.Frame(2f));
		Assert.Contains("[label] Locked Door\n[label] Tap to unlock", held);
		Scene.Player.GetComponent<LHInventory>().inventory[0].count = 0;
		Assert.Contains("[label] Locked Door\n[label] You don't have Lockpick", Scene.Output(() => Demo.Frame(3f)));
		Chest.locked = false;
		Assert.Contains("[label] Open Door\n[label] Press Fire1 to open", Scene.Output(() => Demo.Frame(4f)));
	}

	[Theory]
	[InlineData(10.25f, true)]
	[InlineData(10.4f, false)]
	public void OnlyAQuickTapActivates (float ended, bool activates) {
		Scene.Load(2);
		Chest.ManualActivate();
		Demo.Frame(10f, TouchPhase.Began);
		Demo.Frame(ended, TouchPhase.Ended);
		Assert.Equal(activates, GameObject.Find("Lock(Clone)") != null);
	}

	[Fact]
	public void TheToolHeldSpawnsEachKindOfLockAtTheActivator () {
		Unlock<LHLock>();
		Unlock<LHSafeLock>();
		Unlock<LHBombLock>();
		Unlock<LHPanelLock>();
	}

	/// <summary>
	/// The prefab carries only T, so the clone can be found by the prefab's name. requiredTool is
	/// set by reflection because the four lock classes share no base type.
	/// </summary>
	static void Unlock<T> () where T : MonoBehaviour, new() {
		Scene.Load(2);
		GameObject player = Scene.Player;
		player.transform.position = new Vector3(1f, 2f, 3f);
		// The last slot holding the tool with a count above zero is the one the lock is told of.
		player.GetComponent<LHInventory>().inventory = new[] { Slot("Lockpick", 1), Slot("Key", 1), Slot("Lockpick", 2), Slot("Lockpick", 0) };
		GameObject prefab = new GameObject("Prefab");
		typeof(T).GetField("requiredTool").SetValue(prefab.AddComponent<T>(), "Lockpick");
		LHContainer chest = Chest;
		chest.lockObj = prefab.transform;
		// Load already ran Start with the "Lock" prefab, so Start runs again after lockObj is
		// replaced.
		chest.Start();

		chest.Activate();

		T spawned = GameObject.Find("Prefab(Clone)").GetComponent<T>();
		Assert.Equal(player.transform.position, spawned.transform.position);
		Assert.Same(chest.transform, Field(spawned, "lockParent"));
		Assert.Same(player, Field(spawned, "activator"));
		Assert.Equal(2, Field(spawned, "requiredToolIndex"));
		Assert.False(player.activeSelf);
		Assert.False(chest.enabled);
		Assert.False(chest.ControlCanvas.activeSelf || chest.ControlCanvas2.activeSelf);
	}

	static object Field (object owner, string name) {
		// Static is included because LHLock and LHPanelLock hold requiredToolIndex as a static
		// field, while the other two hold it per instance. GetValue ignores the owner for static
		// fields.
		return owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
	}

	[Fact]
	public void RefusesWithoutTheToolOrALock () {
		Scene.Load(2);
		Scene.Player.GetComponent<LHInventory>().inventory = new[] { Slot("Lockpick", 0) };
		Assert.Equal("You don't have any Lockpick\n[sound] Locked\n", Scene.Output(Chest.Activate));
		Assert.True(Chest.activatorDetected);
		Assert.Null(GameObject.Find("Lock(Clone)"));

		Chest.lockObj = null;
		Assert.Equal("This container can't be unlocked\n[sound] Locked\n", Scene.Output(Chest.Activate));
	}

	[Fact]
	public void OpeningRunsTheActivateFunctionsAndAnimatesOnce () {
		Scene.Load(2);
		LHContainer other = new GameObject("Other").AddComponent<LHContainer>();
		Chest.locked = false;
		Chest.activateFunctions = new[] {
			new LHContainer.ActivateFunctions { Reciever = Chest.transform, FunctionName = "AnimateContainer" },
			new LHContainer.ActivateFunctions { Reciever = other.transform, FunctionName = "ManualActivate" } };
		Assert.Equal("[animation] Take 001\n[sound] Open\n", Scene.Output(Chest.Activate));
		Assert.True(other.activatorDetected);
		Assert.Equal("", Scene.Output(Chest.Activate));
	}

	[Fact]
	public void FailingEndsTheGameAndRunsTheFailFunctions () {
		Scene.Load(2);
		LHContainer other = new GameObject("Other").AddComponent<LHContainer>();
		Chest.failFunctions = new[] { new LHContainer.FailFunctions { reciever = other.transform, functionName = "ManualActivate" } };
		Chest.FailActivate();
		Assert.True(AS_Bullet.isGameOver);
		Assert.True(other.activatorDetected);
	}
}
