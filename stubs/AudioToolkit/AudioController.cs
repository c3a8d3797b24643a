// Stand-in for the Audio Toolkit's AudioController, the game's sound device: there is no sound
// here, so Play and Stop log the audio item's id unless sound is muted; the mute switch is kept and
// the global volume is taken and dropped.
using UnityEngine;

public class AudioController
{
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
    }

    public static void MuteSound(bool mute)
    {
        muted = mute;
    }
}
