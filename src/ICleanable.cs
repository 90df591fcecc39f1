/*
 * Contract for an object that can reset itself through Clean.
 */
using UnityEngine;

public interface ICleanable
{
    void Clean();
}
