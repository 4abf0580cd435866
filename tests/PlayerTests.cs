/*
 * Checks PlayerController in scenes built by Demo. It covers taking the dead pedestrian's clothes
 * and keeping them on later levels, and the buttons shown inside gate, jet and stick triggers. It
 * also covers the health pickup that ends the level, the fall limit, turning toward enemies, the
 * level-4 door and warning, and keys. Triggers come from Demo.Make with the tag as both name and
 * tag, so Enter("Gate") gives an object tagged Gate.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests {
	static PlayerController Controller { get { return Scene.Player.GetComponent<PlayerController>(); } }
	static ScoreManager Score { get { return GameObject.Find("GameManager").GetComponent<ScoreManager>(); } }
	static unityAdsScript Ads { get { return GameObject.Find("AdsController").GetComponent<unityAdsScript>(); } }

	/// <summary>
	/// The default position is the origin, which is where Load puts the player.
	/// </summary>
	static GameObject Enter (string tag, Vector3 position = new Vector3()) {
		GameObject trigger = Demo.Make(tag, tag, position);
		Demo.Trigger("OnTriggerEnter", Scene.Player, trigger);
		return trigger;
	}

	[Fact]
	public void TakesTheDeadPedestriansClothesForThisAndLaterLevels () {
		Scene.Load(3);
		GameObject player = Scene.Player, pedestrian = GameObject.Find("RedPedestrain"), button = Controller.ClothsBtn;
		Assert.False(Demo.Shown(button));
		player.GetComponent<DamageController>().Died = true;
		Demo.Trigger("OnTriggerEnter", player, pedestrian);
		Assert.False(Controller.showCloths);
		player.GetComponent<DamageController>().Died = false;
		Demo.Trigger("OnTriggerEnter", player, pedestrian);
		Demo.Frame(1f);
		Assert.True(Demo.Shown(button));

		Controller.GetCloths();
		Assert.Equal(1, PlayerPrefs.GetInt("hasCloths"));
		Assert.Contains("[overlay 1280x720] alpha 0.40", Scene.Output(() => Demo.Frame(1.5f)));
		Assert.Equal("Blue shirt and Grey trousers", Demo.Outfit(player));
		Demo.Frame(2.25f);
		Assert.Equal("Red top and Red trousers (black)", Demo.Outfit(player));
		Assert.Equal("Blue shirt and Grey trousers", Demo.Outfit(pedestrian));
		Assert.False(Controller.PedesTrainBottomMaterial.color.Equals(Color.black));
		Assert.True(Score.gameOverWithSuccess && Ads.showAd);
		Demo.Frame(2.5f);
		Assert.False(Demo.Shown(button));

		Scene.Load(4);
		Assert.Equal("Red top and Red trousers (black)", Demo.Outfit(Scene.Player));
		Scene.Load(2);
		Assert.Equal("Blue shirt and Grey trousers", Demo.Outfit(Scene.Player));
	}

	[Fact]
	public void TheClearLevelButtonShowsInsideAGate () {
		Scene.Load(2);
		GameObject gate = Enter("Gate");
		Demo.Frame(1f);
		Assert.True(Demo.Shown(Controller.ClearLevelBtn));
		Demo.Trigger("OnTriggerExit", Scene.Player, gate);
		Demo.Frame(2f);
		Assert.False(Demo.Shown(Controller.ClearLevelBtn));
	}

	[Fact]
	public void TheJetButtonNeedsTheTriggerAndTheInstructions () {
		Scene.Load(2);
		// The jet button is checked through the Button's enabled flag, not interactable as in
		// Demo.Shown.
		Func<bool> shown = () => Controller.jetBtn.GetComponent<Image>().enabled && Controller.jetBtn.GetComponent<Button>().enabled;
		GameObject jet = Enter("Jet");
		Demo.Frame(1f);
		Assert.True(shown());
		Score.JetInstructions.enabled = false;
		Demo.Frame(2f);
		Assert.False(shown());
		Score.JetInstructions.enabled = true;
		Demo.Trigger("OnTriggerExit", Scene.Player, jet);
		Demo.Frame(3f);
		Assert.False(shown());
	}

	[Fact]
	public void AStickCanBeTakenOnlyFromADeadHolder () {
		Scene.Load(2);
		GameObject holder = new GameObject("Holder");
		DamageController health = holder.AddComponent<DamageController>();
		health.Died = true;
		GameObject stick = Demo.Make("Stick", "PoliceStick", new Vector3());
		stick.transform.parent = holder.transform;
		Demo.Trigger("OnTriggerEnter", Scene.Player, stick);
		Demo.Frame(1f);
		Assert.True(Demo.Shown(Controller.pickStickBtn));
		health.Died = false;
		Demo.Trigger("OnTriggerEnter", Scene.Player, stick);
		Demo.Frame(2f);
		Assert.False(Demo.Shown(Controller.pickStickBtn));
		health.Died = true;
		Demo.Trigger("OnTriggerEnter", Scene.Player, stick);
		MenuGameplay.playerHasStick = true;
		Demo.Frame(3f);
		Assert.False(Demo.Shown(Controller.pickStickBtn));
	}

	[Fact]
	public void HealthEndsTheLevelWithAnAd () {
		Scene.Load(2);
		Enter("Health");
		Assert.True(Score.gameOverWithSuccess && Ads.showAd);
	}

	[Fact]
	public void FallingBelowTwoHundredEndsTheGame () {
		Scene.Load(2);
		Scene.Player.transform.position = new Vector3(0f, -199f, 0f);
		Demo.Frame(1f);
		Assert.False(AS_Bullet.isGameOver);
		Scene.Player.transform.position = new Vector3(0f, -201f, 0f);
		Demo.Frame(2f);
		Assert.True(AS_Bullet.isGameOver);
	}

	[Fact]
	public void TurnsTowardLivingEnemiesWithinFiveUnitsUntilADeadOne () {
		// 5 * 0.02 of the way to a quarter turn: 9 degrees about y.
		Assert.Equal(Math.Sin(4.5 * Math.PI / 180), Face(new Vector3(3f, 0f, 0f), false), 4);
		Assert.Equal(0f, Face(new Vector3(6f, 0f, 0f), false));
		Assert.Equal(0f, Face(new Vector3(3f, 0f, 0f), true));
	}

	/// <summary>
	/// After Load sets time to 0, Frame(0.02f) gives a deltaTime of 0.02. A turn about y by angle a
	/// has y equal to sin(a/2), hence sin 4.5 degrees for 9 degrees. The guard's DamageController
	/// leaves Died false, so the guard counts as living.
	/// </summary>
	static float Face (Vector3 enemy, bool deadPedestrianNearer) {
		Scene.Load(2);
		if (deadPedestrianNearer)
			GameObject.Find("RedPedestrain").transform.position = new Vector3(0f, 0f, 2f);
		Demo.Make("Guard", "Enemy", enemy).AddComponent<DamageController>();
		Demo.Frame(0.02f);
		return Scene.Player.transform.rotation.y;
	}

	[Fact]
	public void TheDoorAndTheWarningShowOnLevelFourWhilePlaying () {
		Scene.Load(4);
		Controller.showWarning = true;
		Demo.Frame(1f);
		Assert.True(Controller.Door.activeSelf && Controller.WarningMessage.enabled);
		MenuGameplay.GameHasJustStarted = true;
		Demo.Frame(2f);
		Assert.False(Controller.WarningMessage.enabled);
		MenuGameplay.GameHasJustStarted = false;
		GameObject.Find("GamePlay").GetComponent<MenuGameplay>().paused = true;
		Demo.Frame(3f);
		Assert.False(Controller.WarningMessage.enabled);
		GameObject.Find("GamePlay").GetComponent<MenuGameplay>().paused = false;
		AS_Bullet.isGameOver = true;
		Demo.Frame(4f);
		Assert.False(Controller.WarningMessage.enabled);

		Scene.Load(2);
		Demo.Frame(1f);
		Assert.False(Controller.Door.activeSelf);
	}

	[Fact]
	public void AKeyShowsWhileInsideItsTrigger () {
		Scene.Load(2);
		GameObject key = Enter("Key");
		Assert.True(Controller.ShowKey);
		Demo.Trigger("OnTriggerExit", Scene.Player, key);
		Assert.False(Controller.ShowKey);
	}
}
