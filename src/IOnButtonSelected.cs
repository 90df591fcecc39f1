/*
 * Callback that receives the selected button's listener when a selection happens.
 */
using UnityEngine;

public interface IOnButtonSelected
{
    void OnSelected(IButtonSelectListenner obj);
}
