/*
 * Plays one of seven camera trips for the carriage: Awake sets up the platform and save system,
 * Start caches clips trip_1_Anim to trip_7_Anim and runs the trip whose index is stored in
 * PlayerPrefs under "MoveTo", and the coroutine reloads scene 0 when the clip ends.
 */
using UnityEngine;
using System.Collections;

public class Globe : MonoBehaviour {
	public bool AnimationFinished;

	public Animation		camAnim;
	public Transform		karoca;
	public LRend 			lrend;
	/// <summary>
	/// One entry per trip clip: 0 makes karoca's x scale positive, 1 makes it negative; indexes
	/// must stay in step with trip.
	/// </summary>
	int[] 					ObjectRotation = { 0, 0, 1, 0, 0, 0, 1 };
	AnimationClip[] 		trip;

	private void Awake() {
		Platform.Initialize();
		Saver.Instance.Init();
		Saver.Instance.AutoHideInterval = 2.0f;
	}

	private void Start()
	{
		Time.timeScale = 1;
		trip = new AnimationClip[7];
		for (int i = 0; i < trip.Length; i++) {
			trip[i] = camAnim.animation.GetClip("trip_" + (i + 1) + "_Anim");
		}

		KarocaMove(MoveTo());
	}

	public static void MoveTo(int num){
		PlayerPrefs.SetInt("MoveTo", num);
	}
	/// <summary>
	/// Returns 0 when the key was never set, so the first trip plays.
	/// </summary>
	public static int MoveTo(){
		return PlayerPrefs.GetInt("MoveTo");
	}

	IEnumerator PlayClip(int clipNum) {
		Vector3 v = karoca.localScale;

		if (ObjectRotation[clipNum] == 0)
		{
			// w prawo
			if (v.x < 0) v.x *= -1;
		}
		else
		{
			// w lewo
			if (v.x > 0) v.x *= -1;
		}

		karoca.localScale = v;

		camAnim.clip = trip[clipNum];
		camAnim.Play();
		// The tiny wait lets the clip apply a frame before StartLine records the line's start
		// point.
		yield return new WaitForSeconds(0.00001f);

		lrend.StartLine();
		camAnim.Stop();

		yield return new WaitForSeconds(1.0f);
		Camera.main.audio.Play();
		camAnim.Play();
		yield return new WaitForSeconds(camAnim.clip.length);
	
		AnimationFinished = true;
		Camera.main.audio.Stop();
		Application.LoadLevel(0);
	}

	public void KarocaMove(int moveNum) {
		AnimationFinished = false;
		StartCoroutine(PlayClip(moveNum));
	}

}
