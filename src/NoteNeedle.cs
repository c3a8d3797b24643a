/*
 * Moves a playhead across the note lines and plays each NoteBox its trigger collider touches. Play
 * puts it at x = 0, offsets and stretches it for the given number of lines, then starts a
 * coroutine that moves it right by elapsed time and jumps it back once it passes the duration plus
 * a half-second gap. SetDuration must be called for a sensible loop point; Stop zeroes it and ends
 * the coroutine. Outside editor mode the object switches itself off in Start.
 */
using UnityEngine;
using System.Collections;

public class NoteNeedle : MonoBehaviour {

	const float DURATION_GAP = 0.5f;
	const float NOTE_BOX_HEIGHT = 0.2f;
	//=====================================
	// Member Variables
	//=====================================

    bool isPlay = false;

	/// <summary>
	/// Loop point set by SetDuration; Stop resets it to zero.
	/// </summary>
	float noteDuration = 0;
    float startNeedleValue;

    // 노트 재생바
    Transform trNeedle; 

	// 포지션 값
    Vector3 needlePosition;
    Vector3 needleScale;

	// 코루틴
	Coroutine coroutineMove;

	//=====================================
	// MonoBehaviour Methods
	//=====================================

	void Awake()
    {
		trNeedle = this.gameObject.transform;
    }
	// Use this for initialization
	void Start () {
		if (!GameInfo.isNoteEditorMode)
        {
			this.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter2D(Collider2D other)
    {
		NoteBox noteBox = other.GetComponent<NoteBox>();

		// Colliders without a NoteBox are ignored.
		if (noteBox != null)
		{
			noteBox.Play();
		}
    }

	//=====================================
	// Private Methods
	//=====================================

	IEnumerator MoveNeedle()
	{
		float timeStamp = Time.time;

		while (isPlay)
		{
			timeStamp = Time.time;
			yield return null;

            // Moves one world unit per second of frame time, so speed does not depend on frame
            // rate.
            trNeedle.Translate(Vector3.right * (Time.time - timeStamp));

			// With a duration of 4, the needle jumps back to startNeedleValue once its local x
			// passes 4.5.
			if (noteDuration + DURATION_GAP < trNeedle.localPosition.x)
            {
				needlePosition = trNeedle.localPosition;
				needlePosition.x = startNeedleValue;
				trNeedle.localPosition = needlePosition;
            }
		}
	}



	// 노트 재생시간

	public void SetDuration(float duration)
    {
		this.noteDuration = duration;
    }


	public void Play (int noteLineCount) {

		startNeedleValue = 0;
		// 플레이하면 제일 앞으로 이동.
		needlePosition = trNeedle.localPosition;
		needlePosition.x = 0;
		// For 6 lines this is -0.2 * 6 / 2 = -0.6, and the y scale below becomes 6.
		needlePosition.y = -NOTE_BOX_HEIGHT * noteLineCount / 2.0f ;
		trNeedle.localPosition = needlePosition;

		needleScale = trNeedle.localScale;
		needleScale.y = noteLineCount;
		trNeedle.localScale = needleScale;

		// 재생 테스트
		isPlay = true;

        // Only one coroutine runs; a second Play resets position and scale while the running loop
        // carries on.
        if (coroutineMove == null)
        {
			coroutineMove = StartCoroutine(MoveNeedle());
        }
	}

	public void PlayContinue(float start = -1)
    {
        // Any argument other than the default -1 rewinds to x = 0; the value itself is not used as
        // a position.
        if (start != -1)
        {
            // 플레이하면 제일 앞으로 이동.
            needlePosition = trNeedle.localPosition;
            needlePosition.x = 0;
            trNeedle.localPosition = needlePosition;
        }

        // 재생 테스트
        isPlay = true;

        if (coroutineMove == null)
        {
            coroutineMove = StartCoroutine(MoveNeedle());
        }
    }

	// 노트 정지
	public void Stop()
    {
		isPlay = false;
		// With the duration zeroed, a later PlayContinue without SetDuration wraps once x passes
		// 0.5.
		SetDuration(0);
        if (coroutineMove != null)
        {
            StopCoroutine(coroutineMove);
			coroutineMove = null;
        }
    }


}
