/*
 * Lists the colour variants a block can take, with Default first.
 */
using UnityEngine;

public enum BlockType {Default, Blue, HotPink,Orange, BlueBery, Green, Lavender, Red}
