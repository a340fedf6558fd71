using UnityEngine;

public class Scratch : MonoBehaviour {

	Animation anim;
	// Use this for initialization
	void OnEnable () {
		anim = GetComponentInChildren<Animation>();	
	}

	// Update is called once per frame
	void Update () {
		// Hides itself once its child Animation ends, so Bite can show it again by reactivating
		// it.
		if (!anim.isPlaying)
		{
			gameObject.SetActive(false);
		}
	}
}
