/*
 * Lists the selectable interface languages by short code.
 */
using UnityEngine;

public enum Language {EN, CN, JP, KOR, DU};
