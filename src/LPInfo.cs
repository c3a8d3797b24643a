/*
 * One record disc in the lobby carousel. It keeps the carousel slot id that the lobby assigns, its
 * cover sprite and a lock overlay. While Play is in effect it spins a fixed step every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LPInfo : MonoBehaviour 
{
    #region Fields

    private const float LP_ROTATION_SPEED = 2.5f;

    [SerializeField] private Image imageLpCover;
    [SerializeField] private GameObject goLock;

    /// <summary>
    /// Slot position around the carousel, rewritten on every rotation; it is not a song index.
    /// </summary>
    public int rotationId = 0;
    private bool isPlay = false;

    private Transform trLp;

    #region TEST
    [SerializeField] private List<Transform> listTrTest = new List<Transform>();
    #endregion

    #endregion

    public int Id
    {
        get
        {
            return rotationId;
        }
    }

    #region  Method
    public void SetId(int id)
    {
        rotationId = id;
    }

    public void SetLock(bool isLock)
    {
        goLock.SetActive(isLock);
    }

    public void Play()
    {
        isPlay = true;
    }

    public void Stop()
    {
        isPlay = false;
    }

    public void SetCover(Sprite cover)
    {
        imageLpCover.sprite = cover;
    }

    public void ShowBuyEffect()
    {
        Transform trEffect = MWPoolManager.Spawn("buy_music" , null , 1.3f);
        // Uses the transform cached in Awake, so this must run after Awake.
        trEffect.position = trLp.position;
    }

    #endregion

    // Use this for initialization
    void Awake () 
    {
        trLp = this.gameObject.transform;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (isPlay)
        {
            // 2.5° per frame about -z (clockwise on screen), so the spin speed follows the frame
            // rate.
            trLp.Rotate(- Vector3.forward * LP_ROTATION_SPEED);
        }
    }
}
