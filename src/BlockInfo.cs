using Com.LordaDex.DisenchantedPrincess;
using UnityEngine;

[System.Serializable]
public class BlockInfo
{
    public int x, y, r; //store index of block for each level      
    public bool canInteract; // defined a block that is immovable or not
    public bool canRotate; //defined a block that can be rotatable or not
    /// <summary>
    /// Together with canInteract, this marks the block as movable, stocked and hintable.
    /// </summary>
    public bool canMove;
    public Vector3 stockPosition; //default position of block that player can use in stock
    public Color[] mainColors; //duh, just a color
    public GameObject prefab;
    /// <summary>
    /// Rotation step in degrees passed to Block.SetUp; defaults to a quarter turn.
    /// </summary>
    public int rotateDelta = 90;
}
