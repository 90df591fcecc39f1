/*
 * Contract for a screen that answers the back action, as upgradePanel does.
 */
using UnityEngine;

public interface OnBack
{
    void OnBack();
}
