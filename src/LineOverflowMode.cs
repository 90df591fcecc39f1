/*
 * Lists three ways to handle line overflow: Round, Shrink, Extend.
 */
using UnityEngine;

public enum LineOverflowMode {Round, Shrink, Extend};
