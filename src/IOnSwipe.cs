/*
 * Receiver that SwipeHandler calls with a left or a right swipe.
 */
using UnityEngine;

public interface IOnSwipe
{
    void OnSwipeLeft();
    void OnSwipeRight();
}
