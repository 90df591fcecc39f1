using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game screen: level number, hint and skip counts, and the result page whose buttons call
/// GameController.NextLevel, Retry and Close.
/// </summary>
public class GameUI : MonoBehaviour
{
    [SerializeField] private Text levelText;
    [SerializeField] private Text hintText;
    [SerializeField] private Text skipText;
    [SerializeField] private GameObject resultPage;
    [SerializeField] private Text resultText;
    [SerializeField] private Text starText;

    public HintPanel hintPanel_Stuck;
    /// <summary>
    /// Off while the stuck hint panel is open, so it is not opened again; HintPanel.Deactive turns it back on.
    /// </summary>
    public bool canPress = true;

    public void Active()
    {
        gameObject.active = true;
    }

    public void Hide()
    {
        gameObject.active = false;
    }

    public void Clean()
    {
        resultPage.SetActive(false);
    }

    public void SetUp(LevelData levelData)
    {
        levelText.text = "LEVEL " + levelData.level;
        UpdateHintAndSkipInfo();
    }

    public void UpdateHintAndSkipInfo()
    {
        hintText.text = HintManager.Instance.totalHint.ToString();
        skipText.text = HintManager.Instance.totalSkip.ToString();
    }

    /// <summary>
    /// Opens the result page. The coin amounts are not shown.
    /// </summary>
    public void ShowResult(int level, int collectedCoin, int bonusCoin, int stars)
    {
        resultText.text = "LEVEL " + level + " COMPLETE";
        starText.text = new string('*', stars);
        resultPage.SetActive(true);
    }

    /// <summary>
    /// The hint button: shows a hint, or opens the stuck panel when none can be had.
    /// </summary>
    public void Hint()
    {
        if (HintManager.Instance.UseHint())
        {
            UpdateHintAndSkipInfo();
        }
        else if (canPress)
        {
            canPress = false;
            hintPanel_Stuck.Active();
        }
    }

    /// <summary>
    /// Opens the shop on its free-hint page.
    /// </summary>
    public void GetMoreHint()
    {
        ShopPanel.Instance.SetUp(false);
        ShopPanel.Instance.Active();
    }
}
