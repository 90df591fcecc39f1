/*
 * Switches the app between the menu and the game and hands out rewards. Start defers one frame,
 * then initialises every panel and the present box and opens the menu. ActiveGame starts the flash
 * tile, waits 0.5 s, swaps the menu for the game and builds the level. PrepareGame is also reached
 * through GameController for retries and next levels. PrepareMenu undoes all of this by showing
 * the menu and hiding and cleaning the game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Controller : MonoBehaviour
{
    public static Controller Instance { get; set; }
    public MenuController menuController;
    public GameController gameController;
    public Panel[] panels;
    public PresentBox presentBox;

    public static int TOTAL_MODE = 1;
    public static int TOTAL_EVENT_MODE = 0;
    public static int GIFT_LEVEL_MARK = 2;

    public static double dailyWaitTime = 0.05f;

    public static double remindPlayTime = 24 * 60;

    public static string storeLink = "https://play.google.com/store/apps/details?id=com.example.game";
    public static string storeLink_IOS = "https://itunes.apple.com/us/app/example-game/id0000000000?ls=1&mt=8";
    public static string fanpageLink = "https://www.facebook.com/examplestudio";
    public static int versionCode = 61;

    ///TEST VARIABLE
    public static bool TEST_MODE = false;
    public static bool TEST_MODE_HINT = false;
    public static bool TEST_FUNCTION_MODE = true;

    public static string[] congratTexts = { "NICE", "NICE CUTS", "SICK!", "GOOD", "PERFECT", "AWESOME", "FANSTASTIC", "SUPERB" };
    public static float MAP_OFFSET_X = 0;

    public PriceData priceData;

    private LevelData lastSelectedLevelData;

    private void Awake()
    {
        Application.targetFrameRate = 60;
        // Instance is assigned in Awake so that other scripts can already use it in their Start
        // methods.
        Instance = this;
    }

    private void Start()
    {
        FlashTile.Instance.HideOnly();
        StartCoroutine(DelayStart());
    }

    /// <summary>
    /// The one-frame wait lets the Start methods of other scene objects run first, since several
    /// singletons are assigned there, before panels are initialised.
    /// </summary>
    private IEnumerator DelayStart()
    {
        yield return null;
        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].Init();
        }

        presentBox.Init();

        PrepareMenu(false);
    }

    public void PrepareMenu(bool first = false)
    {
        // Clearing the last selected level marks that no game is in progress while the menu is up.
        lastSelectedLevelData = null;
        SoundManager.Instance.PlayMusic(SFX.theme);
        menuController.Clean();
        menuController.Show();
        menuController.SetUp(first);
        gameController.ui.Hide();
        gameController.Hide();

        // Any exception from cleaning the game is logged and swallowed, so the menu stays usable
        // even if the game side was never set up.
        try { gameController.Clean(); } catch { Debug.Log("ERROR 1012412"); }
    }

    public static int GetVersionCode()
    {
        return Controller.versionCode;
    }

    /// <summary>
    /// Runs after ActiveGame: after a fixed 0.5 s the menu is hidden, the game is shown and the
    /// level is built, and only then is the stuck check made.
    /// </summary>
    private IEnumerator WaitForFlash(LevelData levelData)
    {
        yield return new WaitForSeconds(0.5f);

        menuController.Hide();
        gameController.Show();
        PrepareGame(levelData);
        gameController.CheckStuck();
    }

    public void ActiveGame(LevelData levelData)
    {
        SoundManager.Instance.PlaySFX(SFX.openGame, 0.5f);
        FlashTile.Instance.Active();
        StartCoroutine(WaitForFlash(levelData));
    }

    public void PrepareGame(LevelData levelData)
    {
        // Music volume is lowered for play; PrepareMenu restarts the theme music.
        SoundManager.Instance.SetVol(0.4f);
        gameController.Clean();
        gameController.SetUp(levelData);
        gameController.CheckAd();

        //count total time played by user
        PrefInfo.SetTotalPlayTime(PrefInfo.GetTotalPlayTime() + 1);
        lastSelectedLevelData = levelData;
    }

    public static int GetTotalLevel(GameMode mode)
    {
        return 0;
    }

    public static string HexConverter(Color c)
    {
        // Returns the colour as "#RRGGBBAA"; for example, opaque red gives "#FF0000FF".
        return "#" + ColorUtility.ToHtmlStringRGBA(c);
    }

    public static string GetStoreLink()
    {
        return storeLink;
    }

    /// <summary>
    /// SetCoin takes a signed change here, matching HintManager passing -200 to spend coins. Prize
    /// types without a case are ignored.
    /// </summary>
    public static void RewardHandler(int amount, PrizeType type)
    {
        switch (type)
        {
            case PrizeType.Coin:
                CoinManager.Instance.SetCoin(amount);
                break;

            case PrizeType.Hint:
                HintManager.Instance.GetMoreHint(amount);
                break;

            case PrizeType.Skip:
                HintManager.Instance.GetMoreSkip(amount);
                break;
        }
    }

    public static IEnumerator WaitForObjThen(GameObject obj, UnityEngine.Events.UnityAction call)
    {
        // Skipping one frame first means an object that is being activated in the same frame is
        // not seen as already closed. The callback runs once, on the first frame the object is
        // inactive.
        yield return null;
        while (obj.activeSelf)
        {
            yield return null;
        }
        call.Invoke();
    }
}
