/*
 * Holds one stage's saved progress and its song, with note lines grouped into parts of up to 14.
 * Add is called once per note line and opens a new part when the last one is full; EndData must
 * then run to record each part's latest note time, which GetPartEndTime looks up by line index.
 * Progress starts as first-clear and locked with a price of -1, and changes only through the
 * setters.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

[System.Serializable]
public class StageData  {

    public StageType type;

    float currentAchievement;
    int bestScore;
    int coinBonusRate;

    /// <summary>
    /// One entry per part, filled by EndData, so entry i is the latest note time in
    /// listNotePartData[i].
    /// </summary>
    public List<float> listPartEndTime = new List<float>();

    // 각 스테이지별 곡 데이터... 스테이지별 곡을 통으로 올림.
    List<List<NoteData[]>> listNotePartData = new List<List<NoteData[]>>();

    bool isFirstClear = true;
    bool isStageLock = true;
    int price = -1;
    
    string localizeId = string.Empty;


    //=======================================
    // Constructor
    //=======================================

    public StageData(StageType _type)
    {
        type = _type;
    }

    //=======================================
    // Getter & Setter
    //=======================================

    public int NoteLineCount
    {
        // Counts lines across all parts; 30 added lines give 14 + 14 + 2 = 30.
        get {
            int count = 0;

            foreach (List<NoteData[]> notePart in listNotePartData)
            {
                foreach (NoteData[] noteLine in notePart)
                {
                    count++;
                }
            }
            return count;
        }
    }

    public float AchievementValue
    {
        get { return currentAchievement; }
    }

    public int BestScore
    {
        get { return bestScore; }
    }

    public bool FirstClear
    {
        get { return isFirstClear; }
    }

    public bool StageLock
    {
        get { return isStageLock; }
    }

    public int Price
    {
        get { return price; }
    }

	public int CoinBonusRate 
	{
		get { return coinBonusRate; }
	}

    public string LocalizeId
    {
        get { return localizeId; }
    }

    public List<List<NoteData[]>> ListNotePartData
    {
        get { return listNotePartData; }
    }

    //=======================================
    // Public Methods
    //=======================================
	public void Init()
	{
	}


    //=======================================
    // Setter
    //=======================================

    public void SetAchievement(float value)
    {
        currentAchievement = value;
    }

    public void SetBestScore(int score)
    {
        bestScore = score;
    }

    public void SetFirstClear(bool isFirst)
    {
        isFirstClear = isFirst;
    }

    public void SetLock(bool isLock)
    {
        isStageLock = isLock;
    }

    public void SetPrice(int value)
    {
        price = value;
    }

    public void SetLocalizeId(string id)
    {
        localizeId = id;
    }

	public void SetCoinBonusRate(int rate)
	{
		coinBonusRate = rate;
	}

    //=======================================
    // Note Data Getter & Setter
    //=======================================

    public void Add(NoteData[] arrData)
    {
        List<NoteData[]> listNote = null;

        // A new part opens when there is none or the last holds 14 lines, so the 15th line added
        // starts the second part.
        if (listNotePartData.Count == 0 || listNotePartData[listNotePartData.Count-1].Count >= 14)
        {
            listNote = new List<NoteData[]>();

            listNotePartData.Add(listNote);

        }
        else
        {
            listNote = listNotePartData[listNotePartData.Count - 1];
        }


        listNote.Add(arrData);

    }

    public void EndData()
    {
        float partEndTime = 0;
        for (int i = 0; i < listNotePartData.Count; i++)
        {
            List<NoteData[]> notePart = listNotePartData[i];

            for (int j = 0; j < notePart.Count; j++)
            {
                foreach (NoteData data in notePart[j])
                {
                    // Times are kept as text and parsed with the invariant culture, so a decimal
                    // point reads the same on any device locale.
                    float time = float.Parse(data.time, CultureInfo.InvariantCulture);
                    if (partEndTime < time)
                    {
                        partEndTime = time;
                    }
                }
            }

            listPartEndTime.Add(partEndTime);

            // Reset per part, so each entry is that part's own maximum rather than a running one
            // across parts.
            partEndTime = 0;
        }



    }

    public float GetPartEndTime(int index = 0)
    {
        // Takes a line index, not a part index: 14 to 27 map to part 1, so callers pass part * 14.
        // An index past the last part logs an error and returns 0.
        int listCount = (int)Mathf.Floor(index / 14f);


        if (listCount > listPartEndTime.Count-1)
        {
            MWLog.LogError("------------ Part End Time Error --------------");
            return 0;
        }
        return listPartEndTime[listCount];
    }
}
