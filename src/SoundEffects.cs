/*
 * Singleton that plays a camera animation clip for a key number. In Start, the first instance to
 * initialize registers itself and is passed to Piano.soundEffectsInstance.
 */
using UnityEngine;

public class SoundEffects : MonoBehaviour {

    private bool initialized;

    private readonly string[] mainCameraFakeSounds = { "FakeSound0", "FakeSound1", "FakeSound2", "FakeSound3", "FakeSound4", "FakeSound5", "FakeSound6" };

    public Animation mainCameraAnimation;

    private static SoundEffects instance = null;
    public static SoundEffects Instance
    {
        get {return instance;}
    }

    public void Initialize()
    {
        if (initialized) return;
        // Later instances leave the static field unchanged, so Instance keeps the first one.
        if (Instance != null) return;

        instance = this;
        if(instance != null)
        {
            initialized = true;
        }
    }

    void Start()
    {
        Initialize();

        FillPianoStaticFields();
    }

    private void FillPianoStaticFields()
    {
        Piano.soundEffectsInstance = instance;
    }

    /// <summary>
    /// keyNr must be between 0 and 6. A call made while a camera clip is playing is dropped, not
    /// queued.
    /// </summary>
    public void PlayFakeSound(int keyNr)
    {
        if (mainCameraAnimation.isPlaying) return;

        mainCameraAnimation.Play(mainCameraFakeSounds[keyNr]);
    }
}
