/*
 * Recycles a pool of background tiles so that at most two stay active around the in-game camera as
 * it climbs and descends. Update compares the camera's y against an upper and a lower threshold
 * set one tile gap apart. Crossing either threshold places a tile by index along a vertical column
 * and shifts both thresholds by one gap. listCheckTile holds the active tiles from bottom to top.
 * Init, which Awake calls, resets this state and hides every tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundMoveController : MonoBehaviour
{
    /// <summary>
    /// Both thresholds start here, so the first upward step happens once the camera passes y 17.
    /// </summary>
    const float START_BG_TILE_POS_Y = 17.0f;
    const float CHECK_TILE_POS_Y = 9.0f;
    /// <summary>
    /// Tile n sits at y = 19.2·n + 33. For example, index 0 is at 33 and index 1 at 52.2.
    /// </summary>
    const float REFRESH_TILE_POS_Y_GAP = 19.2f;
    const float START_TILE_POS_Y = 33.0f;
    const int TILE_SHOW_COUNT = 2;
    [SerializeField] List<Transform> listBgTile = new List<Transform>();
    [SerializeField] Transform trCameraInGame;

    /// <summary>
    /// Starting at -1 makes the first upward step produce index 0.
    /// </summary>
    int currentTileIndex = -1;
    bool isUpScroll = true;

    List<Transform> listCheckTile = new List<Transform>();

    /// <summary>
    /// The index modulo this count picks the tile, so each tile is reused every maxTileCount steps.
    /// An empty list would make the modulo throw DivideByZeroException.
    /// </summary>
    int maxTileCount;

    float checkUpTileHeight;
    float checkDownTileHeight;

    public void Init() {
        currentTileIndex = -1;
        isUpScroll = true;
        maxTileCount = listBgTile.Count;

        checkUpTileHeight = START_BG_TILE_POS_Y;
        checkDownTileHeight = START_BG_TILE_POS_Y;
        listCheckTile.Clear();

        for (int i = 0; i < listBgTile.Count; i++)
        {
            listBgTile[i].gameObject.SetActive(false);
        }
    }

    void Awake() {
        Init();
    }

	void Update ()
    {
        // Example: the camera reaches y 18, which is above 17, so index 0 is placed at 33. The
        // lower threshold becomes 17 and the upper becomes 36.2.
        if (trCameraInGame.position.y > checkUpTileHeight)    //up
        {
            if (!isUpScroll)    // 방향전환
            {
                isUpScroll = true;
                // While scrolling down, the index points at the lower visible tile. Adding two
                // lands one above the upper visible tile. For example, k-2 becomes k while k-1 is
                // still shown.
                currentTileIndex += TILE_SHOW_COUNT;
            }
            else
            {
                currentTileIndex++;
            }

            Transform newTile = listBgTile[currentTileIndex % maxTileCount];
            newTile.position = new Vector3(0, REFRESH_TILE_POS_Y_GAP * currentTileIndex + START_TILE_POS_Y, 0);
            newTile.gameObject.SetActive(true);

            // Any existing entry is removed first, so a reused tile appears once, at the top end.
            if (listCheckTile.Contains(newTile))
            {
                listCheckTile.Remove(newTile);
            }
            listCheckTile.Add(newTile);

            if (listCheckTile.Count > TILE_SHOW_COUNT)
            {
                listCheckTile[0].gameObject.SetActive(false);
                listCheckTile.RemoveAt(0);
            }
            checkDownTileHeight = checkUpTileHeight;
            checkUpTileHeight += REFRESH_TILE_POS_Y_GAP;
        }
        else if (trCameraInGame.position.y < checkDownTileHeight && checkDownTileHeight > START_BG_TILE_POS_Y)   //down
        {
            if (isUpScroll)    // 방향전환
            {
                isUpScroll = false;
                // While scrolling up, the index points at the upper visible tile. Subtracting two
                // gives the tile just below the lower visible one.
                currentTileIndex -= TILE_SHOW_COUNT;
            }
            else
            {
                currentTileIndex--;
            }

            // The index is clamped at zero, and the method returns before the thresholds move, so
            // the same check repeats next frame.
            if(currentTileIndex < 0)
            {
                currentTileIndex = 0;
                return;
            }
            

            Transform newTile = listBgTile[currentTileIndex % maxTileCount];
            newTile.position = new Vector3(0, REFRESH_TILE_POS_Y_GAP * currentTileIndex + START_TILE_POS_Y, 0);
            newTile.gameObject.SetActive(true);

            if (listCheckTile.Contains(newTile))
            {
                listCheckTile.Remove(newTile);
            }
            // The new tile is the lowest, so it goes to the front.
            listCheckTile.Insert(0, newTile);

            if (listCheckTile.Count > TILE_SHOW_COUNT)
            {
                // Evicts the topmost tile once three are listed.
                listCheckTile[TILE_SHOW_COUNT].gameObject.SetActive(false);
                listCheckTile.RemoveAt(TILE_SHOW_COUNT);
            }
            // Example: thresholds of 36.2 (lower) and 55.4 (upper) become 17 and 36.2.
            checkUpTileHeight = checkDownTileHeight;
            checkDownTileHeight -= REFRESH_TILE_POS_Y_GAP;
        }
    }

}
