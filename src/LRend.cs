/*
 * Lays a trail of copies of example behind this object after StartLine is called. Each frame, once
 * the object has moved at least 0.03 units from the last recorded point, a copy is placed at that
 * point under lineSegmentContainer, turned to face lookAtObj, and the recorded point moves to the
 * current position.
 */
using UnityEngine;

public class LRend : MonoBehaviour {
	Transform				thisTransform;
	public Transform		lookAtObj;

	public GameObject		example;
	public GameObject		lineSegmentContainer;

	int						currentIndex;
	Vector3					posZero = Vector3.one;

	public void StartLine(){
		
		thisTransform		= transform;
		posZero = transform.position;

	}	
	void AddSegment(int index, Vector3 position){
		if(index == 0) position = posZero;
		GameObject	newLRendObj = (GameObject)Instantiate(example);
		newLRendObj.transform.parent = lineSegmentContainer.transform;
		newLRendObj.transform.position = position;
		currentIndex += 1;
		newLRendObj.transform.LookAt(lookAtObj);
	}


	void Update () {
		// Nothing is placed until StartLine has cached the transform.
		if(thisTransform == null) return;
		Vector3		lastPosition;
		lastPosition = posZero;
		float sqrMagnitude = Vector3.Distance(lastPosition, thisTransform.position);
		if (sqrMagnitude >= 0.03f)
		{
			AddSegment(currentIndex, lastPosition);
			
			posZero = thisTransform.position;
			currentIndex += 1;
		}
	}
}
