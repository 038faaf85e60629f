/*
 * Builds one level scene with Level.Build and steps the stubbed player loop, printing each new
 * countdown text, until the winLost component is disabled or destroyed and no coroutine is queued.
 * The arguments are the level index, the score text, and the optional words test and esc; esc
 * releases Escape on frame 50. Afterwards it prints the loaded level. If the scene survived, it
 * also prints which end-of-level objects are shown, the clips played and the killredlevel
 * preference.
 */
using System;
using System.Linq;
using UnityEngine;

var w = Level.Build(int.Parse(args[0]), args[1], args.Contains("test"));
string shown = null;
// && binds tighter than ||, so frames keep running while any coroutine is queued, even after w is
// disabled.
for (int frame = 0; w.enabled && w.gameObject || MonoBehaviour.routines.Count > 0; frame++) {
	if (frame == 50 && args.Contains("esc")) Input.keyUp = KeyCode.Escape;
	Application.Frame();
	if (w.guiText.text != shown) Console.WriteLine(shown = w.guiText.text);
}
Console.WriteLine("level loaded: " + Application.loadedLevel);
// A level load inside Application.Frame marks every scene object destroyed, so after Escape there
// is nothing left to report.
if (!w.gameObject) return;
Console.WriteLine($"win text: {w.winText.enabled}, lost picture: {w.winText2.enabled && w.winText2.texture == w.LostPicture}");
foreach (var g in new[] { w.nextlevel, w.restart, w.backtomenu, w.glass, w.bubblefilter }) Console.WriteLine($"{g.name}: {g.activeSelf}");
Console.WriteLine($"sounds: {string.Join(", ", w.audio.played.Select(c => c.name))}; killredlevel: {PlayerPrefs.GetInt("killredlevel")}");

public static class Level {

	static GameObject Make(string name, Transform parent = null) {
		var g = new GameObject(name);
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// Queues the level and runs one frame before creating anything. That frame's load destroys the
	/// previous scene, clears queued coroutines and sets Application.loadedLevel, and any object
	/// made earlier would be destroyed with it.
	/// </summary>
	public static winLost Build(int level, string score, bool testApp) {
		Application.LoadLevelAsync(level);
		Application.Frame();
		var w = Make("timer").AddComponent<winLost>();
		w.gameObject.AddComponent<GUIText>();
		w.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "glass break" };
		w.testApp = testApp;
		w.scores = Make("score").AddComponent<GUIText>();
		w.scores.text = score;
		w.winText = Make("win text").AddComponent<GUITexture>();
		w.winText2 = Make("lost text").AddComponent<GUITexture>();
		w.winText.enabled = w.winText2.enabled = false;
		w.container = Make("container");
		w.container.AddComponent<instantiate>();
		for (int i = 0; i < 3; i++) {
			var piece = Make("piece " + i, w.container.transform);
			piece.transform.position = new Vector3(i, 2, 0);
			piece.AddComponent<zlock>();
			piece.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionZ;
		}
		w.glass = Make("glass");
		w.glass.SetActive(false);
		foreach (var glass in new[] { w.glass, Make("shard 1", w.glass.transform), Make("shard 2", w.glass.transform) })
			glass.AddComponent<Renderer>().enabled = false;
		w.bubblefilter = Make("bubble filter");
		w.particle = Make("particle");
		w.particle.AddComponent<ParticleAnimator>();
		w.explosion = Make("explosion");
		w.winEffect = Make("win effect");
		w.winEffect.SetActive(false);
		w.nextlevel = Make("next level");
		w.restart = Make("restart");
		w.backtomenu = Make("back to menu");
		Make("main camera").AddComponent<Camera>().gameObject.AddComponent<clickdetecting>();
		w.LostPicture = new Texture { name = "lost picture" };
		w.winSound = new AudioClip { name = "win 1" };
		w.winSound2 = new AudioClip { name = "win 2" };
		w.lostSound = new AudioClip { name = "lost 1" };
		w.lostSound2 = new AudioClip { name = "lost 2" };
		return w;
	}
}
