/*
 * Static helpers that turn a stage's note line count into a tier of 0, 1 or 2, then use that tier
 * to pick a speed from a per-tier list or a first-clear coin amount.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameUtil : MonoBehaviour
{
    public static int GetStageLevel(StageData data)
    {
        int countNote = data.NoteLineCount;

        // Tiers split at 50 and 90 notes: 49 gives 0, 50 and 89 give 1, and 90 or more give 2.
        if (countNote < 50)
        {            
            return 0;
        }
        else if (countNote >= 50 && countNote < 90)
        {            
            return 1;
        }
        else if (countNote >= 90)
        {            
            return 2;
        }

        return 0;
    }

    public static float GetLevelSpeed(float count, float max)
    {
        List<float> listBirdLevel = GameInfo.listBirdSpeedLevel[GetStageLevel (GameInfo.inGameStageData)];
        // Each full multiple of max is one step, so count 25 with max 10 floors 2.5 to level 2;
        // levels past the list's end reuse its last speed.
        int level = (int)Mathf.Floor(count/max);
        if(level < listBirdLevel.Count)
        {
            return listBirdLevel[level];
        }

        return listBirdLevel[listBirdLevel.Count - 1];
    }

    public static int GetLevelFirstClearCoin(StageData data)
    {
        switch(GetStageLevel(data))
        {
            case 0:
                return CommonDefine.INGAME_FIRST_CLEAR_COIN_FOR_LEVEL1;
            case 1:
                return CommonDefine.INGAME_FIRST_CLEAR_COIN_FOR_LEVEL2;
            case 2:
                return CommonDefine.INGAME_FIRST_CLEAR_COIN_FOR_LEVEL3;
        }

        return 0;
    }
}
