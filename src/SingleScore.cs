/*
 * A pooled floating score label that shows its score times its multiplier. PlayScaleUpAnimation
 * claims it and starts it growing, PlayScaleDownAnimation starts shrinking it once at least half a
 * second has passed since the claim, and OnScaleDownFinished adds its points to the total and
 * frees it. The state field tracks this cycle, so Write and Read can save the label and resume its
 * animation at the same point.
 */
using UnityEngine;

public class SingleScore : MonoBehaviour, ISaveGameSupport
{
    #region Fields

    public static ScoreEmitter                  scoreEmitterInstance;
    public Animation                            animationComponent;
    public Transform                            transfigure;
    public SpriteText                           spriteText;

    private int                                 scoreValue;
    private int                                 multiplierValue = 1;
    private bool                                inUse;
    private float                               releaseTime;
    private SingleScore.ScoreState              state;

    private static string                       scaleUp = "ScaleUp";
    private static string                       scaleDown = "ScaleDown";
    /// <summary>
    /// Shared by every label; it is where each label returns when freed, and each label's Write and
    /// Read also save and restore it.
    /// </summary>
    private static Vector3                      orginPosition = Vector3.zero;
    private static Vector3                      additionalPosition = new Vector3(0.0f, 0.2f, -0.3f);
    /// <summary>
    /// Shortest time a label stays in ScaleUp before the scale-down may start.
    /// </summary>
    private static float                        scaleUpAnimationTime = 0.5f;

    #endregion
    #region ISaveGameSupport implementation

    public bool CanWrite()
    {
        return true;
    }

    public void Write(GameBinaryWriter writer)
    {
        writer.Write(spriteText.Text);
        writer.Write(scoreValue);
        writer.Write(multiplierValue);
        writer.Write(inUse);
        // Stored as seconds relative to Time.time, so Read can rebase it on the new clock.
        writer.Write(releaseTime - Time.time);
        writer.Write((int)state);
        writer.Write(orginPosition);
        writer.Write(transfigure.position);

        // Only the clip the state depends on is saved: its enabled flag and, while it is enabled,
        // its playback time.
        switch (state)
        {
            case ScoreState.ScaleUp:
            case ScoreState.ScaleDown:
                writer.Write(animationComponent[scaleUp].enabled);
                if (animationComponent[scaleUp].enabled)
                {
                    writer.Write(animationComponent[scaleUp].time);
                }
                break;
            case ScoreState.ScaleDownAnim:
                writer.Write(animationComponent[scaleDown].enabled);
                if (animationComponent[scaleDown].enabled)
                {
                    writer.Write(animationComponent[scaleDown].time);
                }
                break;
        }
    }

    public void Read(GameBinaryReader reader)
    {
        spriteText.Text = reader.ReadString();
        scoreValue = reader.ReadInt32();
        multiplierValue = reader.ReadInt32();
        inUse = reader.ReadBoolean();
        releaseTime = Time.time + reader.ReadSingle();
        state = (ScoreState)reader.ReadInt32();
        orginPosition = reader.ReadVector3();
        transfigure.position = reader.ReadVector3();

        // Each clip is started, set to the saved time, or to its end if it had stopped, and
        // sampled so the pose shows at once. A label saved while waiting in ScaleDown gets its
        // scale-up pose and then asks for the scale-down again, which waits out whatever remains
        // of the half second.
        switch (state)
        {
            case ScoreState.ScaleUp:
            case ScoreState.ScaleDown:
                animationComponent.Play(scaleUp);
                if (reader.ReadBoolean())
                {
                    animationComponent[scaleUp].time = reader.ReadSingle();
                    animationComponent.Sample();
                }
                else
                {
                    animationComponent[scaleUp].normalizedTime = 1.0f;
                    animationComponent.Sample();
                }
                if (state == ScoreState.ScaleDown)
                {
                    PlayScaleDownAnimation();
                }
                break;
            case ScoreState.ScaleDownAnim:
                animationComponent.Play(scaleDown);
                if (reader.ReadBoolean())
                {
                    animationComponent[scaleDown].time = reader.ReadSingle();
                    animationComponent.Sample();
                }
                else
                {
                    animationComponent[scaleDown].normalizedTime = 1.0f;
                    animationComponent.Sample();
                }
                break;
        }
    }

    public void InitializeAfterLoad()
    {
    }

    #endregion
    #region ScoreState

    public enum ScoreState
    {
        NotUsed,
        Used,
        ScaleUp,
        ScaleDown,
        ScaleDownAnim
    }

    #endregion
    #region Properties

    public bool InUse
    {
        get { return inUse; }
    }

    public int Score
    {
        get { return scoreValue; }
        // Refreshes the text with the multiplier in effect, so Multiplier has to be set first; the
        // Multiplier setter does not update the text.
        set 
        { 
            scoreValue = value; 
            spriteText.Text = (scoreValue * multiplierValue).ToString();
        }
    }

    public void IncreaseScore(int additionalScore)
    {
        scoreValue += additionalScore;
        spriteText.Text = (scoreValue * multiplierValue).ToString();
    }

    public int Multiplier
    {
        get { return multiplierValue; }
        set { multiplierValue = value; }
    }

    public Vector3 Position
    {
        // Places the label away from the given point by additionalPosition.
        set { transfigure.position = value + additionalPosition; }
    }

    #endregion
    #region Public methods

    public void PlayScaleUpAnimation()
    {
        inUse = true;
        state = ScoreState.ScaleUp;
        animationComponent.Play(scaleUp);
        releaseTime = Time.time;
    }

    /// <summary>
    /// Example: a label claimed at 10.0 and called at 10.2 is under 0.5 s old, so Invoke repeats
    /// the call in 0.3 s, and meanwhile the state reads ScaleDown.
    /// </summary>
    public void PlayScaleDownAnimation()
    {
        state = ScoreState.ScaleDown;
        if (Time.time - releaseTime < scaleUpAnimationTime)
        {
            Invoke("PlayScaleDownAnimation", scaleUpAnimationTime - (Time.time - releaseTime));
            return;
        }

        state = ScoreState.ScaleDownAnim;
        animationComponent.Play(scaleDown);
    }

    /// <summary>
    /// Pays score times multiplier to the total, so 9 at multiplier 3 adds 27, then resets the
    /// label so the pool can reuse it.
    /// </summary>
    public void OnScaleDownFinished()
    {
        scoreEmitterInstance.IncreaseTotalScore(scoreValue * multiplierValue);
        transfigure.position = orginPosition;
        scoreValue = 0;
        multiplierValue = 1;
        inUse = false;
        state = ScoreState.NotUsed;
    }

    #endregion
}
