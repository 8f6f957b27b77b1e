// Stand-in for the TimedTrailRenderer script (Unify community wiki): only the emit switch the game sets;
// no trail is drawn.
using UnityEngine;

public class TimedTrailRenderer : MonoBehaviour
{
	public bool emit = true;
}
