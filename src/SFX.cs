/*
 * Names each sound effect and music track, and SoundPrefab maps each name to an AudioClip.
 */
using UnityEngine;

/// <summary>
/// Unity serializes enum fields as integers, so inserting or reordering members changes what the
/// Sound entries already saved in assets refer to.
/// </summary>
public enum SFX {clickSFX, theme, backhome, hint, nextLevel, openGame, restart, slice, star1, star2, star3, start, notUnlocked,
                 soundOn, soundOff, popUpOpen, popUpClose, star, pop, blink, warning, spring, dust, win, magical, button1, button2, button3,
                 door1, door2, explode, destroy, ghost, ghostPassBy, halloweenTheme, suprise, jinglebell, unboxPresent, teleportSuck, teleportPulse,
                 teleportScan, congrat, coinCollect, coin, cageOpen, blockDrop,blockSlide, message, spinactive, spin, presentAppear, spinmusic, spinwin,
                 swipe, coinSingle1, coinSingle2, coinSingle3, coinSingle4, coinSingle5, coinSingle6, unlock, starFly, rewind, place, rotate, glow, pickUp};
