using UnityEngine;

public class ballsound : MonoBehaviour {
	
	// False until a level is lost.
	public static bool volumeUp = false;
}
