/*
 * Holds the player's hint and skip counts, loads them from PrefInfo in Start and saves them back
 * on every change. UseHint pays for a hint with a stored hint first and with 200 coins second. The
 * reveal count is stored per level and mode, and it stops one short of the board's block count.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour
{
    public static HintManager Instance;
    public int totalHint;
    public int totalSkip;
    public bool canWatchAd;
    public bool justWatchFreeHint;

    [SerializeField] private Text[] texts;
    [SerializeField] private Image[] buttonPanels;
    [SerializeField] private Sprite disableSprite;
    [SerializeField] private Sprite disableSprite2;
    [SerializeField] private float adRegenerateTime = 180f;

    private List<string> defaultTexts = new List<string>();
    private List<Sprite> defaultSprites = new List<Sprite>();

    private void Start()
    {
        Instance = this;
        totalHint = PrefInfo.GetTotalHint();
        totalSkip = PrefInfo.GetTotalSkip();
    }

    public bool UseHint()
    {
        LevelData levelData = GameController.Instance.selectedLevelData;
        int current = PrefInfo.GetLevelSingleHint(levelData.level, levelData.mode);

        // With 5 blocks, hints are given while current is below 4, so at most 4 are revealed.
        if (totalHint > 0 && current < BoardManager.Instance.GetTotalBlock() - 1)
        {
            totalHint--;
            PrefInfo.SetTotalHint(totalHint);
            OnHint(current);
            return true;
        }

        if (CoinManager.Instance.GetCoin() >= 200 && current < BoardManager.Instance.GetTotalBlock() - 1)
        {
            CoinManager.Instance.SetCoin(-200);
            OnHint(current);
            return true;
        }

        // Returns true when a hint was given or nothing is left to reveal, and false when the
        // player cannot pay.
        return current >= BoardManager.Instance.GetTotalBlock() - 1;
    }

    public bool OnHint(int current)
    {
        BoardManager.Instance.ShowAHint(current + 1);
        LevelData levelData = GameController.Instance.selectedLevelData;
        // Stores the new count, so a later call reveals the next hint even after a restart.
        PrefInfo.SetLevelSingleHint(levelData.level, levelData.mode, current + 1);
        return true;
    }

    public void OnSkip()
    {
    }

    public bool UseSkip()
    {
        return false;
    }

    public void GetMoreHint(int total = 10)
    {
        totalHint += total;
        PrefInfo.SetTotalHint(totalHint);
        // Errors from refreshing the game UI are ignored, so rewards granted outside a game are
        // still saved.
        try
        {
            GameController.Instance.ui.UpdateHintAndSkipInfo();
        }
        catch
        {
        }
    }

    public void GetMoreSkip(int total = 10)
    {
        totalSkip += total;
        PrefInfo.SetTotalSkip(totalSkip);
        try
        {
            GameController.Instance.ui.UpdateHintAndSkipInfo();
        }
        catch
        {
        }
    }
}
