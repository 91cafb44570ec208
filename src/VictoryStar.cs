/*
 * Reveals a star by activating its tween object and playing this object's sound.
 */
using UnityEngine;
using uTools;

public class VictoryStar : MonoBehaviour {

	public uTweenScale tweenIn;
	// Use this for initialization
	void Start () {
	
	}

	public void Show () {
		tweenIn.gameObject.SetActive (true);
		GetComponent<AudioSource> ().Play ();
	}

}
