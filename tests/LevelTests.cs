/*
 * xUnit tests that build a level with Level.Build, advance the stub's clock in 0.02-second frames,
 * and check the timer's countdown, its win and loss sequences, saved progress, the Escape shortcut
 * and zlock's pinning. Scene, clock, coroutines and PlayerPrefs are static. Each Build's level
 * load clears the previous scene, but the clock keeps growing, so waits are measured from
 * Time.now.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests {

	/// <summary>
	/// Steps whole frames until the clock reaches time, so it can overshoot by up to one
	/// 0.02-second frame.
	/// </summary>
	static void RunUntil(double time) { while (Time.now < time) Application.Frame(); }

	static int Clones(string name) => GameObject.scene.Count(g => g.name.StartsWith(name + "("));

	/// <summary>
	/// Children are found by scanning the scene list, and Destroy removes objects from that list,
	/// so destroyed pieces drop out of the count.
	/// </summary>
	static int Pieces(winLost w) => w.container.transform.Cast<Transform>().Count();

	[Fact]
	public void ZlockPinsTheBodyToTheZPlane() {
		var body = new GameObject("body").AddComponent<Rigidbody>();
		body.gameObject.AddComponent<zlock>();
		body.position = new Vector3(1, 2, 3);
		body.rotation = Quaternion.Euler(0, 0, 90);
		Application.Frame();
		Assert.Equal((new Vector3(1, 2, 0), new Quaternion { w = 1 }), (body.position, body.rotation));
	}

	[Fact]
	public void CountdownShowsTheLevelsSeconds() {
		var w = Level.Build(4, "0/4000", false);
		RunUntil(Time.now + 1);
		Assert.Equal("199", w.guiText.text);
		Assert.False(w.nextlevel.activeSelf || w.restart.activeSelf || w.backtomenu.activeSelf);
	}

	[Fact]
	public void WinDestroysOnePieceEveryOneAndAHalfSeconds() {
		PlayerPrefs.SetInt("killredlevel", 0);
		var w = Level.Build(3, "10/10", true);
		RunUntil(Time.now + 18);
		Assert.True(w.winText.enabled && w.nextlevel.activeSelf && w.winEffect.activeSelf);
		Assert.False(Camera.main.GetComponent<clickdetecting>().enabled || w.container.GetComponent<instantiate>().enabled);
		Assert.Equal(3, PlayerPrefs.GetInt("killredlevel"));
		Assert.Contains(w.audio.played.Single(), new[] { w.winSound, w.winSound2 });
		var won = Time.now;
		// One piece is already gone when the win shows, and the others follow at 1.5 and 3
		// seconds. The component must disable itself between 4.45 and 4.55 seconds, and each
		// removed piece adds one explosion and one particle clone.
		for (int gone = 1; gone <= 3; gone++) {
			Assert.Equal((3 - gone, gone, gone), (Pieces(w), Clones("explosion"), Clones("particle")));
			RunUntil(won + 1.5 * gone - 0.05);
			Assert.True(w.enabled && Pieces(w) == 3 - gone);
			RunUntil(won + 1.5 * gone + 0.05);
		}
		Assert.False(w.enabled);
	}

	[Fact]
	public void WinOnTheLastOrAReplayedLevelKeepsTheProgress() {
		PlayerPrefs.SetInt("killredlevel", 9);
		// Level 15 is expected to offer back to menu instead of next level. Replaying level 3 with
		// killredlevel at 9 must leave it at 9, whereas the earlier win raised 0 to 3.
		var w = Level.Build(15, "10/10", true);
		RunUntil(Time.now + 18.5);
		Assert.True(w.backtomenu.activeSelf && !w.nextlevel.activeSelf);
		w = Level.Build(3, "10/10", true);
		RunUntil(Time.now + 18.5);
		Assert.True(w.nextlevel.activeSelf && PlayerPrefs.GetInt("killredlevel") == 9);
	}

	[Fact]
	public void LossBreaksTheGlassAndLetsThePiecesFall() {
		var w = Level.Build(3, "9/10", true);
		RunUntil(Time.now + 18);
		Assert.True(w.glass.activeSelf && ballsound.volumeUp);
		Assert.True(w.glass.GetComponentsInChildren(typeof(Renderer)).All(r => ((Renderer)r).enabled));
		Assert.False(w.bubblefilter.activeSelf || killer.enable || w.enabled || w.winText2.enabled);
		foreach (Transform piece in w.container.transform)
			Assert.Equal((false, RigidbodyConstraints.None, Vector3.back * 10), (piece.GetComponent<zlock>().enabled, piece.rigidbody.constraints, piece.rigidbody.force));
		Assert.Equal(w.audio.clip, w.audio.played[0]);
		Assert.Contains(w.audio.played.Skip(1).Single(), new[] { w.lostSound, w.lostSound2 });
		RunUntil(Time.now + 1.1);
		Assert.True(w.winText2.enabled && w.winText2.texture == w.LostPicture && w.restart.activeSelf && w.backtomenu.activeSelf);
	}

	[Fact]
	public void EscapeLoadsTheMenu() {
		var w = Level.Build(3, "0/3000", false);
		Input.keyUp = KeyCode.Escape;
		Application.Frame();
		// Escape is expected to load level 16, and that load destroys the timer object.
		Assert.True(Application.loadedLevel == 16 && !w.gameObject);
	}
}
