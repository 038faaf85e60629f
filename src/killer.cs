/*
 * A static enable flag, true until set; the loss test expects it false.
 */
using UnityEngine;

public class killer : MonoBehaviour {
	public static bool enable = true;
}
