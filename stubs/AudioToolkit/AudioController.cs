// Stand-in for the Audio Toolkit's AudioController, the game's sound device: there is no sound
// here, so Play and Stop log the audio item's id unless sound is muted; the global volume and the
// mute switch are kept.
using UnityEngine;

public class AudioController
{
    private static float globalVolume = 1f;
    private static bool muted;

    public static void Play(string audioID)
    {
        if (!muted)
        {
            Debug.Log("AudioController.Play :: " + audioID);
        }
    }

    public static void Stop(string audioID)
    {
        if (!muted)
        {
            Debug.Log("AudioController.Stop :: " + audioID);
        }
    }

    public static void SetGlobalVolume(float volume)
    {
        globalVolume = volume;
    }

    public static void MuteSound(bool mute)
    {
        muted = mute;
    }
}
