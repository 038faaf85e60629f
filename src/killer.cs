using UnityEngine;

public class killer : MonoBehaviour {
	
	// True until a level is lost.
	public static bool enable = true;
}
