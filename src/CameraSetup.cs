using UnityEngine;

public class CameraSetup : MonoBehaviour {

	public float orthographicSize = 6.25f;
	public float aspect = 1.6f;

	// Use this for initialization
	void Start () {

		// Forces a 9:16 portrait aspect whatever the screen shape; the public fields are not read
		// here.
		Camera.main.aspect = 0.5625f;  
		
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
