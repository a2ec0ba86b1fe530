using UnityEngine;

public class FramerateManager : MonoBehaviour {
	
	// Use this for initialization
	public void Awake () {
		// Applied only once in Awake, so later edits to TargetFramerate do nothing.
		Application.targetFrameRate = TargetFramerate;
	}
	
	public int TargetFramerate = 60;
}
