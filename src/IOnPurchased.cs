/*
 * Callback pair that reports whether a purchase completed or was cancelled.
 */
using UnityEngine;

public interface IOnPurchased
{
    void OnPurchased();
    void OnCancelled();
}
