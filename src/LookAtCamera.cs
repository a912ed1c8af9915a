/*
 * Copies the camera's rotation onto every listed object each frame so they face the same way.
 */
using UnityEngine;

/// <summary>
/// Look at camera.
/// </summary>
public class LookAtCamera : MonoBehaviour {

	public Transform[]	objectArray;
	public Transform	cam;

	void Start() {
	}

	void Update(){
		for(int i = 0;i < objectArray.Length;i++){
			objectArray[i].rotation = cam.transform.rotation;
		}
	}
}
