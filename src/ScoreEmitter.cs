/*
 * Hands out floating score labels from a fixed pool when notes are hit, tracks a streak of
 * Excellent and Perfect hits that pays a delayed bonus, and saves or restores that state.
 * ReleaseSingleScore claims a free SingleScore for a note and records the pairing, and
 * RemoveSingleScore starts that label's scale-down, after which the label adds its points to the
 * total. Every tenth streak hit sums the streak, raises the bonus events and holds the bonus in a
 * coroutine until the GUI's delay has passed. Start registers the single instance in static fields
 * of Note, SingleScore and Piano.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class ScoreEmitter : MonoBehaviour, ISaveGameSupport
{
    #region Fields

    private bool initialized;

    public SingleScore[]                            singleScores;
    /// <summary>
    /// Notes whose label is still on screen, each mapped to its label; a note holds at most one
    /// label.
    /// </summary>
    private Dictionary<Note, SingleScore>           noteSingleScoreDict;
    /// <summary>
    /// Number of streak hits that pays a bonus; set to 10 in the constructor.
    /// </summary>
    private readonly int                            queueScoreZoneLimit;
    private int                                     queueScoreZoneScore;
    /// <summary>
    /// Per-hit bonus values; only Excellent and Perfect are listed, as a Good hit never joins the
    /// streak.
    /// </summary>
    private readonly Dictionary<Enums.ScoreZone, int> queueScoreZonePointDict;
    public readonly int                             oneTenthSecondValue;
    public readonly int                             oneKeyValue;  
    /// <summary>
    /// Base points shown on a label for each hit zone, before the GUI multiplier is applied.
    /// </summary>
    public readonly Dictionary<Enums.ScoreZone, int> scoreZonePointsDict;
    /// <summary>
    /// Hit zones of the current streak; cleared by a Good hit, by a multiplier reset or by a
    /// payout.
    /// </summary>
    private List<Enums.ScoreZone>                   queueScoreZone;
    /// <summary>
    /// A streak bonus on its way to the total, and the time it gets there.
    /// </summary>
    private int                                     queueScoreZonePending;
    private float                                   queueScoreZonePendingTime;
    #endregion

    #region Delegates

    public delegate void BonusScoreEventHandler();
    public delegate void ReleaseBonusNoteEventHandler(Note note, int score);

    #endregion
    #region Events

    /// <summary>
    /// BonusScore is cleared in Awake, so handlers must subscribe after this object wakes.
    /// </summary>
    public static event BonusScoreEventHandler BonusScore;
    public static event ReleaseBonusNoteEventHandler ReleaseBonusNote;

    #endregion
    #region Constructors

    /// <summary>
    /// Runs when Unity creates the component, so the readonly tables are ready before Awake.
    /// </summary>
    public ScoreEmitter()
    {
        noteSingleScoreDict = new Dictionary<Note, SingleScore>();
        queueScoreZoneLimit = 10;
        queueScoreZonePointDict = new Dictionary<Enums.ScoreZone, int>
        {
            { Enums.ScoreZone.Excellent, 80 },
            { Enums.ScoreZone.Perfect, 100 }
        };
        oneTenthSecondValue = 1;
        oneKeyValue = 1;
        scoreZonePointsDict = new Dictionary<Enums.ScoreZone, int>
        {
            { Enums.ScoreZone.Good, 3 },
            { Enums.ScoreZone.Excellent, 6 },
            { Enums.ScoreZone.Perfect, 9 }
        };
        queueScoreZone = new List<Enums.ScoreZone>();
    }

    #endregion
    #region ISaveGameSupport implementation

    /// <summary>
    /// Saving is possible only when every label in the pool allows it.
    /// </summary>
    public bool CanWrite()
    {
        for (int count = 0; count < singleScores.Length; ++count)
        {
            if (!singleScores[count].CanWrite())
            {
                return false;
            }
        }
        return true;
    }

    public void Write(GameBinaryWriter writer)
    {
        // Layout: count, then per entry the note ID, the label's index in singleScores and the
        // label's own data; then per label a flag, with the data of a label its note has already
        // let go; then the streak bonus still on its way. Read must follow the same order.
        writer.Write(noteSingleScoreDict.Count);
        foreach (KeyValuePair<Note, SingleScore> pair in noteSingleScoreDict)
        {
            writer.Write(NoteEmitter.Instance.GetNoteID(pair.Key));
            writer.Write(System.Array.IndexOf(singleScores, pair.Value));
            pair.Value.Write(writer);
        }
        foreach (SingleScore singleScore in singleScores)
        {
            bool released = singleScore.InUse && !noteSingleScoreDict.ContainsValue(singleScore);
            writer.Write(released);
            if (released)
                singleScore.Write(writer);
        }
        writer.Write(queueScoreZonePending);
        // The pending time is stored as seconds left rather than as an absolute Time.time, so Read
        // can restart the wait against its own clock.
        writer.Write(queueScoreZonePendingTime - Time.time);
    }

    /// <summary>
    /// Expects noteSingleScoreDict to start empty, since Add throws on a note already present, and
    /// needs NoteEmitter to resolve the saved IDs. Label indices refer to singleScores, so the pool
    /// must be in the same order as when it was written. A positive pending bonus restarts its
    /// coroutine with the time that was left.
    /// </summary>
    public void Read(GameBinaryReader reader)
    {
        int mapSize = reader.ReadInt32();
        for (int i = 0; i < mapSize; ++i)
        {
            Note note = NoteEmitter.Instance.GetNote(reader.ReadInt32());
            SingleScore singleScore = singleScores[reader.ReadInt32()];

            noteSingleScoreDict.Add(note, singleScore);
            singleScore.Read(reader);
        }
        foreach (SingleScore singleScore in singleScores)
        {
            if (reader.ReadBoolean())
                singleScore.Read(reader);
        }
        int pending = reader.ReadInt32();
        float pendingTime = reader.ReadSingle();
        if (pending > 0)
            StartCoroutine(QueueScoreZoneCoroutine(pendingTime, pending));
    }

    public void InitializeAfterLoad()
    {
        for (int count = 0; count < singleScores.Length; count++)
        {
            singleScores[count].InitializeAfterLoad();
        }
    }

    #endregion
    #region Singleton

    private static ScoreEmitter instance = null;

    #endregion
    #region Properties

    public static ScoreEmitter Instance
    {
        get { return instance; }
    }

    #endregion
    #region Private methods

    /// <summary>
    /// The first caller becomes the instance and later objects leave it unchanged, so the static
    /// fields set in Start point to the first emitter.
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

    void Awake()
    {
        BonusScore = null;       
    }

    /// <summary>
    /// Order matters: Initialize sets instance before the Fill methods copy it into the static
    /// fields.
    /// </summary>
    void Start()
    {
        Initialize();
        FillNoteStaticFields();
        FillSingleScoreStaticFields();
        FillPianoStaticFields();
    }

    private void FillNoteStaticFields()
    {
        Note.scoreEmitterInstance = instance;
    }

    private void FillSingleScoreStaticFields()
    {
        SingleScore.scoreEmitterInstance = instance;
    }

    private void FillPianoStaticFields()
    {
        Piano.scoreEmitterInstance = instance;
    }

    #endregion
    #region Public methods

    /// <summary>
    /// Takes the first free label for the note. A note that already has a label returns at once, so
    /// a repeat call counts toward neither the combo nor the streak. If every label is busy no
    /// label appears, but the hit still counts. Multiplier is set before Score because the Score
    /// setter builds the text from both, so a Perfect at multiplier 3 shows 27.
    /// </summary>
    public void ReleaseSingleScore(Note note, Vector3 position, Enums.ScoreZone scoreZone)
    {
        for (int count = 0; count < singleScores.Length; ++count)
        {
            if (!singleScores[count].InUse)
            {
                if (noteSingleScoreDict.ContainsKey(note))
                {
                    // note already exists
                    return;
                }
                noteSingleScoreDict.Add(note, singleScores[count]);
                singleScores[count].Multiplier = GameGUI.Instance.multiplierValue;
                singleScores[count].Score = scoreZonePointsDict[scoreZone];
                singleScores[count].Position = position;
                singleScores[count].PlayScaleUpAnimation();
                break;
            }
            if (count == singleScores.Length - 1)
            {
                break;
            }
        }
        GameGUI.Instance.IncreaseQueueNoteCount();
        GatherQueueScoreZone(note, scoreZone);
    }

    /// <summary>
    /// Works like ReleaseSingleScore, but with a fixed multiplier of 1 and the given score, and it
    /// leaves the combo and the streak alone.
    /// </summary>
    public void ReleaseBonusSingleScore(Note note, Vector3 position, int score)
    {
        for (int count = 0; count < singleScores.Length; ++count)
        {
            if (!singleScores[count].InUse)
            {
                if (noteSingleScoreDict.ContainsKey(note))
                {
                    // note already exists
                    return;
                }
                noteSingleScoreDict.Add(note, singleScores[count]);
                singleScores[count].Multiplier = 1;
                singleScores[count].Score = score;
                singleScores[count].Position = position;
                singleScores[count].PlayScaleUpAnimation();
                break;
            }
            if (count == singleScores.Length - 1)
            {
                break;
            }
        }
    }

    /// <summary>
    /// The mapping is removed at once, while the label stays InUse until its scale-down finishes;
    /// Write saves such labels separately.
    /// </summary>
    public void RemoveSingleScore(Note note)
    {
        if (!noteSingleScoreDict.ContainsKey(note))
        {
            // note does not exist
            return;
        }
        noteSingleScoreDict[note].PlayScaleDownAnimation();
        noteSingleScoreDict.Remove(note);
    }

    /// <summary>
    /// Throws if the note has no label, as the dictionary indexer does for a missing key.
    /// </summary>
    public SingleScore GetNoteSingleScore(Note note)
    {
        return noteSingleScoreDict[note];
    }

    /// <summary>
    /// A Good hit breaks both the streak and the combo.
    /// </summary>
    private void GatherQueueScoreZone(Note note, Enums.ScoreZone scoreZone)
    {
        if (scoreZone == Enums.ScoreZone.Good)
        {
            ResetQueueScoreZone();
            GameGUI.Instance.resetCombo();
            return;
        }
        GameGUI.Instance.addToCombo();
        if (scoreZone == Enums.ScoreZone.Perfect)
        {
            GameGUI.Instance.IncreasePerfectNoteCount();
        }
        queueScoreZone.Add(scoreZone);
        // Each Excellent or Perfect hit extends the combo and the streak. On the tenth hit the
        // streak is summed at 80 per Excellent and 100 per Perfect: nine Perfect and one Excellent
        // give 980, and ten Perfect give 1000, doubled to 2000. The GUI release call returns the
        // delay before the bonus reaches the total.
        if (queueScoreZone.Count == queueScoreZoneLimit)
        {
            queueScoreZoneScore = 0;
            for (int count = 0; count < queueScoreZone.Count; ++count)
            {
                queueScoreZoneScore += queueScoreZonePointDict[queueScoreZone[count]];
            }
            if (queueScoreZone.Contains(Enums.ScoreZone.Excellent))
            {
                StartCoroutine(QueueScoreZoneCoroutine(GameGUI.Instance.ReleaseExcellentBonusScore(queueScoreZoneScore), queueScoreZoneScore));
            }
            else
            {
                queueScoreZoneScore *= 2;
                StartCoroutine(QueueScoreZoneCoroutine(GameGUI.Instance.ReleasePerfectBonusScore(queueScoreZoneScore), queueScoreZoneScore));
            }
            // Only the zone list is cleared, so queueScoreZoneScore still holds the payout passed
            // to ReleaseBonusNote.
            ResetQueueScoreZone();
            if (BonusScore != null)
            {
                BonusScore();
            }
            if (ReleaseBonusNote != null)
            {
                ReleaseBonusNote(note, queueScoreZoneScore);
            }
        }
    }

    /// <summary>
    /// Keeps the bonus in queueScoreZonePending while it waits, so a save made in that window can
    /// carry it over; the total is raised only when the wait ends.
    /// </summary>
    private IEnumerator QueueScoreZoneCoroutine(float waitTime, int score)
    {
        queueScoreZonePending = score;
        queueScoreZonePendingTime = Time.time + waitTime;
        yield return new WaitForSeconds(waitTime);
        queueScoreZonePending = 0;
        IncreaseTotalScore(score);
    }
    private void ResetQueueScoreZone()
    {
        if (queueScoreZone.Count > 0)
        {
            queueScoreZone.Clear();
        }
    }

    /// <summary>
    /// Dropping the multiplier also ends the current streak.
    /// </summary>
    public void ResetMultiplier()
    {
        GameGUI.Instance.ResetMultiplier();
        ResetQueueScoreZone();
    }

    public void IncreaseTotalScore(int additionalScore)
    {
        GameGUI.Instance.IncreaseTotalScore(additionalScore);
    }

    #endregion
}
