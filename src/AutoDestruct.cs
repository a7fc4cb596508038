using UnityEngine;

/// <summary>
/// Removes its own GameObject timeToDestruct seconds after Start; zero or less destroys it at the
/// end of the frame.
/// </summary>
public class AutoDestruct : MonoBehaviour {

	public float timeToDestruct;

	// Use this for initialization
	void Start () {
		Destroy(gameObject, timeToDestruct);
	}
}
