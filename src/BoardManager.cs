using Com.LordaDex.DisenchantedPrincess;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the current level's blocks, target spots and tile objects, and decides whether a block can
/// be placed on the board.
/// </summary>
public class BoardManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Init rather than Awake, so it stays null until Init has run.
    /// </summary>
    public static BoardManager Instance;

    private Transform _transform;

    public List<GridSpot> spots = new List<GridSpot>();
    public List<Block> blocks = new List<Block>();
    public List<Block> moveableBlocks = new List<Block>();
    /// <summary>
    /// Holds one spot list per movable block, in the same order as moveableBlocks, so hint index i
    /// refers to the same block in both lists.
    /// </summary>
    private List<List<GridSpot>> spotsBlockList = new List<List<GridSpot>>();

    /// <summary>
    /// This is a pool of tile objects that is reused from level to level; Clean destroys blocks but
    /// never tiles.
    /// </summary>
    private List<GameObject> listTiles = new List<GameObject>();

    /// <summary>
    /// Indexed as [x + 25, y + 25, r], so piece coordinates must lie in -25..24 and r in 0..3.
    /// </summary>
    public GridSpot[,,] grid;

    [SerializeField] private SpriteRenderer panelSR;
    [SerializeField] private Transform pieceBoardHolder;
    [SerializeField] private Animator lightAni;

    [SerializeField] private GameObject[] tilePrefab;

    public bool canUse;

    public Material outlineMaterial;
    public Material fixedOutlineMaterial;

    [SerializeField] private Transform lightTransform;

    #region UNITY FUNCTION
    void Start()
    {

    }
    #endregion

    #region IMPLEMENT INTERFACE
    public void Init()
    {
        Instance = this;
        _transform = transform;
    }
    #endregion

    #region LOGIC
    /// <summary>
    /// Clean the avaiable piece board
    /// </summary>
    /// <param name="map"></param>
    public void Clean(LevelData map)
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            Destroy(blocks[i].gameObject);
        }

        spotsBlockList.Clear();
        blocks.Clear();
        moveableBlocks.Clear();

        spots.Clear();

        canUse = true;

        panelSR.sprite = map.panelSprite;

        panelSR.transform.localPosition = lightTransform.localPosition = map.center;
        panelSR.gameObject.SetActive(true);

        _transform.localPosition = pieceBoardHolder.localPosition = Vector3.zero;
        _transform.localScale = pieceBoardHolder.localScale = Vector3.one;

        lightAni.Play("light_behind_idle_ani");
    }

    /// <summary>
    /// Get or create a grid tile
    /// </summary>
    /// <param name="index">the index get from list</param>
    /// <returns></returns>
    private GameObject GetTile(int index)
    {
        // A missing index adds one tile and retries. Indices are requested in sequence, so each
        // miss adds exactly the next tile; with a pool of 10, index 10 creates the 11th tile.
        try
        {
            return listTiles[index];
        }
        catch
        {
            // Every pooled tile comes from the first prefab.
            GameObject tile = Instantiate(tilePrefab[0], transform);
            listTiles.Add(tile);
            return GetTile(index);
        }
    }

    /// <summary>
    /// Prepare all the block and grid on the board for play
    /// </summary>
    /// <param name="map">param is a level datatype, contains all information about a current level</param>
    public void PrepareBoard(LevelData map)
    {
        //Clean old color and piece
        Clean(map);

        //create all the available pieces on board
        for (int i = 0; i < map.Count(); i++)
        {
            BlockInfo info = map.Get(i);
            GameObject go = Instantiate(info.prefab, pieceBoardHolder);
            go.name = "BLOCK: " + (i).ToString();
            Block block = go.GetComponent<Block>();
            block.SetUp(info.canInteract, info.canRotate, info.canMove
                , info.x, info.y, info.r, info.mainColors, info.rotateDelta);
            blocks.Add(block);
        }

        //Move camera following to map offset
        Controller.MAP_OFFSET_X = map.offsetX;
        CameraShake.Instance.transform.localPosition = new Vector3(Controller.MAP_OFFSET_X, CameraShake.Instance.transform.localPosition.y);
        CameraShake.Instance.mainCam.orthographicSize = map.camSize;

        // Counts the tiles used across all blocks; afterwards tiles 0..j-1 are active and the rest
        // are hidden.
        int j = 0;

        //Instantiate all grid
        for (int z = 0; z < blocks.Count; z++)
        {
            List<Piece> list = blocks[z].pieces;
            List<GridSpot> spotsBlock = null;

            // Only blocks that are both interactive and movable get a spot list and a hint slot,
            // so hint numbering follows their order in the level.
            if (blocks[z].canInteract && blocks[z].canMove)
            {
                spotsBlock = new List<GridSpot>();
                spotsBlockList.Add(spotsBlock);
                moveableBlocks.Add(blocks[z]);
            }

            for (int k = 0; k < list.Count; k++)
            {
                GameObject tile = GetTile(j++);
                tile.SetActive(true);
                Transform piece = list[k].transform;
                // The tile copies the piece's pose while the block still sits in its prefab
                // layout, which marks the solved position.
                tile.transform.position = piece.position;
                tile.transform.eulerAngles = piece.eulerAngles;

                GridSpot gs = new GridSpot(list[k].x, list[k].y, list[k].r, list[k].mainColor, tile.transform);
                spots.Add(gs);

                if (spotsBlock != null)
                    spotsBlock.Add(gs);
            }
        }

        //Disable all tile not used
        for (int i = j; i < listTiles.Count; i++)
            listTiles[i].SetActive(false);

        //Create a grid based on tiles info pick from 'map'
        grid = new GridSpot[50, 50, 4]; //use for all 4 quarter circle

        for (int i = 0; i < spots.Count; i++)
        {
            GridSpot gs = spots[i];

            // The offset of 25 maps signed coordinates to array indices, e.g. (-3, 4, r 2) is
            // stored at [22, 29, 2]. A later spot with the same coordinates overwrites an earlier
            // one.
            grid[gs.x + 25, gs.y + 25, gs.r] = gs;
        }

        //Stock all the the block that can be moved
        for (int i = 0; i < blocks.Count; i++)
        {
            // This must run after the tiles are placed, so the spots record the solved layout
            // before movable blocks are moved to stock.
            Block block = blocks[i];

            if (block.canInteract && block.canMove)
                block.Stock(map.Get(i).stockPosition);
        }

        //If Tutorial mode is active
        if (map.tutorial)
        {
            // When start and end are the same, the tutorial shows a tap instead of a drag.
            if (map.fromTutorial.Equals(map.toTutorial))
            {
                Finger.Instance.SetClick(map.fromTutorial);
            }
            else
            {
                Finger.Instance.Set(map.fromTutorial, map.toTutorial);
            }
        }

        //Show all the color final already made when start the game
        int hintIndex = PrefInfo.GetLevelSingleHint(map.level, map.mode);
        // The bound is inclusive: a stored 0 reveals the first movable block and a negative value
        // reveals none. The value must stay below spotsBlockList.Count.
        for (int i = 0; i <= hintIndex; i++)
        {
            // This local variable hides the spots field inside the loop.
            List<GridSpot> spots = spotsBlockList[i];

            for (int z = 0; z < spots.Count; z++)
            {
                spots[z].ShowColor();
            }
        }
    }

    /// <summary>
    /// Draw shadow give preview for player 
    /// </summary>
    /// <param name="block"></param>
    public void DrawShadow(Block block)
    {
        // A preview is drawn only when every piece lands on a distinct free spot; an occupied or
        // missing spot clears the shadow.
        List<Piece> list = block.pieces;
        List<GridSpot> spots = new List<GridSpot>();

        bool[,,] verify = new bool[50, 50, 4];

        for (int i = 0; i < list.Count; i++)
        {
            Piece p = list[i];
            GridSpot gs = grid[p.x + 25, p.y + 25, p.r];

            if (gs != null && !gs.isNull && !gs.isUsing && gs.piece == null)
            {
                spots.Add(gs);

                // If two pieces map to the same spot, the method returns early and leaves any
                // current shadow as it is.
                if (verify[p.x + 25, p.y + 25, p.r])
                    return;
                else
                    verify[p.x + 25, p.y + 25, p.r] = true;
            }
            else
            {
                RemoveShadow();
                return;
            }
        }

        if (spots.Count != list.Count)
            return;

        // The old shadow is cleared first; spots[i] pairs with list[i] because spots are added in
        // piece order.
        RemoveShadow();
        for (int i = 0; i < spots.Count; i++)
        {
            spots[i].SetShadow(list[i]);
        }
    }

    /// <summary>
    /// Remove a shadow on grid
    /// </summary>
    public void RemoveShadow()
    {
        for (int i = 0; i < spots.Count; i++)
        {
            spots[i].RemoveShadow();
        }
    }

    /// <summary>
    /// Check current stage is finished or not
    /// </summary>
    /// <returns></returns>
    public bool CheckBoard()
    {
        // The stage counts as finished only when every block, fixed ones included, passes its own
        // Check.
        for (int i = 0; i < blocks.Count; i++)
        {
            if (!blocks[i].Check())
                return false;
        }

        return true;
    }

    /// <summary>
    /// Remove a block that has been put by player on board
    /// </summary>
    /// <param name="block"></param>
    public void UnRegister(Block block)
    {
        // Releases only the spots this block's pieces hold; pieces that are not on the board are
        // skipped.
        List<Piece> list = block.pieces;

        for (int i = 0; i < list.Count; i++)
        {
            Piece p = list[i];

            if (p.spot != null && !p.spot.isNull && p.spot.isUsing)
            {
                p.spot.isUsing = false;
                p.spot.piece = null;
                p.spot = null;
            }
        }
    }

    /// <summary>
    /// Put a block on board
    /// </summary>
    /// <param name="block"></param>
    /// <returns></returns>
    public bool Register(Block block)
    {
        // All or nothing: every piece is validated before any spot is claimed, so a refused
        // placement leaves the grid unchanged.
        List<Piece> list = block.pieces;
        List<GridSpot> spots = new List<GridSpot>();

        bool[,,] verify = new bool[50, 50, 4];
        verify.Initialize();

        for (int i = 0; i < list.Count; i++)
        {
            Piece p = list[i];

            // A piece outside the 50x50 grid throws on the index; the error
            // is logged and the placement refused.
            try
            {
                GridSpot gs = grid[p.x + 25, p.y + 25, p.r];
                if (gs != null && !gs.isNull && !gs.isUsing && gs.piece == null)
                {
                    spots.Add(gs);

                    if (verify[p.x + 25, p.y + 25, p.r])
                        return false;
                    else
                        verify[p.x + 25, p.y + 25, p.r] = true;
                }
                else
                {
                    return false;
                }
            }
            catch(System.Exception e)
            {
                Debug.LogError(e.ToString());
                return false;
            }
        }

        for (int i = 0; i < spots.Count; i++)
        {
            GridSpot spot = spots[i];

            // Spot and piece are linked both ways so that UnRegister can release them later.
            spot.isUsing = true;
            spot.piece = list[i];
            list[i].spot = spot;
        }

        // Completion is checked after each successful placement, and canUse is cleared once the
        // board is solved.
        if (CheckBoard())
        {
            canUse = false;

            GameController.Instance.OnFinished();
        }

        return true;
    }

    /// <summary>
    /// Pop up the board to check some thing
    /// in fact, this is a tweaking and not really necessary
    /// </summary>
    public void PopUp()
    {
        for (int i = 0; i < blocks.Count; i++)
        {
            blocks[i].HideSpinIcon();
        }

        StartCoroutine(DoPopUp());
    }

    /// <summary>
    /// Coroutine, do pop up
    /// </summary>
    /// <returns></returns>
    public IEnumerator DoPopUp()
    {
        Vector3 to = new Vector3(0, 0.05f, 0);
        Vector3 toScale = new Vector3(1.26f, 1.26f, 0);

        // Moves 30% of the remaining distance per frame. Starting from 0, y reaches 0.0416 on the
        // fifth frame; scale is then about 1.216 and is left there, while position snaps to the
        // target.
        while (_transform.localPosition.y < 0.04f)
        {
            _transform.localPosition = pieceBoardHolder.localPosition = Vector3.Lerp(_transform.localPosition, to, 0.3f);
            _transform.localScale = pieceBoardHolder.localScale = Vector3.Lerp(_transform.localScale, toScale, 0.3f);
            yield return null;
        }

        lightAni.Play("light_behind_ani");

        _transform.localPosition = pieceBoardHolder.localPosition = to;
    }
    #endregion

    #region USE FOR HINT
    /// <summary>
    /// Get the total number of block that can move
    /// </summary>
    /// <returns></returns>
    public int GetTotalBlock()
    {
        // The number of movable blocks, which is also the number of available hints.
        return spotsBlockList.Count;
    }

    /// <summary>
    /// Call hint to show current give block color
    /// </summary>
    /// <param name="index"></param>
    public void ShowAHint(int index)
    {
        StartCoroutine(DoShowAHint(index));      
    }

    /// <summary>
    /// Coroutine, show a number of grid with effect fade in in order
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private IEnumerator DoShowAHint(int index)
    {
        // index must be below GetTotalBlock(); the same index selects the block in moveableBlocks.
        List<GridSpot> list = spotsBlockList[index];

        moveableBlocks[index].PopUpUntilTouch();

        // Each spot waits 0.06 s for up to 20 spots, otherwise 1/count, so the whole reveal takes
        // about one second (40 spots wait 0.025 s each).
        float duration = (list.Count <= 20) ? 0.06f : (1f / list.Count);

        for (int i = 0; i < list.Count; i++)
        {
            SoundManager.Instance.PlaySFX(SFX.glow, 0.5f);

            StartCoroutine(list[i].DoShowColor());
            yield return new WaitForSeconds(duration);
        }
    }

    #endregion
}

/// <summary>
/// Grid class
/// </summary>
[System.Serializable]
public class GridSpot
{
    /// <summary>
    /// Indicate whether this grif spot is occupied by a player
    /// </summary>
    public bool isUsing;
    /// <summary>
    /// Position X
    /// </summary>
    public int x;
    /// <summary>
    /// Position Y
    /// </summary>
    public int y;
    /// <summary>
    /// Rotation
    /// </summary>
    public int r;
    /// <summary>
    /// Indicate whether this grid spot is null, is not used for stock any piece
    /// </summary>
    public bool isNull = true;

    /// <summary>
    /// The piece occupying this spot; it is non-null only while isUsing is true.
    /// </summary>
    public Piece piece;

    public Transform _transform;

    public Color mainColor;

    private SpriteRenderer sr;

    public bool isShadow;

    private Color currentColor;

    /// <summary>
    /// Leaves isNull true, so a spot built this way never accepts a piece or a shadow.
    /// </summary>
    public GridSpot() { }
    public GridSpot(int x, int y, int r, Color mainColor, Transform _transform)
    {
        isNull = false;
        this.mainColor = mainColor;
        this._transform = _transform;
        this.x = x;
        this.y = y;
        this.r = r;

        // The tile's sprite starts fully transparent, so the target colour stays hidden until a
        // hint reveals it.
        sr = _transform.GetComponentInChildren<SpriteRenderer>();
        sr.color = new Color(0, 0, 0, 0);
    }

    /// <summary>
    /// Show the color on this grif spot
    /// </summary>
    public void ShowColor()
    {
        Color c = mainColor;
        c.a = 0.5f;

        sr.color = c;

        // Stores the revealed colour so that removing a shadow later brings the hint back.
        currentColor = sr.color;
    }

    /// <summary>
    /// Coroutine, Do less complex - fade in
    /// </summary>
    /// <returns></returns>
    public IEnumerator DoShowColor()
    {
        Color c = mainColor;
        c.a = 0f;

        while (c.a < 0.5f)
        {
            // Lerps towards 0.51 rather than 0.5 so alpha actually crosses the loop's 0.5
            // threshold instead of only approaching it.
            c.a = Mathf.Lerp(c.a, 0.51f, 0.15f);
            sr.color = c;
            yield return null;
        }

        sr.color = c;

        // Stores the revealed colour so that removing a shadow later brings the hint back.
        currentColor = c;
    }

    /// <summary>
    /// Show the piece color as a shadow on this grid spot
    /// </summary>
    /// <param name="piece"></param>
    public void SetShadow(Piece piece)
    {
        // Repeated calls are ignored so currentColor keeps the colour from before the shadow, not
        // the shadow itself.
        if (isShadow)
            return;

        currentColor = sr.color;

        Color c = piece.mainColor;
        c.a = 0.5f;

        sr.color = c;

        isShadow = true;
    }

    /// <summary>
    /// Remove a shadow and restore the previous color
    /// </summary>
    public void RemoveShadow()
    {
        if (!isShadow)
            return;

        isShadow = false;
        sr.color = currentColor;
    }

    public override string ToString()
    {
        return x + " " + y + " " + r + " " + isUsing + " " + isNull.ToString() + " " + (piece == null);
    }
}
