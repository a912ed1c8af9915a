/*
 * Moves a transform's local position from its Start position to Destination in Steps jumps instead
 * of smoothly.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Steps a transform from the start point to the desired destination
/// </summary>
public class StepMoveToKeyFrame : IAnimateKeyFrame {

	public const float MinArrivalDistance = 0.005f;
	public Transform Source;
	public Vector3 Destination;
	public float Speed;
	public Vector3 StartPos;
	public float Elapsed;
	public int Id;
	public int Steps;
	public float fSteps;
	public float fElapsed2;
	public float fCurrent;
	
	bool isPlaying;

	public StepMoveToKeyFrame(int id, Transform src, Vector3 dst, float speed, int steps) {
		Source = src;
		Destination = dst;
		Speed = speed;
		Id = id;
		Steps = steps;
		
		fSteps = 1.0f / Steps;
	}

	public bool Update() {
		Elapsed += Time.deltaTime * Speed;
		fElapsed2 += Time.deltaTime * Speed;

		// Snapping fCurrent to 1 makes the final Lerp land on Destination, and clearing isPlaying
		// skips the step loop.
		if (Elapsed > 1.0f) {
			isPlaying = false;
			Elapsed = 1.0f;
			fCurrent = 1.0f;
		}
		
		// Each whole fSteps of progress adds a jump. Speed 2, Steps 4 and a 0.3 s frame give two
		// jumps to 0.5, with 0.1 carried over.
		while (isPlaying && fElapsed2 > fSteps) {
			fElapsed2 -= fSteps;
			fCurrent += fSteps;
		}

		Source.localPosition = Vector3.Lerp(StartPos, Destination, fCurrent);

		return isPlaying;
	}

	public void Start() {
		StartPos = Source.localPosition;
		Elapsed = 0;
		fElapsed2 = 0;
		fCurrent = 0;
		isPlaying = true;
	}

	public void Stop() {
	}

	public bool IsEqual(object obj) {
		return false;
	}
	
	public int GetId() {
		return Id;
	}

}
