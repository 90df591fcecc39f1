using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu screen: shows one level at a time, swiped through, and starts it with Play. Its
/// scene object's name holds "Menu" so BackButton keeps it at the bottom of its stack.
/// </summary>
public class MenuController : MonoBehaviour, IOnSwipe, OnBack
{
    public static MenuController Instance;

    [SerializeField] private LevelData firstLevel;
    [SerializeField] private Text levelText;
    [SerializeField] private GameObject spinBadge;
    [SerializeField] private Exit exit;

    private LevelData levelData;

    private void Awake()
    {
        Instance = this;
    }

    public void Clean()
    {
        levelData = null;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        BackButton.Instance.SetUp(this);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens at the level after the highest one finished (the last level if all are), whether or
    /// not this is the first time.
    /// </summary>
    public void SetUp(bool first)
    {
        int finished = PrefInfo.GetTotalFinishedLevel(GameMode.Normal);
        levelData = firstLevel;
        while (levelData.level <= finished && levelData.next != null)
            levelData = levelData.next;
        ShowLevel();
        StartCoroutine(MasterControl.Instance.GetRealTime(SetSpinReady));
    }

    public void SetSpinReady(DateTime time)
    {
        spinBadge.SetActive(DailySpin.Instance.IsReady(time));
    }

    public void Play()
    {
        Controller.Instance.ActiveGame(levelData);
    }

    public void OnSwipeLeft()
    {
        if (levelData.next != null)
            Move(levelData.next);
    }

    public void OnSwipeRight()
    {
        LevelData previous = firstLevel;
        while (previous != levelData && previous.next != levelData)
            previous = previous.next;
        if (previous != levelData)
            Move(previous);
    }

    /// <summary>
    /// Escape in the menu opens the Exit dialog; the key is re-enabled so escape closes it again.
    /// </summary>
    public void OnBack()
    {
        exit.Active();
        BackButton.Instance.canPress = true;
    }

    private void Move(LevelData to)
    {
        levelData = to;
        SoundManager.Instance.PlaySFX(SFX.swipe, 0.5f);
        ShowLevel();
    }

    private void ShowLevel()
    {
        levelText.text = "LEVEL " + levelData.level;
    }
}
