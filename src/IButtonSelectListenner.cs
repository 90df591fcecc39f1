/*
 * Contract for an object that reacts when its button is selected.
 */
using UnityEngine;

public interface IButtonSelectListenner
{
    void Select();
}
