/*
 * Lists the kinds of message dialog the game can open.
 */
using UnityEngine;

public enum DialogType {Message, ConratMessage, NoConnectionMessage, ComingSoonMessage}
