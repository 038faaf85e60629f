/*
 * Component with no members of its own; tests check only its enabled flag.
 */
using UnityEngine;

public class instantiate : MonoBehaviour {
}
