/*
 * Animates a pianist figure in response to gameplay events and plays special attack and hit
 * effects. Start registers this object as the static instance, subscribes to the note, bonus and
 * wrong-key events when Saver.Instance.peer is None, and hides every attack and hit object. A
 * caught note picks random arm, piano and head clips, while misses and bonuses cross-fade to fixed
 * clips. LateUpdate restarts the idle clip on any part that has stopped. ReleaseAttack and
 * ReleaseHit show the current effect, return its clip length and schedule its hiding, which steps
 * to the next effect in a cycle.
 */
using System;
using UnityEngine;

public class BobFigure : MonoBehaviour, IFigure
{
    public Animation leftArmAnimation;
    public Animation rightArmAnimation;
    public Animation headAnimation;
    public Animation pianoAnimation;

    private int randomArmAnimation;
    private int randomPianoAnimation;
    private int randomHeadAnimation;

    private bool initialized = false;

    private readonly string[] leftArmAnimationName = new string[] { "Idle", "MoveNormalLow", "MoveNormalMedium", "MoveNormalHigh", "MoveSlideLow", "MoveSlideMedium", "MoveSlideHigh" };
    private readonly string[] rightArmAnimationName = new string[3] { "Idle1", "Idle2", "Disapproval" };
    private readonly string[] headAnimationName = new string[5] { "Idle1", "Idle2", "MoveLeft", "MoveRight", "Damage" };
    private readonly string[] pianoAnimationName = new string[4] { "Idle", "MoveHigh", "MoveAverage", "MoveLow" };

    public Special[] Attacks;
    public Special[] Hits;
    private int currentAttack;
    private int currentHit;

    private static BobFigure instance = null;
    public static BobFigure Instance { get { return instance; } }
    /// <summary>
    /// The first figure to run this becomes the instance; any later figure returns and stays
    /// uninitialized.
    /// </summary>
    public void Initialize()
    {
        if (initialized)
        {
            return;
        }
        if (Instance != null)
        {
            return;
        }
        instance = this;
        if (instance != null)
        {
            initialized = true;
        }
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
        ConnectEvents();

        for (int i = 0; i < Attacks.Length; i++)
        {
            Attacks[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < Hits.Length; i++)
        {
            Hits[i].gameObject.SetActive(false);
        }
    }

    void ConnectEvents()
    {
        // With any peer other than None the figure gets no gameplay events, so it only idles and
        // plays effects on request.
        if (Saver.Instance.peer != Enums.Peer.None)
            return;
        Note.PerfectZoneReached += NoteCaught;
        ScoreEmitter.BonusScore += ChopinBonusScore;
        Piano.KeyPressedIncorrectly += ChopinMissedNote;
    }

    // Static events outlive the figure, so its handlers go with it.
    private void OnDestroy()
    {
        Note.PerfectZoneReached -= NoteCaught;
        ScoreEmitter.BonusScore -= ChopinBonusScore;
        Piano.KeyPressedIncorrectly -= ChopinMissedNote;
    }

    private void NoteCaught()
    {
        PlayLeftArmRandomAnimation();
        PlayPianoRandomAnimation();
        PlayHeadRandomAnimation();
    }

    private void ChopinMissedNote()
    {
        headAnimation.CrossFade(headAnimationName[1], 0.1f);
        rightArmAnimation.CrossFade(rightArmAnimationName[1], 0.1f);
    }

    private void ChopinBonusScore()
    {
        rightArmAnimation.CrossFade(rightArmAnimationName[2]);
    }

    private bool PlayLeftArmRandomAnimation()
    {
        // Random.Range with int bounds excludes the maximum, so this picks 1 to 6 and never the
        // Idle clip at index 0.
        randomArmAnimation = UnityEngine.Random.Range(1, leftArmAnimationName.Length);

        leftArmAnimation.CrossFade(leftArmAnimationName[randomArmAnimation], 0.1f);

        return true;
    }

    private void PlayPianoRandomAnimation()
    {
        // Picks 1 to 3, so a caught note always chooses a move clip rather than Idle.
        randomPianoAnimation = UnityEngine.Random.Range(1, pianoAnimationName.Length);
        pianoAnimation.CrossFade(pianoAnimationName[randomPianoAnimation], 0.1f);
    }

    private void PlayHeadRandomAnimation()
    {
        // A head move starts only from the first idle, so a move that is already playing, or the
        // Damage clip, is not cut off.
        if (headAnimation.IsPlaying(headAnimationName[0]) == false)
            return;

        // Yields 2 or 3, which means MoveLeft or MoveRight.
        randomHeadAnimation = UnityEngine.Random.Range(2, 4);
        headAnimation.CrossFade(headAnimationName[randomHeadAnimation], 0.1f);
    }

    public float ReleaseAttack()
    {
        Attacks[currentAttack].gameObject.SetActive(true);

        AspectAlign aspectAlign = Attacks[currentAttack].gameObject.GetComponent<AspectAlign>();
        if (aspectAlign != null)
            aspectAlign.Align();

        Attacks[currentAttack].animation.Play();
        // Hiding is scheduled for the end of the clip; until then currentAttack does not advance,
        // so a second call in that window replays the same effect.
        Invoke("HideCurrentAttack", Attacks[currentAttack].animation.clip.length);
        return Attacks[currentAttack].animation.clip.length;
    }

    public float ReleaseHit()
    {
        Hits[currentHit].gameObject.SetActive(true);
        AspectAlign aspectAlign = Hits[currentHit].gameObject.GetComponent<AspectAlign>();
        if (aspectAlign != null)
            aspectAlign.Align();

        Hits[currentHit].animation.Play();
        Invoke("HideCurrentHit", Hits[currentHit].animation.clip.length);
        return Hits[currentHit].animation.clip.length;
    }

    void HideCurrentAttack()
    {
        Attacks[currentAttack].gameObject.SetActive(false);
        // Wraps around; with 3 attacks the order is 0, 1, 2, 0.
        if (currentAttack < Attacks.Length - 1)
            currentAttack += 1;
        else
            currentAttack = 0;
    }

    void HideCurrentHit()
    {
        Hits[currentHit].gameObject.SetActive(false);
        if (currentHit < Hits.Length - 1)
            currentHit += 1;
        else
            currentHit = 0;
    }

    /// <summary>
    /// Runs after the cross-fades each frame and puts any part that has finished a one-shot clip
    /// back on its first idle clip.
    /// </summary>
    void LateUpdate()
    {
        if (!headAnimation.isPlaying)
        {
            headAnimation.Play(headAnimationName[0]);
        }

        if (!leftArmAnimation.isPlaying)
        {
            leftArmAnimation.Play(leftArmAnimationName[0]);
        }

        if (!rightArmAnimation.isPlaying)
        {
            rightArmAnimation.Play(rightArmAnimationName[0]);
        }

        if (!pianoAnimation.isPlaying)
        {
            pianoAnimation.Play(pianoAnimationName[0]);
        }
    }
}
