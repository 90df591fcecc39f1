/*
 * Runs a single level and the back key behaviour while a level is on screen.
 * Controller.PrepareGame calls Clean, SetUp and CheckAd here, and NextLevel and Retry return to it
 * through PrepareGame after a short delay. Show and Active register this object with BackButton,
 * and Deactive releases it. OnBack is blocked for 0.1 s after each Show. Finishing a level stores
 * the progress and logs it to analytics.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour, ICleanable, OnBack
{
    public static GameController Instance;

    [SerializeField] private Transform gameUI;
    public LevelData selectedLevelData;
    public GameUI ui;
    private Transform _transform;
    [SerializeField] private BoardManager boardManager;
    /// <summary>
    /// Counts down once per prepared game through CheckAd.
    /// </summary>
    [SerializeField] private int playAttemp;
    private bool didShowStuck;

    private bool canBack = false;

    public int currentCollectedCoin = 0;
    [SerializeField] public int countTilAd = 5;
    private bool isUsingHint;

    private void Awake()
    {
        _transform = transform;
        Instance = this;
        // The game view starts hidden until Controller shows it for a selected level.
        this.gameObject.active = false;
    }

    public void SetUp(LevelData levelData)
    {
        selectedLevelData = levelData;
        boardManager.Init();
        boardManager.PrepareBoard(levelData);
        ui.SetUp(levelData);
        ui.Active();
    }

    /// <summary>
    /// Called when the board is solved: plays the win sound, shows the result and saves and reports
    /// the level.
    /// </summary>
    public void OnFinished()
    {
        SoundManager.Instance.PlaySFX(SFX.win, 0.19f);
        boardManager.PopUp();
        ui.ShowResult(selectedLevelData.level, 0, 0, 3);

        PrefInfo.SetSelectedLevel(selectedLevelData.level, GameMode.Normal);

        AppflyerManager.Instance.Track_LevelPassEvent(selectedLevelData.level, selectedLevelData.mode);
        FacebookManager.Instance.LogLevel(selectedLevelData.level, selectedLevelData.mode);
    }

    public void NextLevel()
    {
        SoundManager.Instance.PlaySFX(SFX.nextLevel, 0.3f);
        // The last level has no next; the player then gets the congratulation dialog and fireworks
        // and goes back to the menu.
        if (selectedLevelData.next != null)
        {
            FlashTile.Instance.Active();
            StartCoroutine(WaitForPrepareGame(selectedLevelData.next));
        }
        else
        {
            MessagePanel.Instance.GetDialog(DialogType.ConratMessage).Show();
            EffectManager.Instance.FireWork();
            Close();
        }
    }

    private IEnumerator WaitForObjThenPrepareGame(GameObject obj)
    {
        yield return null;
        while (obj.activeSelf)
        {
            yield return null;
        }
        SoundManager.Instance.PlaySFX(SFX.nextLevel);
        Flash.Instance.Active();
        StartCoroutine(WaitForPrepareGame(selectedLevelData));
    }

    public void Clean()
    {
        ui.Clean();
    }

    public void Hide()
    {
        // Coroutines cannot be started on an inactive GameObject, so hiding an already hidden game
        // is skipped.
        if (gameObject.active)
        {
            StartCoroutine(HideGame());
        }
    }

    public void Show()
    {
        // Active runs first so that the object is enabled before ShowGame is started on it.
        Active();
        if (gameObject.active)
        {
            StartCoroutine(ShowGame());
        }
    }

    private IEnumerator HideGame()
    {
        Deactive();
        yield return null;
    }

    private IEnumerator ShowGame()
    {
        // Back is blocked on both this object and BackButton for 0.1 s, so a back press right
        // after opening does not leave at once.
        canBack = false;
        BackButton.Instance.canPress = false;
        yield return new WaitForSeconds(.1f);
        canBack = true;
        BackButton.Instance.canPress = true;
    }

    public void Active()
    {
        // The guard ensures the game registers with BackButton only when it actually changes from
        // hidden to shown.
        if (!gameObject.active)
        {
            gameObject.active = true;
            BackButton.Instance.SetUp(this);
        }
    }

    public void Deactive()
    {
        gameObject.active = false;
        BackButton.Instance.Done();
    }

    public void Retry()
    {
        SoundManager.Instance.PlaySFX(SFX.nextLevel);
        Flash.Instance.Active();
        // A retry uses 0.2 s, compared with the 0.8 s default used by NextLevel.
        StartCoroutine(WaitForPrepareGame(selectedLevelData, 0.2f));
    }

    public void CheckStuck()
    {
        if (didShowStuck)
        {
            return;
        }
    }

    public void StopWaitingForStuckHintPanel()
    {
        isUsingHint = true;
    }

    private IEnumerator WaitForStuckHIntPanel()
    {
        countTilAd++;
        ui.hintPanel_Stuck.Active();
        GameObject panel = ui.hintPanel_Stuck.gameObject;
        while (panel.active)
        {
            yield return null;
        }

        if (!isUsingHint)
        {
            Flash.Instance.Active();
            StartCoroutine(WaitForPrepareGame(selectedLevelData));
        }

        isUsingHint = false;
    }

    private IEnumerator WaitForPrepareGame(LevelData levelData, float waitTime = 0.8f)
    {
        yield return new WaitForSeconds(waitTime);
        PrepareGame(levelData);
    }

    public void CheckAd()
    {
        countTilAd--;
    }

    public void PrepareGame(LevelData levelData)
    {
        // This goes through Controller, which cleans and rebuilds this controller and counts the
        // play.
        Controller.Instance.PrepareGame(levelData);
    }

    public void OnBack()
    {
        // Ignored during the first 0.1 s after Show, while ShowGame keeps canBack false.
        if (canBack)
        {
            Controller.Instance.PrepareMenu();
            SoundManager.Instance.PlaySFX(SFX.backhome, 0.35f);
        }
    }

    public void Close()
    {
        BackButton.Instance.Back(false);
        Controller.Instance.PrepareMenu(true);
    }

    #region DevMethods

    public void SkipLevel()
    {
    }

    #endregion
}
