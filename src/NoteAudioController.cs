/*
 * Plays note sounds from child AudioSources looked up by name. A static instance set in Awake
 * serves both static Play methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NoteAudioData
{
    public NoteType type;
    public AudioClip audioClip;
}

public class NoteAudioController : MonoBehaviour
{
    private static NoteAudioController instance;

    private Dictionary<string, AudioSource> dicNoteAudio = new Dictionary<string, AudioSource>();

    public  static  void    Play(NoteType type)
    {
        instance.PlayNote(type);
    }

    public  static  void    Play(string key)
    {
        instance.PlayKey(key);
    }

    /// <summary>
    /// Example: an enum name such as A_Sharp_3 becomes A#3, since "_Sharp_" turns into "#" before
    /// the remaining underscores are removed.
    /// </summary>
    public  static  string   ConvertEnumToNote(NoteType type)
    {
        var name = string.Format("{0}", type);
        name = name.Replace("_Sharp_", "#");
        name = name.Replace("_", string.Empty);

        return name;
    }

    private void    PlayNote(NoteType type)
    {
        var audio = dicNoteAudio[ConvertEnumToNote(type)];
        audio.Play();
    }

    private void    PlayKey(string key)
    {
        var audio = dicNoteAudio[key];
        audio.Play();
    }

    /// <summary>
    /// Each child's name, minus any " (1)" suffix, becomes its key. Dictionary.Add throws if two
    /// children give the same key.
    /// </summary>
    private void    Awake()
    {
        instance = this;

        foreach (Transform data in gameObject.transform)
        {
            dicNoteAudio.Add(data.name.Replace(" (1)", string.Empty), data.GetComponent<AudioSource>());
        }
    }
}
