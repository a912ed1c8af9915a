/*
 * Plays the animSfx clip at index id once on NoteEmitter's music source, and does nothing for a
 * missing array, an out-of-range index or an empty slot.
 */
using UnityEngine;

public class AnimationSFXPlayer : MonoBehaviour
{
    public void playSound(int id)
    {
        if (Saver.Instance.animSfx == null)
            return;
        if (id < 0 || id >= Saver.Instance.animSfx.Length)
            return;
        if (Saver.Instance.animSfx[id] == null)
            return;
        NoteEmitter.Instance.musicAudioSource.PlayOneShot(Saver.Instance.animSfx[id]);
    }
}
