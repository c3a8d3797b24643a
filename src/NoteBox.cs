/*
 * Shows one note as a labelled box. CreateNote sets its name and time, places it on a timeline and
 * starts it switched off. On enables its collider and tints it white, Off disables the collider
 * and tints it red, and Play sounds the note only while it is on.
 */
using UnityEngine;

public class NoteBox : MonoBehaviour
{
    public bool isCheckMatch;

    [SerializeField]
    private TextMesh textNote;

    [SerializeField]
    private SpriteRenderer srNote;

    private float   noteTime;
    public  string  noteName;

    private Transform       trNoteBox;
    private BoxCollider2D   colliderBox;

    private bool    isOn    = true;

    public  string  NoteName
    {
        get { return noteName; }
    }

    public  float   NoteTime
    {
        get { return noteTime; }
    }

    public  void    CreateNote(string name, float time)
    {
        Init(name, time);
    }

    public  void    On()
    {
        isOn    = true;
        colliderBox.enabled = true;
        srNote.color = Color.white;
    }

    public  void    Off()
    {
        isOn    = false;
        colliderBox.enabled = false;
        srNote.color = Color.red;
    }

    public  void    Play()
    {
        if (isOn == true)
            AudioController.Play(noteName);
    }

    /// <summary>
    /// Example: time 2 with a collider 0.5 wide and 1 high puts the box at x 2.25, y -1, so its
    /// left edge sits at the time value.
    /// </summary>
    private void    Init(string name, float time)
    {
        noteName    = name;
        noteTime    = time;

        textNote.text = noteName;
        trNoteBox.localPosition = new Vector3(time + (colliderBox.size.x / 2.0f), -colliderBox.size.y, 0.0f);

        Off();
    }

    /// <summary>
    /// Components are cached here, so CreateNote must come after Awake.
    /// </summary>
    private void    Awake()
    {
        trNoteBox       = gameObject.transform;
        colliderBox     = gameObject.GetComponent<BoxCollider2D>();
    }
}
