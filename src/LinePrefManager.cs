using UnityEngine;
using System.Collections;

/// <summary>
/// Removes the drawn link line shortly after it appears.
/// </summary>
public class LinePrefManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine ("DestroyLine");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator DestroyLine()
	{
		// The line stays visible for 0.38 seconds of scaled time, so it does not vanish while the
		// game is paused.
		yield return new WaitForSeconds(0.38f);
		Destroy(gameObject);
	}
}
