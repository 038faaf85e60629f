/*
 * A static volumeUp flag, false until set; the loss test expects it true.
 */
using UnityEngine;

public class ballsound : MonoBehaviour {
	public static bool volumeUp = false;
}
