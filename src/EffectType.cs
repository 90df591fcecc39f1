/*
 * Lists effect kinds, and is serializable so Unity inspectors can pick one.
 */
using UnityEngine;
[System.Serializable]
public enum EffectType {Smoke}
