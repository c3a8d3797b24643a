/*
 * Runs one stackable bird. Spawn resets it and starts a coroutine that swings it sideways between
 * two screen limits. Drop turns on physics and stops the swing, and collisions with tagged objects
 * report landings through OnLandingComplete. Solid later pins a dropped bird as a kinematic body,
 * and SetDepth gives each stack index its own band of sorting orders. Outside code attaches the
 * listeners, and Clear removes them, so Clear must run before a pooled bird is reused.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs one sprite with its authored sorting order, which SetDepth uses as an offset inside the
/// bird's band.
/// </summary>
[Serializable]
public class BirdSpriteData
{
    public SpriteRenderer srBird;
    [HideInInspector]
    public int defaultDepth;

    public  void    Init()
    {
        defaultDepth = srBird.sortingOrder;
    }
}

public class DropBase : MonoBehaviour
{
    /// <summary>
    /// Raised from Drop with this bird; StackSpawner uses it to reparent the bird.
    /// </summary>
    public Action<DropBase> OnDropStart;
    /// <summary>
    /// Raised on every collision with a tagged surface, not just the first. Handlers can read
    /// FirstLanding, which is still true on the first contact.
    /// </summary>
    public Action<DropBase, Transform, LandingType> OnLandingComplete;

    [SerializeField]
    private bool isSolid;

    [SerializeField]
    private SpriteRenderer srBirdBody;

    [SerializeField]
    private Transform trCoinParticleParent;

    [SerializeField]
    private GameObject goBest;

    [SerializeField]
    private BirdAnimControl birdAnimControl;

    [SerializeField]
    private List<BirdSpriteData> listBirdSpriteData = new List<BirdSpriteData>();

    private int     dropId;
    private float   moveSpeed;

    private bool    isDrop;
    private bool    isCoinBonus;
    /// <summary>
    /// Stays true from Spawn or Drop until the first tagged collision, and limits the landing
    /// animation and cleanup to that one contact.
    /// </summary>
    private bool    isFirstLanding  = true;
    private Transform       trDrop;
    private Transform       trCoinBonus;
    private Rigidbody2D     rigidDrop;
    private BoxCollider2D   colliderDrop;

    /// <summary>
    /// Local x limit of the swing. Spawn starts the bird on one side of it, and StartMoveBase turns
    /// the bird around once it passes it.
    /// </summary>
    private const float LIMIT_SCREEN_WIDTH = 0.35f;
    /// <summary>
    /// Base per-frame step of the swing; SetMoveSpeed adds a random extra to it.
    /// </summary>
    private const float DEFAULT_MOVE_SPEED = 0.05f;

    /// <summary>
    /// Holds the stack index set by SetDepth, so the ready bird's id equals the number of birds
    /// landed when it was made.
    /// </summary>
    public int  StackId
    {
        get { return dropId; }
    }

    public  bool    FirstLanding
    {
        get { return isFirstLanding; }
    }

    public  bool    SolidState
    {
        get { return isSolid; }
    }

    public  bool    CoinBonus
    {
        get { return isCoinBonus; }
    }

    /// <summary>
    /// Half of the collider's height, used as an offset above a bird's position.
    /// </summary>
    public  float   ColliderSizeY
    {
        get { return colliderDrop.size.y / 2.0f; }
    }

    public  float   BodyPosY
    {
        get { return srBirdBody.transform.localPosition.y; }
    }

    public  float   BodyHeight
    {
        get { return srBirdBody.size.y; }
    }

    /// <summary>
    /// Physics stays off until Drop, so the bird hangs at spawn height while it swings.
    /// Random.Range(0, 2) yields 0 or 1, so the start x is +0.35 or -0.35 with even odds.
    /// </summary>
    public  void    Spawn()
    {
        isDrop          = false;
        isFirstLanding  = true;
        isCoinBonus     = false;

        rigidDrop.simulated = false;
        rigidDrop.bodyType  = RigidbodyType2D.Dynamic;
        colliderDrop.isTrigger = false;

        if (goBest)
        {
            goBest.SetActive(false);
        }

        birdAnimControl.Idle();

        var directionFlip = 1;

        if (UnityEngine.Random.Range(0, 2) > 0)
        {
            directionFlip *= -1;
        }

        trDrop.localPosition = new Vector3(LIMIT_SCREEN_WIDTH * directionFlip, 0.0f, 0.0f);
        
        // The bonus is cleared here, so SetCoinBonus must be called after Spawn to give this round
        // one.
        HideCoinBonusParticle();
        ReadyDrop();
    }

    /// <summary>
    /// Each bird gets a band of ten orders that falls as the stack grows, so higher birds draw
    /// behind lower ones. Example: stack index 3 and authored order 2 give 1000 - (30 - 2) = 972.
    /// </summary>
    public  void    SetDepth(int stackIndex)
    {
        foreach (var item in listBirdSpriteData)
        {
            item.srBird.sortingOrder = 1000 - ((stackIndex * 10) - item.defaultDepth);
        }

        dropId = stackIndex;
    }

    /// <summary>
    /// Setting isDrop ends the StartMoveBase loop on its next frame, and turning on simulation lets
    /// gravity take over. A bonus bird switches its effect from looping to a single play.
    /// </summary>
    public  void    Drop()
    {
        isDrop          = true;
        isFirstLanding  = true;

        rigidDrop.simulated = true;

        birdAnimControl.Drop();

        if (isCoinBonus == true)
        {
            trCoinBonus.GetComponent<InfiniteParticleEffect>().Once();
        }

        if (OnDropStart != null)
        {
            OnDropStart(this);
        }
    }

    /// <summary>
    /// Removes every listener so a pooled bird brings no stale handlers into its next round.
    /// </summary>
    public  void    Clear()
    {
        isDrop          = false;
        isFirstLanding  = true;

        rigidDrop.simulated = false;

        if (OnDropStart != null)
        {
            OnDropStart = null;
        }

        if (OnLandingComplete != null)
        {
            OnLandingComplete = null;
        }
    }

    /// <summary>
    /// Only a bird that has already dropped is made kinematic and frozen; with full kinematic
    /// contacts it still reports collisions with other kinematic bodies. A bird flagged solid is
    /// also set upright.
    /// </summary>
    public  void    Solid()
    {
        if (isDrop == true)
        {
            rigidDrop.bodyType = RigidbodyType2D.Kinematic;
            rigidDrop.useFullKinematicContacts = true;

            birdAnimControl.Freeze();
        }

        if (isSolid == true)
        {
            trDrop.localRotation = Quaternion.Euler(Vector3.zero);
        }
    }

    public  void    Freeze()
    {
        birdAnimControl.Freeze();
    }

    public  void    Song()
    {
        birdAnimControl.Song();
    }

    public  void    SetBest()
    {
        if (goBest)
        {
            goBest.SetActive(true);
        }
    }

    /// <summary>
    /// Any earlier effect is despawned first. Then a pooled effect is parented under the coin
    /// anchor at zero offset and unit scale, and set looping.
    /// </summary>
    public  void    SetCoinBonus()
    {
        HideCoinBonusParticle();

        isCoinBonus     = true;
        trCoinBonus     = MWPoolManager.Spawn("infinity_particle_effect", trCoinParticleParent, -1.0f); 
        trCoinBonus.localPosition = Vector3.zero;
        trCoinBonus.localScale = Vector3.one;
        trCoinBonus.GetComponent<InfiniteParticleEffect>().Loop();
    }

    /// <summary>
    /// Example: a range of 15 gives a random value in [0, 16) divided by 100, so up to 0.16 is
    /// added to the 0.05 base each frame.
    /// </summary>
    public  void    SetMoveSpeed(float range)
    {
        moveSpeed   = UnityEngine.Random.Range(0.0f, range + 1.0f) / 100.0f;
    }
    
    private void    ReadyDrop()
    {
        StartCoroutine(StartMoveBase());
    }

    private void    HideCoinBonusParticle()
    {
        isCoinBonus = false;

        if (trCoinBonus != null)
        {
            MWPoolManager.DeSpawn(trCoinBonus);
            trCoinBonus = null;
        }

    }

    /// <summary>
    /// Translate moves along the bird's own negative x, so the 180 degree Y turn applied past the
    /// left limit reverses the travel, and passing the right limit resets the turn. The best marker
    /// is mirrored with each turn: its x scale follows the facing, and its local x is kept at or
    /// below zero for one facing and at or above zero for the other.
    /// </summary>
    private System.Collections.IEnumerator  StartMoveBase()
    {
        while (isDrop == false)
        {
            var position = trDrop.localPosition;

            if (position.x > LIMIT_SCREEN_WIDTH)
            {
                trDrop.localRotation    = Quaternion.Euler(new Vector3(0.0f, 0.0f, 0.0f));
                
                if (goBest)
                {
                    var scale = goBest.transform.localScale;
                    scale.x = 1.0f;
                    goBest.transform.localScale = scale;

                    var bestPos = goBest.transform.localPosition;
                    if (bestPos.x > 0.0f)
                    {
                        bestPos.x = bestPos.x * (-1.0f);
                    }
                    goBest.transform.localPosition = bestPos;
                }
            }
            if (position.x < -LIMIT_SCREEN_WIDTH)
            {
                trDrop.localRotation    = Quaternion.Euler(new Vector3(0.0f, 180.0f, 0.0f));
                
                if (goBest)
                {
                    var scale = goBest.transform.localScale;
                    scale.x = -1.0f;
                    goBest.transform.localScale = scale;

                    var bestPos = goBest.transform.localPosition;
                    if (bestPos.x < 0.0f)
                    {
                        bestPos.x = bestPos.x * (-1.0f);
                    }
                    goBest.transform.localPosition = bestPos;
                }
            }

            transform.Translate(Vector3.right * -1.0f * (DEFAULT_MOVE_SPEED + moveSpeed));

            yield return null;
        }
    }

    /// <summary>
    /// Caches components and records each sprite's authored sorting order before any SetDepth call
    /// changes it.
    /// </summary>
    private void    Awake()
    {
        trDrop          = gameObject.transform;
        rigidDrop       = gameObject.GetComponent<Rigidbody2D>();
        colliderDrop    = gameObject.GetComponent<BoxCollider2D>();

        foreach (var item in listBirdSpriteData)
        {
            item.defaultDepth = item.srBird.sortingOrder;
        }
    }

    /// <summary>
    /// The three tags are handled alike except for the LandingType passed. The event is raised
    /// before isFirstLanding is cleared.
    /// </summary>
    private void    OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "DropBase")
        {
            if (OnLandingComplete != null)
            {
                OnLandingComplete(this, other.transform, LandingType.DropBase);
            }

            // Only the first contact plays the landing animation, hides the best marker and
            // removes the coin effect.
            if (isFirstLanding == true)
            {
                isFirstLanding = false;
                birdAnimControl.Landing();

                if (goBest)
                {
                    goBest.SetActive(false);
                }

                HideCoinBonusParticle();
            }
        }
        if (other.gameObject.tag == "Ground")
        {
            if (OnLandingComplete != null)
            {
                OnLandingComplete(this, other.transform, LandingType.Ground);
            }

            if (isFirstLanding == true)
            {
                isFirstLanding = false;
                birdAnimControl.Landing();

                if (goBest)
                {
                    goBest.SetActive(false);
                }
                
                HideCoinBonusParticle();
            }
        }
        if (other.gameObject.tag == "GroundOut")
        {
            if (OnLandingComplete != null)
            {
                OnLandingComplete(this, other.transform, LandingType.GroundOut);
            }

            if (isFirstLanding == true)
            {
                isFirstLanding = false;
                birdAnimControl.Landing();

                if (goBest)
                {
                    goBest.SetActive(false);
                }
                
                HideCoinBonusParticle();
            }
        }
    }

    /// <summary>
    /// Only a bird that has already landed raises the camera. The game-over camera check runs for
    /// any bird entering that zone.
    /// </summary>
    private void    OnTriggerEnter2D(Collider2D other)
    {
        if (isFirstLanding == false && other.tag == "CheckUpCamera")
        {
            InGamePlayManager.MoveUpCamera();
        }

        if (other.tag == "CheckGameOverCamera")
        {
            InGamePlayManager.CheckCameraGameOver(this);
        }
    }
}
