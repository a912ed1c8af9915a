/*
 * A collectible bonus note that moves along the BonusMove animation and awards its score when
 * touched. Use places the note and starts it, ConnectDelegate enables its collider and subscribes
 * Catch, and Catch scores, plays the spin and shrink clips, then schedules Drop. Drop resets
 * state, collider and transforms so the note can be used again. A static key list shared by all
 * bonus notes holds each lowercase letter key that is not in the stored piano input codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BonusNote : Note
{
    /// <summary>
    /// Shared by every bonus note and filled by the first Start that finds it null.
    /// </summary>
    public static List<KeyCode> keyCodeList;

    private int score;
    private readonly string bonusMove = "BonusMove";
    private static Vector3 parentOrginLRotation = Vector3.zero;
    private static Vector3 noteOrginLScale = Vector3.one;
    private static Vector3 noteOrginLPosition = Vector3.zero;
    public BroadcastCollider noteBrodcastCollider;
    public BoxCollider boxCollider;
    public ParticleEmitter emitter;
    public SpriteText[] text;

    protected override void Start()
    {
        base.Start();
        if (keyCodeList == null)
        {
            LoadInput();
        }
    }

    public void LoadInput()
    {
        // Reads pipe-separated integer codes from PlayerPrefs; Convert.ToInt32 throws on an entry
        // that isn't a number.
        string[] kCodes = PlayerPrefs.GetString("PianoInput", "97|119|115|101|100|114|102").Split('|');
        List<int> iCodes = new List<int>();
        foreach (string kCode in kCodes)
        {
            iCodes.Add(Convert.ToInt32(kCode));
        }
        AllocateBonusNoteKeyCodes(iCodes);
    }

    public void AllocateBonusNoteKeyCodes(List<int> keyCodeValues)
    {
        if (keyCodeList == null)
        {
            keyCodeList = new List<KeyCode>();
        }
        else
        {
            keyCodeList.Clear();
        }
        // Unity's letter KeyCodes have the lowercase character codes 97 to 122, so the cast gives
        // the matching key; for example, a list holding 97 leaves out KeyCode.A and keeps 25 keys.
        const int codeStart = (int)'a';
        const int codeEnd = (int)'z';
        for (int i = codeStart; i <= codeEnd; i++)
        {
            if (keyCodeValues.Contains(i) == false)
            {
                keyCodeList.Add((KeyCode)i);
            }
        }
    }

    public void ConnectDelegate()
    {
        noteState = NoteState.ConnectDelegate;

        boxCollider.enabled = true;
        if (text[0] != null)
            text[0].gameObject.SetActive(false);
        noteBrodcastCollider.Input += Catch;
    }

    private void Catch(InputPhase phase, BroadcastCollider brodcatCollider)
    {
        // Only the start of a touch counts.
        if (phase != InputPhase.InputBegan)
            return;

        noteState = NoteState.Catch;

        // The collider is disabled and the handler removed first, so one touch scores only once.
        boxCollider.enabled = false;
        noteBrodcastCollider.Input -= Catch;
        NoteEmitter.gameUIInstance.goldCatch();
        parentAnimation.Stop();
        noteAnimation.CrossFade(fastRotation, 0.2f);
        noteAnimation.Blend(scaleDown);
        // Drop waits until the scale-down clip has finished before the note resets.
        Invoke("Drop", noteAnimation[scaleDown].length);
        scoreEmitterInstance.ReleaseBonusSingleScore(this, noteTransform.position, score);
        scoreEmitterInstance.RemoveSingleScore(this);
    }

    public void Use(Vector3 lPosition, int score)
    {
        // A note that is already in use ignores the call, so its score and position stay as they
        // were.
        if (inUse)
            return;

        inUse = true;
        this.score = score;
        parentTransform.localPosition = lPosition;

        emitter.emit = true;

        parentAnimation.Play(bonusMove);
        noteAnimation.Play(slowRotation);

        noteState = NoteState.Use;

        if (text[0] != null)
            text[0].gameObject.SetActive(false);
    }

    public void Drop()
    {
        // Does nothing when the note is not in use, so a Drop scheduled after an earlier reset has
        // no effect.
        if (!inUse)
            return;

        inUse = false;
        noteState = NoteState.Unused;

        parentAnimation.Stop();
        noteAnimation.Stop();

        emitter.emit = false;

        boxCollider.enabled = false;
        // Removing a handler that was never added is a no-op in C#, so this also covers a note
        // dropped before ConnectDelegate ran.
        noteBrodcastCollider.Input -= Catch;
        noteTransform.localScale = noteOrginLScale;

        noteTransform.localPosition = noteOrginLPosition;
        noteTransform.localEulerAngles = noteOrginLRotation;

        parentTransform.localPosition = parentOrginLPosition;
        parentTransform.localEulerAngles = parentOrginLRotation;
    }

    private Vector3 minLEulerAngles = new Vector3(0f, 0, -30f);
    private Vector3 maxLEulerAngles = new Vector3(0f, 0, 30f);

    private float lerpDuration = 0.75f;
    private float lerp;

    private IEnumerator LEulerAnglesCoroutine()
    {
        while (inUse)
        {
            lerp = Mathf.PingPong(Time.time, lerpDuration) / lerpDuration;
            parentTransform.localEulerAngles = Vector3.Lerp(minLEulerAngles, maxLEulerAngles, lerp);
            yield return 0;
        }
    }
}
