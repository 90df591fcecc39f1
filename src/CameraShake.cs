using UnityEngine;

/// <summary>
/// Holds the main camera; BoardManager moves this transform and sizes the camera for each level.
/// </summary>
public class CameraShake : MonoBehaviour
{
    public static CameraShake Instance;
    public Camera mainCam;

    private void Awake()
    {
        Instance = this;
        if (mainCam == null)
            mainCam = GetComponentInChildren<Camera>();
    }
}
