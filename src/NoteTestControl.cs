/*
 * Plays stage data entry 1 and, on each left click, triggers a note, advancing to the next part
 * after every 14 notes.
 */
using UnityEngine;

public class NoteTestControl : MonoBehaviour
{

    int testCheckNum;

    void Start()
    {
        NotePlayManager.Play(GameInfo.listStageData[1]);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // The count is checked before NoteOn, so the 15th click advances the part first and
            // then plays.
            if (testCheckNum >= 14)
            {
                NotePlayManager.NextPartStep();
                testCheckNum = 0;
            }
            
            NotePlayManager.NoteOn();
            testCheckNum++;
        }
    }


}
