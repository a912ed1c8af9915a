/*
 * Runs the versus intro screen and then hands off to the next stage. Awake initialises the
 * platform and Saver and warns when no movie playback is available. Start fades the screen to
 * black, hides all child objects, stores the on-screen x of both figures, pushes the figures out
 * by their rendered width, and collapses the vs and title scales. It then builds one sequence
 * keyframe. After a 0.5 second delay and then a 1 second delay, the children are shown and the
 * sequence runs. The sequence slides the figures in with sound effects, bounces the vs and title
 * in, plays the announcement and finally calls LoadStage. Once the sequence enables it, any key or
 * touch skips straight to LoadStage.
 */
using UnityEngine;

public class VersusAnimation : MonoBehaviour
{
	public float 			startAnimationDelayTime	= 1.0f;
	
	public float 			figureAnimationTime		= 0.5f;
	public float 			vsAnimationTime			= 0.5f;
	
	public float 			songTitleAnimationTime	= 0.5f;
		
	public string 			stageToLoadName;
	public string 			stageIntroName;

	public Transform		frederic;
	public Transform		opponent;
	public Transform		vs;
	public Transform		songTitle;
	
	public AudioSource		audioSource;
	public AudioClip		announcement;
	public AudioClip		sfx;
	
	float					fredericStartLPosX;
	float					opponentStartLPosX;

	float					fredericEndLPosX;
	float					opponentEndLPosX;
	
	public Material         fadePlaneMaterial;
	
	private SequenceKeyFrame seqKeyFrame;
	private bool		    mayFastForwardNow;
	public bool			    allowFastForward = true;
	
	void Awake()
	{
		Platform.Initialize();

		Saver.Instance.Init();

		Saver.Instance.AutoHideInterval = 2f;
		
		IMoviePlayback moviePlayback = Saver.Instance.MoviePlayback;
		if (moviePlayback == null)
		{
			Debug.LogWarning("No playback available");
		}
	}
	
	void Start ()
	{
		// Initialize values.
		fadePlaneMaterial.color = new Color(0, 0, 0, 1);
		
		// Deactivate stage childs.
		for (int i=0; i<transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		
		// Get children initial positions
		fredericEndLPosX = frederic.localPosition.x;
		opponentEndLPosX = opponent.localPosition.x;
		
		// Move sprites off screen
		Vector3 pos = frederic.localPosition;
		Sprite s = frederic.GetComponent(typeof(Sprite)) as Sprite;
		// The offset is width times sizePercent times the absolute world x scale. For example, 200
		// * 0.5 * 1.5 moves Frederic 150 units left; the opponent moves right by its own value.
		pos.x -= s.frame.textureRect.width * s.sizePercent * Mathf.Abs(s.transform.lossyScale.x);
		frederic.localPosition = pos;
		
		pos = opponent.localPosition;
		s = opponent.GetComponent(typeof(Sprite)) as Sprite;
		pos.x += s.frame.textureRect.width * s.sizePercent * Mathf.Abs(s.transform.lossyScale.x);
		opponent.localPosition = pos;
		
		// Refresh elements
		Vector3 s_pos = new Vector3(0, 0, 1);
		// The vs element starts with zero x and y scale and grows back to 1 on both axes; the
		// title keeps y at 1 and only its x grows.
		vs.localScale = s_pos;		
		Vector3 s_title = new Vector3(0, 1, 1);
		songTitle.localScale = s_title;

		// Keyframes run in the listed order, except the SimultaneousKeyFrame group, which plays
		// the sound and both vs scales together. MayFF is reached before the fade, so skipping is
		// possible early. With no announcement clip the last delay is 0, and LoadStage follows at
		// once. The sequence is only built here; it starts in PlayAnimation.
		seqKeyFrame = new SequenceKeyFrame(0,
			new VersusMovieKeyFrame(-1, stageToLoadName, stageIntroName),
			new DelayKeyframe(-1, 1),	
			new InvokeDelagate(-1, MayFF, null),
			new FadeInKeyFrame(0, fadePlaneMaterial, 0, 1, Ease.Linear),
			
			new DelayKeyframe(1, startAnimationDelayTime),
			
			new InvokeDelagate(2, PlaySFX, null),

			new MoveToLocalX(3, frederic, fredericEndLPosX, figureAnimationTime, Ease.Linear),
					
			new InvokeDelagate(4, PlaySFX, null),

			new MoveToLocalX(5, opponent, opponentEndLPosX, figureAnimationTime, Ease.Linear),
			
			new SimultaneousKeyFrame(6,
				new InvokeDelagate(0, PlaySFX, null),
			    new ScaleToLocalX(1, vs, 1, vsAnimationTime, Ease.EaseOutBounce), 
				new ScaleToLocalY(2, vs, 1, vsAnimationTime, Ease.EaseOutBounce)
			),
			
			new InvokeDelagate(7, PlaySFX, null),
			new ScaleToLocalX(8, songTitle, 1, songTitleAnimationTime, Ease.EaseOutBounce),
			new InvokeDelagate(9, PlayFightAnnouncement, null),

			new DelayKeyframe(10, announcement != null ? announcement.length : 0),
			
			new InvokeDelagate(11, LoadStage, null)
			);
		
		// PlayMovie only schedules PlayAnimation one second later, so the children appear about
		// 1.5 seconds after Start.
		Invoke("PlayMovie", 0.5f);
	}
	
	private void PlayMovie()
	{
		Invoke("PlayAnimation", 1);
	}

	
	private void MayFF(int id, object param)
	{
		// Read by Update; until this runs, input cannot skip the intro.
		mayFastForwardNow = true;
	}
	
	private void PlayAnimation()
	{
		for (int i=0; i<transform.childCount; i++)
		{
			// The children hidden in Start are shown only now, just before the sequence begins
			// moving them.
			transform.GetChild(i).gameObject.SetActive(true);
		}
				
		Animate.Instance.StartKeyFrame(seqKeyFrame);
	}
	
	private void PlaySFX(int id, object param)
	{
		// A missing sfx clip is silently skipped, but audioSource itself must be assigned.
		if (sfx != null)
			audioSource.PlayOneShot(sfx);
	}
	
	private void PlayFightAnnouncement(int id, object param)
	{
		if (announcement != null)
			audioSource.PlayOneShot(announcement);
	}
	
	private void LoadStage(int id, object param)
	{
		// The next build index is stored in Saver.sceneToLoad and an advertisement request is
		// flagged, while the scene actually loaded is build index 0.
		Saver.Instance.sceneToLoad = Application.loadedLevel+1;
		Saver.advertisementRequest = true;
		Application.LoadLevel(0);		
	}

	void Update () 
	{
		// The skip needs MayFF to have run and allowFastForward still set; clearing the flag below
		// means repeated input cannot call LoadStage twice.
		if (mayFastForwardNow && allowFastForward)
        if (Input.anyKeyDown || (Input.touchCount > 0))
        {
			allowFastForward = false;
			LoadStage(-1, null);			
		}
	}
}
