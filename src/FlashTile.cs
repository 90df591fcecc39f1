using System.Collections;
using UnityEngine;

/// <summary>
/// The tile flash that covers a change of screen. Also used in the loading scene.
/// </summary>
public class FlashTile : MonoBehaviour
{
    public static FlashTile Instance;

    [SerializeField] private GameObject cover;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Covers, then uncovers after 0.8 s (screens switch 0.5 s after this).
    /// </summary>
    public void Active()
    {
        StopAllCoroutines();
        cover.SetActive(true);
        StartCoroutine(DoUncover());
    }

    private IEnumerator DoUncover()
    {
        yield return new WaitForSeconds(0.8f);
        HideOnly();
    }

    /// <summary>
    /// Covers and stays; keep also cancels an uncover still pending from Active.
    /// </summary>
    public void ShowOnly(bool keep)
    {
        if (keep)
            StopAllCoroutines();
        cover.SetActive(true);
    }

    public void HideOnly()
    {
        cover.SetActive(false);
    }
}
