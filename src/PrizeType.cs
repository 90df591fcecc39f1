/*
 * Lists the kinds of prize a reward can grant.
 */
using UnityEngine;

public enum PrizeType {Hint, Skip, Coin, Spin};
