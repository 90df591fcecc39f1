/*
 * Lists the reward kinds, including hints, skips, spins and coins.
 */
using UnityEngine;

public enum RewardType {Hint, Skip, Star, FreeHint, NotUsing, Spin, DoubleCoin, FreeCoin};
