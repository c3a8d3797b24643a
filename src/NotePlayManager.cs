using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// 노트 플레이바
// 노트 재생바 이동 ( Width에 따라 변경 )
// Note Line 관리
// 노트 Line Manager
// 노트 Managerd

public class NotePlayManager : MonoBehaviour {

    /// <summary>
    /// Set in Awake; every static member uses it, so they fail before this object has woken.
    /// </summary>
    static NotePlayManager instance;

	/// <summary>
	/// Extra time after the last note before the needle loops.
	/// </summary>
	const float NOTE_PLAY_END_GAP_DURATION = 1.0f;
	const float NOTE_INFINITY_MODE_PART_GAP_TIME = 0.5f;

	[SerializeField]
	NoteNeedle needle;

    //=====================================
    // Member Variables
    //=====================================
	float endPlayTime;		// finish a part music
	int notePartCount;		// a part of total music
	int notePlayCount;		// a part of note count
	bool isPlay;	// if dont stop this variable -> true

	//=====================================
	// Coroutines
	//=====================================
	Coroutine coroutineNotePlay;

	//=====================================
    // Data Lists
	//=====================================
	StageData currentStageData;

    // 노트 플래이 데이터
    List<string> listNotePlayData = new List<string>(); 

    // 노트 데이터 ( All notebox count / 7 개의 배열 )
	List<List<NoteData[]>> listNoteData = new List<List<NoteData[]>>(); // note line CSV Data

	/// <summary>
	/// Outer list is parts, inner list is the note lines of that part.
	/// </summary>
	public List<List<NoteLine>> listNoteLine = new List<List<NoteLine>>(); // note container
	// select play mode
	List<NoteLine> listNotePreviewLine = new List<NoteLine>(); // note container

    //=====================================
    // Getter Methods
    //=====================================

    public static int PlayCount { get { return instance.listNoteLine.Count; } }

	public static int PartCount { get { return instance.notePartCount; } }

    //=====================================
    // Public Methods
    //=====================================

    public static void SetFirstTime() 
	{
		instance.Init();
		// Init clears lines first, then every pooled object is despawned.
		MWPoolManager.DespawnAll();
	}

	// 게임 시작을 위한 초기화
	// Play using StageData
	public static void Play(StageData data) 
	{
		// Previous lines are cleared before a new stage is built, so lines never pile up between
		// plays.
		Clear();

		instance.CreateStageData(data);
		if (GameInfo.isNoteEditorMode)
			instance.needle.Play(instance.GetNoteLineAllCount());
	}

	public static void PlayForPreview(int index)
	{
        Clear();

		instance.CreatePreviewNoteData(index);
		instance.needle.Play(1);
	}

	// start game
	public static void PlayContinue()
	{
		instance.needle.PlayContinue();
	}

	public static void PlayForInfinity()
    {
		instance.SetInfinityMode();
    }

	public static void Stop()
    {
		instance.needle.Stop();
    }

	public static void NoteOffAll()
	{
	}

	// Note 연주 시작
	public static void NoteOn()
	{
		instance.NoteLineOn();
	}

	public static void NextPartStep()
	{
		instance.NextPart();
	}

	// Clear All elements
	public static void Clear()
    {
        // Pooled objects are returned only when active.
        foreach (List<NoteLine> line in instance.listNoteLine)
        {
			foreach (NoteLine info in line)
            {
				info.Clear();

                // pool manager
                if (info.gameObject.activeSelf)
                {
                    MWPoolManager.DeSpawn(info.transform);
                }

            }
			line.Clear();
        }


        foreach (NoteLine line in instance.listNotePreviewLine)
        {
            line.Clear();

            // pool manager
            if (line.gameObject.activeSelf)
            {
                MWPoolManager.DeSpawn(line.transform);
            }
        }
        instance.listNoteLine.Clear();
        instance.listNotePreviewLine.Clear();
    }

	//=====================================
	// Private Methods
	//=====================================
	void Init()
	{
		// Clear has already emptied listNoteLine, so the Init loop below finds no lines to visit.
		Clear();

		foreach (List<NoteLine> line in listNoteLine)
		{
			foreach (NoteLine note in line)
            {
				note.Init();
            }
		}

		notePartCount = 0;
		notePlayCount = 0; 

		currentStageData = null;
    }

	void CreatePreviewNoteData(int index)
	{
		NoteData[] stageData = GameInfo.listPreviewData[index];

        endPlayTime = 0;

		for (int i = 0; i < stageData.Length; i++)
        {
			// Preview duration is the latest note time in the data, parsed from text.
			if (endPlayTime < float.Parse(stageData[i].time, CultureInfo.InvariantCulture))
            {
				endPlayTime = float.Parse(stageData[i].time, CultureInfo.InvariantCulture);
            }


        }


		Transform trLine = MWPoolManager.Spawn("NoteLine", null, -1f);
		trLine.localPosition = Vector3.zero;
		NoteLine noteLine = trLine.GetComponent<NoteLine>();

		noteLine.CreateNotePlayer(stageData, 0, this.gameObject.transform);
		noteLine.OnAll();
        
        listNotePreviewLine.Add(noteLine);
		needle.SetDuration(endPlayTime + NOTE_PLAY_END_GAP_DURATION);
	}

	void CreateStageData(StageData stageData)
	{
		currentStageData = stageData;

		listNoteData = stageData.ListNotePartData;

		for (int noteCount = 0; noteCount < listNoteData.Count; noteCount++)
        {
			List<NoteData[]> notePartData = listNoteData[noteCount];
			List<NoteLine> listNotePart = new List<NoteLine>();

			for (int lineCount = 0; lineCount < notePartData.Count; lineCount++)
			{
				NoteLine noteLine = null;

				if (GameInfo.isNoteEditorMode)
                {
					Transform trLine = MWPoolManager.Spawn("NoteLine", null, -1f);
					trLine.localPosition = Vector3.zero;
					noteLine = trLine.GetComponent<NoteLine>();
                }
				else
                {
					// In play mode lines are spawned too, but left where the pool puts them.
					noteLine = MWPoolManager.Spawn("NoteLine", null, -1f).GetComponent<NoteLine>();
                }

				NoteData[] lineData = notePartData[lineCount];

                // Gives each line a running row index over all parts, so rows stack downward
                // without overlap.
                noteLine.CreateNotePlayer(lineData, noteCount * 14 + lineCount, this.gameObject.transform);

				listNotePart.Add(noteLine);
			}

			listNoteLine.Add(listNotePart);
		}

		endPlayTime = stageData.GetPartEndTime();
		needle.SetDuration(endPlayTime + NOTE_PLAY_END_GAP_DURATION);


	}

	/// <summary>
	/// Lays all parts side by side: each part starts where the previous one ended plus a 0.5 s gap.
	/// </summary>
	void SetInfinityMode()
    {
		endPlayTime = 0;
        for (int noteCount = 0; noteCount < listNoteLine.Count; noteCount++)
        {
            List<NoteLine> line = listNoteLine[noteCount];

            foreach (NoteLine info in line)
            {
				// Part 0 sits at x = 0; if part 0 ends at 10 s, part 1 sits at x = 10.5.
				info.SetPosition(endPlayTime);
                info.OnAll();
            }
			endPlayTime += currentStageData.GetPartEndTime(noteCount * 14) + NOTE_INFINITY_MODE_PART_GAP_TIME;
        }
		// Set EndPlay Time
		needle.SetDuration(endPlayTime + NOTE_PLAY_END_GAP_DURATION);
		// Play Music Start Position = 0;
		needle.PlayContinue(0);
    }

	// 남은 라인 Count
	int GetNoteLineAllCount()
    {
		int count = 0;
		for (int i = 0; i < listNoteLine.Count; i++)
        {
			for (int j = 0; j < listNoteLine[i].Count; j++)
            {
				count++;
            }
        }
		return count;
    }

	/// <summary>
	/// Stays on the last part; moving on turns off the current part's notes and resets the line
	/// index.
	/// </summary>
	void NextPart()
	{
		// 다음 파트로 넘어감.
		if (notePartCount < listNoteLine.Count - 1)
        {
			List<NoteLine> line = listNoteLine[notePartCount];
			for (int i = 0; i < line.Count; i++)
            {
				line[i].OffAll();
			}
			// 파트 증가
			notePartCount++;
			notePlayCount = 0;

			ChangeNoteIndex(notePartCount);
		}
	}

	// play first note of note line
	void PlayFirstNote()
	{
        // Note 만큼 있을 경우에만 뽑아옴.

        if (notePlayCount < listNoteLine[notePartCount].Count)
        {
            MWLog.Log("notePartCount :: " + notePartCount + ", notePlayCount :: " + notePlayCount);

            // 현재 스킵중이므로 무조건 첫번째 아이템만 재생하도록 함. (현재 노트라인에서 첫번째 요소 재생)
            listNoteLine[notePartCount][notePlayCount].PlayFirstNoteBox();
        }
	}

	void NoteLineOn()
	{
        // Note 만큼 있을 경우에만 뽑아옴.
        if (notePlayCount < listNoteLine[notePartCount].Count)
        {
            MWLog.Log("notePartCount :: " + notePartCount + ", notePlayCount :: " + notePlayCount);

            listNoteLine[notePartCount][notePlayCount].OnAll();

			PlayFirstNote();

            notePlayCount++;
        }
    }

	void ChangeNoteIndex(int index)
    {
		// The needle duration follows the end time of the new part.
		endPlayTime = currentStageData.GetPartEndTime(index * 14);
		needle.SetDuration(endPlayTime + NOTE_PLAY_END_GAP_DURATION);
    }



	void Awake()
	{
        // Frame rate is fixed at 60, which paces the needle's per-frame steps.
        Application.targetFrameRate = 60;

        instance = this;
	}

}
