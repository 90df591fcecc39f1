using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level: its blocks, board look and camera; levels are linked through next.
/// </summary>
[CreateAssetMenu]
public class LevelData : ScriptableObject
{
    public int level;
    public GameMode mode;
    public List<BlockInfo> blocks = new List<BlockInfo>();
    /// <summary>
    /// The following level, null after the last.
    /// </summary>
    public LevelData next;
    public Sprite panelSprite;
    public Vector3 center;
    public float offsetX;
    public float camSize;
    public bool tutorial;
    /// <summary>
    /// World points of the tutorial finger; equal points mean a tap.
    /// </summary>
    public Vector3 fromTutorial, toTutorial;

    public int Count()
    {
        return blocks.Count;
    }

    public BlockInfo Get(int i)
    {
        return blocks[i];
    }
}
