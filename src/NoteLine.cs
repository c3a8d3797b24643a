using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Holds the NoteBoxes of one note line: pooled objects under this transform, which start switched
/// off.
/// </summary>
public class NoteLine : MonoBehaviour {

	const float NOTE_GAP_Y = 0.2f;

	//=====================================
	// Components
	//=====================================

	// Note Line 
	Transform trNoteLine;

	// Note List
	public List<NoteBox> listNoteBox = new List<NoteBox>(); 

	//=====================================
	// Getter & Setter
	//=====================================

	public List<NoteBox> ListNoteBox { get { return listNoteBox; } }

	//=====================================
	// Public Methods
	//=====================================

	public void Init()
	{
		// Only forgets the boxes; pooled boxes are returned to the pool by Clear, not here.
		listNoteBox.Clear();
	}

	// Note 데이터로 NoteBox를 생성하는 함수
	public void CreateNotePlayer(NoteData[] data, int id, Transform parent = null)
	{
		for (int i = 0; i < data.Length; i++)
		{
			if (GameInfo.isNoteEditorMode)
            {
				// Both modes spawn pooled boxes that start off; only the editor also places the line.
				CreateObject(data[i], this.gameObject.transform);

                if (parent != null)
                {
                    this.gameObject.transform.SetParent(parent);
                    // Each line sits NOTE_GAP_Y below the previous one, so id 3 lands at y = -0.6.
                    this.gameObject.transform.localPosition = new Vector3(0, -id * NOTE_GAP_Y, 0);
                }
            }
			else
            {
				CreateObject(data[i], trNoteLine);
            }

        }
	}

	/// <summary>
	/// Moves only x and keeps the line's current y from CreateNotePlayer.
	/// </summary>
	public void SetPosition(float posX)
    {
		Vector3 lp = trNoteLine.localPosition;
		lp.x = posX;
		trNoteLine.localPosition = lp;
    }

	// NoteBox중에 첫번재 Box를 플레이 하도록 함.
	public void PlayFirstNoteBox()
	{
		if (listNoteBox.Count > 0)
        {
			listNoteBox[0].Play();
		}
	}

	public void OnAll()
	{
		foreach (NoteBox box in listNoteBox)
		{
            box.On();
        }
	}

	public void OffAll()
	{
		foreach (NoteBox box in listNoteBox)
        {
            box.Off();
        }
	}

	public void Clear()
	{
		// Only boxes still active are despawned, so a box already taken back is not despawned
		// twice.
		foreach (NoteBox box in listNoteBox)
		{
            // Pool Manager Despawn
            if (box.gameObject.activeSelf)
            {
                MWPoolManager.DeSpawn(box.transform);
            }
        }

        listNoteBox.Clear();
	}

	//=====================================
	// Private Methods
	//=====================================

	void CreateObject(NoteData data, Transform parent = null)
	{
		string name = data.name;
		float time = float.Parse(data.time, CultureInfo.InvariantCulture);

		// Boxes are spawned under trNoteLine, which Awake sets, so this must run after Awake.
		Transform trNote = MWPoolManager.Spawn("NoteBox", trNoteLine, -1f);
		NoteBox noteBox = trNote.GetComponent<NoteBox>();
		noteBox.CreateNote(name, time);
		listNoteBox.Add(noteBox);
	}

	// Called On Awake
	void Awake()
    {
		trNoteLine = this.gameObject.transform;
    }

}
