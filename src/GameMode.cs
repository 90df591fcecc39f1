/*
 * Lists the play modes, from Normal through the seasonal event modes.
 */
using UnityEngine;

public enum GameMode { Normal, challenge, hardest ,halloween ,christmas, easter}
