/*
 * Runs a keyboard-and-mouse level editor. C drops a new block at the cursor, S, D, W and A add
 * pieces to it at four rotations, H and G undo, and Q samples a colour from a picture. Picked
 * colours pair with the current block's pieces by index, and EnterNewBlock stores them with the
 * block's rounded position as a BlockInfo appended to selectedLevelData. In fix-colour mode Q
 * instead overwrites the colours of blocks already in selectedLevelData, one after another.
 * StockPieces and SetBlocks shrink and restore the placed blocks, and SetBlocks marks each block
 * movable or rotatable by whether it left its stock position; SetData must run before any of the
 * level data is touched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

public class LevelDataEditor : MonoBehaviour {
    private GameObject blockPrefab;
    private GameObject piecePrefab;
    GameObject newCurrentBlock { get; set; }

    private Camera cam;

    private Transform panel;
    /// <summary>
    /// Every piece placed in this session, across all blocks, newest last; H removes from its end.
    /// </summary>
    private List<GameObject> pieces=new List<GameObject>();
    /// <summary>
    /// Pieces of the current block only, cleared on C; index i pairs with colorList[i].
    /// </summary>
    public List<Piece> pieceList = new List<Piece>();
    /// <summary>
    /// Colours picked for the current block; EnterNewBlock copies them into a BlockInfo and then
    /// clears them.
    /// </summary>
    public List<Color> colorList = new List<Color>();
    public List<BlockInfo> blockInfoList=new List<BlockInfo>();
    /// <summary>
    /// Placed block objects in creation order; SetBlocks pairs blocks[i] with
    /// selectedLevelData.blocks[i].
    /// </summary>
    public List<GameObject> blocks=new List<GameObject>();
    public Text offsetText;
    public Text totalPieceText;
    public Text totalBLockText;
    public Text totalColorText;
    public CUIColorPicker picker;
    public int totalBlock;
    public int totalPiece;
    public int totalColor;
    public LevelData selectedLevelData;
    int currentRotIndex = 0;
    GameObject currentPiece;
    public void SetData(LevelData levelData) {
        Debug.Log("SET DATA");
        selectedLevelData = levelData;
    }
    void Start() {
        cam = Camera.main;
        
        // Expects child 0 to be the block template with the piece template as its first child, and
        // child 1 to be the panel that the arrow keys move.
        blockPrefab = transform.GetChild(0).gameObject;
        piecePrefab = blockPrefab.transform.GetChild(0).gameObject;
        // The piece template is hidden, so copies made from it are inactive and have to be
        // activated when placed.
        piecePrefab.SetActive(false);
        panel = transform.GetChild(1);
        
    }

    /// <summary>
    /// Snaps a screen point to whole world units on the z = 0 plane, e.g. world (2.6, -1.4) becomes
    /// (3, -1, 0); Mathf.RoundToInt rounds halves to even, so 2.5 becomes 2.
    /// </summary>
    private Vector3 ToWorldPos(Vector3 input) {
        Vector3 temp = cam.ScreenToWorldPoint(input);
        temp.x = Mathf.RoundToInt(temp.x);
        temp.y = Mathf.RoundToInt(temp.y);
        temp.z = 0;
        return temp;
    }

    // Update is called once per frame
    void Update() {
        // Each arrow moves CameraShake.Instance and the panel by half a unit in the same
        // direction; all four keys show only the panel's x as the offset.
        if(Input.GetKeyDown(KeyCode.LeftArrow)) {
            CameraShake.Instance.transform.localPosition -= new Vector3(0.5f, 0);
            panel.transform.localPosition -= new Vector3(0.5f, 0);
            offsetText.text = "OFFSET: " + panel.transform.localPosition.x;
        }
        if(Input.GetKeyDown(KeyCode.RightArrow)) {
            CameraShake.Instance.transform.localPosition -= new Vector3(-0.5f, 0);
            panel.transform.localPosition -= new Vector3(-0.5f, 0);
            offsetText.text = "OFFSET: " + panel.transform.localPosition.x;
        }
        if(Input.GetKeyDown(KeyCode.UpArrow)) {
            CameraShake.Instance.transform.localPosition -= new Vector3(0, -0.5f);
            panel.transform.localPosition -= new Vector3(0, -0.5f);
            offsetText.text = "OFFSET: " + panel.transform.localPosition.x;
        }
        if(Input.GetKeyDown(KeyCode.DownArrow)) {
            CameraShake.Instance.transform.localPosition -= new Vector3(0, 0.5f);
            panel.transform.localPosition -= new Vector3(0, 0.5f);
            offsetText.text = "OFFSET: " + panel.transform.localPosition.x;
        }



        if(Input.GetKeyDown(KeyCode.C)) {
            // Makes the new block the current one; the piece keys parent to it, so C has to be
            // pressed before S, D, W or A.
            newCurrentBlock = Instantiate(blockPrefab, transform);
            newCurrentBlock.SetActive(true);
            Vector3 pos = ToWorldPos(Input.mousePosition);
            newCurrentBlock.transform.localPosition = pos;

            blocks.Add(newCurrentBlock);
            totalBLockText.text = "TOTAL BLOCK: " + ++totalBlock;
            // Starts a fresh piece list for this block; the earlier block's pieces stay in pieces,
            // so H can still remove them.
            pieceList.Clear();
        }
        if(Input.GetKeyDown(KeyCode.S)) {
            // S, D, W and A differ only in the z rotation given to the piece: 0, 90, 180 and 270
            // degrees.
            GameObject tempT = Instantiate(piecePrefab, newCurrentBlock.transform);
            tempT.transform.position = ToWorldPos(Input.mousePosition);
            tempT.transform.eulerAngles = new Vector3(0, 0, 0);
            tempT.SetActive(true);
            pieces.Add(tempT);
            pieceList.Add(tempT.GetComponent<Piece>());
            totalPieceText.text = "TOTAL PIECE: " + ++totalPiece;
        }
        if(Input.GetKeyDown(KeyCode.D)) {
            GameObject tempT = Instantiate(piecePrefab, newCurrentBlock.transform);
            tempT.transform.position = ToWorldPos(Input.mousePosition);
            tempT.transform.eulerAngles = new Vector3(0, 0, 90);
            tempT.SetActive(true);
            pieces.Add(tempT);
            totalPieceText.text = "TOTAL PIECE: " + ++totalPiece;
            pieceList.Add(tempT.GetComponent<Piece>());
        }
        if(Input.GetKeyDown(KeyCode.W)) {
            GameObject tempT = Instantiate(piecePrefab, newCurrentBlock.transform);
            tempT.transform.position = ToWorldPos(Input.mousePosition);
            tempT.transform.eulerAngles = new Vector3(0, 0, 180);
            tempT.SetActive(true);
            pieces.Add(tempT);
            totalPieceText.text = "TOTAL PIECE: " + ++totalPiece;
            pieceList.Add(tempT.GetComponent<Piece>());
        }
        if(Input.GetKeyDown(KeyCode.A)) {
            GameObject tempT = Instantiate(piecePrefab, newCurrentBlock.transform);
            tempT.transform.position = ToWorldPos(Input.mousePosition);
            tempT.transform.eulerAngles = new Vector3(0, 0, 270);
            tempT.SetActive(true);
            pieces.Add(tempT);
            totalPieceText.text = "TOTAL PIECE: " + ++totalPiece;
            pieceList.Add(tempT.GetComponent<Piece>());
        }
        if(Input.GetKeyDown(KeyCode.H)) {
            // Undoes the newest piece in any block, dropping it from both lists before destroying
            // it.
            GameObject tempT = pieces[pieces.Count - 1];
            pieceList.Remove(tempT.GetComponent<Piece>());
            pieces.Remove(tempT);
            Destroy(tempT);
            totalPiece--;
            totalPieceText.text = "TOTAL PIECE: " + totalPiece;
        }
        if(Input.GetKeyDown(KeyCode.G)) {
            // Colours pair with pieces by index, so after the last colour is dropped the count
            // equals the index of the piece it tinted, and that piece goes back to white.
            colorList.RemoveAt(colorList.Count-1);
            totalColor--;
            pieceList[totalColor].GetComponentInChildren<SpriteRenderer>().color = Color.white;
            totalColorText.text = "TOTAL COLOR:" + totalColor;
        }

        if (Input.GetKeyDown(KeyCode.Q)) {
            // Builds a pointer event at the mouse position only to carry it into PickColor, which
            // sets picker.Color from the sampled pixel; if no local point is found, the previous
            // picker colour is used.
            PointerEventData ped = new PointerEventData(EventSystem.current);
            ped.position = Input.mousePosition;
            PickColor(ped);

            if (!fixColor) {
                // In normal mode the colour is appended and shown on the piece whose index equals
                // the number of colours picked so far, e.g. the third Q tints pieceList[2].
                colorList.Add(picker.Color);
                pieceList[totalColor].GetComponentInChildren<SpriteRenderer>().color = picker.Color;
            } else {
                
                // Fix-colour mode writes straight into the stored colour array of the block at
                // blockIndex, filling slot colorIndex.
                Color[] colors=null;
                Debug.Log("SET COLOR : "+blockIndex + " " + colorIndex);
                if (blockIndex<selectedLevelData.blocks.Count) {
                    colors = selectedLevelData.blocks[blockIndex].mainColors; 
                } else {
                    // Once every stored block has been filled, Q does nothing, not even the
                    // counter update below.
                    return;
                }

                if (colorIndex < colors.Length) {
                    colors[colorIndex] = picker.Color;
                    colorIndex++;
                }
                // Moves on after a block's last slot: a block with three colours takes three
                // presses, after which colorIndex is 0 and blockIndex is 1.
                if (colorIndex >= colors.Length) {
                    colorIndex = 0;
                    blockIndex++;
                }

            }
            totalColor++;
            totalColorText.text = "TOTAL COLOR:" + totalColor;
        }
    }
    /// <summary>
    /// Cursor for fix-colour mode into selectedLevelData.blocks and that block's mainColors; only Q
    /// advances it.
    /// </summary>
    int blockIndex = 0;
    int colorIndex = 0;
    [SerializeField]
    private bool fixColor=false;
    public void SetFixColor() {
        for (int i = 0; i < selectedLevelData.blocks.Count; i++) {
            for (int j = 0; j < selectedLevelData.blocks[i].mainColors.Length; j++) {
            }
        }

        // From now on Q edits existing block colours instead of adding new ones; the cursors keep
        // their current values.
        fixColor = true;
    }
    public void StockPieces() {

        // Scales every placed block to 1/1.35, about 0.74; SetBlocks brings them back to full
        // size.
        for(int i = 0; i < blocks.Count; i++) {
            blocks[i].transform.localScale = Vector3.one/1.35f;
        }
    }
    public List<GameObject> GetBlockList() {
        Debug.Log("GEttiNg blOCK: " + blocks.Count);
        return blocks;
    }
    public void SetBlocks() {
        

        for(int i = 0; i < selectedLevelData.blocks.Count; i++) {
            
            // Pairs level block i with placed block i, so blocks needs at least as many entries.
            // Unity's Vector3 inequality ignores tiny differences, so only a real move counts: a
            // moved block becomes movable but not rotatable and takes its new position as
            // stockPosition, while an unmoved one becomes rotatable but not movable.
            if (selectedLevelData.blocks[i].stockPosition !=blocks[i].transform.position) {
                selectedLevelData.blocks[i].canInteract = true;
                selectedLevelData.blocks[i].canRotate = false;
                selectedLevelData.blocks[i].canMove = true;
                selectedLevelData.blocks[i].stockPosition = blocks[i].transform.position;
            } else {
                selectedLevelData.blocks[i].canInteract = true;
                selectedLevelData.blocks[i].canRotate = true;
                selectedLevelData.blocks[i].canMove = false;
            }
        }

        // Restores the full size set by StockPieces, after the positions have been read.
        for(int i = 0; i < blocks.Count; i++) {
            blocks[i].transform.localScale = Vector3.one;
        }
    }
    [SerializeField]
    private Slider slider;
    public void SetCamSize() {
        cam.orthographicSize = slider.value;
    }
    public void EnterNewBlock() {
        totalColor = 0;
        // Any exception while writing the label is swallowed, so the block is still stored.
        try {
            
        totalColorText.text = "TOTAL COLOR:" + totalColor;
        } catch {

        }
        // Reapplies each picked colour to its paired piece; extra pieces or extra colours are left
        // as they are.
        for(int i=0; i < pieceList.Count && i < colorList.Count; i++) {
            pieceList[i].GetComponentInChildren<SpriteRenderer>().color = colorList[i];
        }
       
        BlockInfo  temp = new BlockInfo();
        // ToArray copies the colours, so clearing colorList at the end leaves the stored block
        // intact.
        temp.mainColors = colorList.ToArray();
        // The block's world position is stored rounded to whole units, e.g. (3.4, -0.6) gives x 3
        // and y -1.
        temp.x = Mathf.RoundToInt(newCurrentBlock.transform.position.x);
        temp.y = Mathf.RoundToInt(newCurrentBlock.transform.position.y);

       
        selectedLevelData.blocks.Add(temp);
        // Each new block rewrites the level-wide offset, camera size and centre from the current
        // panel and camera, so the last block entered decides them.
        selectedLevelData.offsetX = panel.transform.localPosition.x;
        selectedLevelData.camSize = Camera.main.orthographicSize;
        selectedLevelData.center = new Vector3(panel.transform.localPosition.x, panel.transform.localPosition.y, 0);
        colorList.Clear();
    }

    
    [SerializeField]
    Transform rect;
    private bool isDoneStocking;

    void PickColor(PointerEventData eventData) {
        Vector2 localPoint;
        RectTransform ownRect = rect.GetComponent<RectTransform>();
        Vector2 currentMousePos = eventData.position;
        
        // With a null camera the screen point is mapped as for a screen-space overlay canvas.
        bool hasLocalPoint = RectTransformUtility.ScreenPointToLocalPointInRectangle(ownRect, currentMousePos, null, out localPoint);
        if(!hasLocalPoint) { return; }
        //HALF OF RECT
        //at the end of running of this method, localPoint is in local coordinates so I can use it like this:
        int pixelX = (int)localPoint.x;
       
        int pixelY = (int)localPoint.y;
        if(pixelX < 0) {
            // Adding half the rect width and height shifts the local point by half the rect, e.g.
            // a 200 by 100 rect with local point (-30, 20) gives pixel (70, 70).
            pixelX = pixelX + (((int)ownRect.rect.width) / 2);
        } else {
            pixelX = pixelX + (((int)ownRect.rect.width) / 2);
        }
        if(pixelY > 0) {
            pixelY = pixelY + (((int)ownRect.rect.height) / 2);
        } else {
            pixelY = pixelY + (((int)ownRect.rect.height) / 2);
        }

        Debug.Log("Correct Cursor Pos: " + pixelX + " " + pixelY);
        Texture2D tex = rect.GetComponent<Image>().sprite.texture;
        UpdatePickedColorGameObject(tex.GetPixel(pixelX, pixelY));
    }
   
        void UpdatePickedColorGameObject(Color color) {
            // Setting picker.Color is how the sampled colour reaches Update, which reads it right
            // after PickColor returns.
            picker.Color = color;
            Debug.Log(color.ToString());
        }


}
