using System;
using System.Collections.Generic;
using System.Linq;
using Com.LordaDex.DisenchantedPrincess;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The scenes that the Unity project would hold, by build index: 0 loading, 1 the game,
    /// 2 level editor, 3 hint maker, 4 test map.
    /// </summary>
    public static partial class Scenes
    {
        public static void Register()
        {
            Host.AddScene(0, Loading);
            Host.AddScene(1, Game);
            Host.AddScene(2, LevelEditor);
            Host.AddScene(3, HintMaker);
            Host.AddScene(4, TestMap);
        }

        static Camera MainCamera(float size)
        {
            var g = Obj("Main Camera");
            g.transform.localPosition = new Vector3(0, 0, -10);
            var camera = Add<Camera>(g, ("orthographicSize", size));
            Add<CameraShake>(g, ("mainCam", camera));
            return camera;
        }

        /// <summary>The title: block images (the black ones are the letters) that pop up in turn.</summary>
        static LoadingGameTitle Title(Component parent)
        {
            var g = Obj("Title", parent, true, 0, 4);
            for (int i = 0; i < 8; i++)
                Img("TitleBlock" + i, g.transform, i % 3 == 0 ? Color.red : Color.black).transform.localPosition = new Vector3(i - 3.5f, i % 2);
            return Add<LoadingGameTitle>(g, ("bg", Img("TitleBg", parent, Color.white)), ("text", Label("TitleText", parent, "BLOCKS")));
        }

        static FlashTile FlashTiles(Component parent) =>
            Add<FlashTile>(Obj("FlashTile", parent), ("cover", Img("FlashCover", parent, Color.white, false).gameObject));

        static void Loading()
        {
            MainCamera(8);
            var canvas = Add<Canvas>(Obj("Canvas"));
            Title(canvas);
            var icon = Add<Animator>(Obj("LoadingIcon", canvas));
            Add<GameLoader>(Obj("GameLoader", canvas), ("text", Label("LoadingText", canvas, "LOADING")), ("iconAni", icon));
            FlashTiles(canvas);
        }

        static readonly Color[] palette = { Color.red, Color.blue, Color.green, Color.yellow, new Color(1, 0.5f, 0), new Color(0.6f, 0.3f, 0.9f) };

        /// <summary>A block prefab: pieces on whole cells, a "Spin" icon, an outline and a collider round the cells.</summary>
        static GameObject BlockPrefab(string name, params Vector2[] cells)
        {
            var g = Host.Asset(Obj(name));
            Add<Block>(g);
            float minX = cells.Min(c => c.x) - 0.5f, maxX = cells.Max(c => c.x) + 0.5f, minY = cells.Min(c => c.y) - 0.5f, maxY = cells.Max(c => c.y) + 0.5f;
            var corners = new[] { new Vector2(minX, minY), new Vector2(maxX, minY), new Vector2(maxX, maxY), new Vector2(minX, maxY) };
            Add<PolygonCollider2D>(g).points = corners;
            for (int i = 0; i < cells.Length; i++)
            {
                var piece = Obj("Piece" + i, g.transform, true, cells[i].x, cells[i].y);
                Add<Piece>(piece);
                Add<SpriteRenderer>(piece, ("sprite", Blank("piece")));
            }
            Add<SpriteRenderer>(Obj("Spin", g.transform));
            Add<LineRenderer>(Obj("Outline", g.transform), ("positions", corners.Select(c => (Vector3)c).ToList()));
            return g;
        }

        static BlockInfo Block(GameObject prefab, int x, int y, int colour, bool interact, bool move = false, bool rotate = false, int r = 0, float stockX = 0, float stockY = 0)
        {
            var colours = Enumerable.Repeat(palette[colour], prefab.GetComponentsInChildren<Piece>().Length).ToArray();
            return new BlockInfo
            {
                prefab = prefab, x = x, y = y, r = r, canInteract = interact, canMove = move, canRotate = rotate,
                stockPosition = new Vector3(stockX, stockY), mainColors = colours
            };
        }

        /// <summary>The game's levels, linked by next: a tutorial, one with fixed and turned blocks, and a last one.</summary>
        static LevelData Levels()
        {
            var pair = BlockPrefab("BlockPair", new Vector2(0, 0), new Vector2(1, 0));
            var corner = BlockPrefab("BlockCorner", new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1));
            LevelData Level(int number, LevelData next, params BlockInfo[] blocks)
            {
                var level = ScriptableObject.CreateInstance<LevelData>();
                level.name = "Level" + number;
                level.level = number;
                level.next = next;
                level.camSize = 8;
                level.panelSprite = Blank("panel");
                level.blocks = blocks.ToList();
                return level;
            }
            var third = Level(3, null,
                Block(pair, -2, 1, 3, true, move: true, stockX: -2, stockY: -4),
                Block(corner, 1, 0, 4, true, move: true, stockX: 2, stockY: -4));
            var second = Level(2, third,
                Block(pair, -2, 2, 2, false),
                Block(pair, 1, 2, 1, true, rotate: true, r: 1),
                Block(corner, 0, -1, 5, true, move: true, rotate: true, stockX: 0, stockY: -5));
            second.tutorial = true;
            second.fromTutorial = second.toTutorial = new Vector3(1, 2);
            var first = Level(1, second, Block(pair, 0, 0, 0, true, move: true, stockX: 0, stockY: -4));
            first.tutorial = true;
            first.fromTutorial = new Vector3(0, -4);
            first.toTutorial = new Vector3(0, 0);
            return first;
        }

        static void Game()
        {
            MainCamera(8);
            Add<EventSystem>(Obj("EventSystem"));
            var canvasObject = Obj("Canvas");
            var canvas = Add<Canvas>(canvasObject);
            var managers = Obj("Managers");

            var sounds = Obj("SoundManager", managers.transform);
            var soundPrefab = ScriptableObject.CreateInstance<SoundPrefab>();
            soundPrefab.clips = Enum.GetValues<SFX>().Select(s => new Sound { name = s, clip = new AudioClip { name = s.ToString() } }).ToList();
            Add<SoundManager>(sounds, ("soundPrefab", soundPrefab), ("sfxSource", Add<AudioSource>(sounds)), ("musicSource", Add<AudioSource>(sounds)));
            Add<LanguageManager>(Obj("LanguageManager", managers.transform));
            Add<BackButton>(Obj("BackButton", managers.transform));
            Add<HintManager>(Obj("HintManager", managers.transform));
            Add<LocalNotificationManager>(Obj("LocalNotificationManager", managers.transform));
            var hand = Obj("Hand", managers.transform, false);
            Add<SpriteRenderer>(hand);
            Add<Finger>(Obj("Finger", managers.transform), ("hand", hand.transform));

            // Effects: the smoke prefab, fireworks, flashes, explosions.
            var smoke = Host.Asset(Obj("Smoke"));
            Add<ParticleSystem>(smoke);
            Add<SmokeFx>(smoke);
            var fireworks = Obj("Fireworks", canvas);
            for (int i = 0; i < 3; i++) Add<ParticleSystem>(Obj("Firework" + i, fireworks.transform), ("duration", 2f));
            Add<EffectManager>(Obj("EffectManager", managers.transform), ("effectPrefabs", new[] { smoke }), ("firework", fireworks.transform));
            foreach (var (name, type) in new[] { ("Explode", typeof(ExplodeFX)), ("ExplodeParticles", typeof(ExplodeParticleFX)) })
            {
                var g = Obj(name, managers.transform, false);
                Add<ParticleSystem>(g);
                g.AddComponent(type);
            }
            Add<Flash>(Obj("Flash", canvas), ("flashImage", Img("FlashImage", canvas, Color.white, false)));

            // Dialogs.
            var connection = Panel<ConnectionCheckUI>("ConnectionCheckUI", canvas);
            Set(connection, "text", Label("ConnectionText", connection, "Please wait"));
            Add<MasterControl>(Obj("MasterControl", managers.transform), ("connectionCheckUI", connection));
            var dialogs = new List<MessageDialog>();
            foreach (var (name, title, message) in new[] {
                ("MessageDialog", "", ""),
                ("CongratDialog", "CONGRATULATIONS!", "You have finished every level."),
                ("NoConnectionDialog", "NO CONNECTION", "Please check your internet connection."),
                ("ComingSoonDialog", "COMING SOON", "More levels are on their way.") })
            {
                var dialog = Panel<MessageDialog>(name, canvas);
                Set(dialog, "titleText", Label(name + "Title", dialog, title));
                Set(dialog, "messageText", Label(name + "Message", dialog, message));
                Btn(name + "Close", dialog, "OK", dialog.Close);
                dialogs.Add(dialog);
            }
            Add<MessagePanel>(Obj("MessagePanel", managers.transform), ("dialogs", dialogs.ToArray()));

            var exit = Panel<Exit>("Exit", canvas);
            Set(exit, "text", Label("ExitText", exit));
            Btn("ExitCloseButton", exit, "NO", exit.Close);
            Btn("QuitButton", exit, "YES", exit.Quit);
            var confirm = Panel<ConfirmPanel>("ConfirmPanel", canvas);
            Set(confirm, "text", Label("ConfirmText", confirm));
            Btn("TryNowButton", confirm, "TRY NOW", confirm.TryNow);
            Btn("LaterButton", confirm, "LATER", confirm.Later);
            var upgrade = Panel<upgradePanel>("UpgradePanel", canvas);
            Label("UpgradeText", upgrade, "A new version is available!");
            Btn("UpgradeTryNowButton", upgrade, "UPDATE", upgrade.TryNow);
            Btn("UpgradeLaterButton", upgrade, "LATER", upgrade.Later);
            var cloud = Panel<CloudSavingPanel>("CloudSavingPanel", canvas);
            Label("CloudText", cloud, "CLOUD SAVE");
            Btn("CloudCloseButton", cloud, "CLOSE", cloud.Close);

            // Coins and rewards.
            var coinPanel = Add<CoinPanel>(Obj("Coins", canvas, true, 3, 7));
            Set(coinPanel, "coinText", Label("CoinText", coinPanel, "0"));
            Add<CoinManager>(Obj("CoinManager", managers.transform), ("coinPanel", coinPanel));
            var prizeIcons = Sprites("hint", "skip", "coin", "spin");
            var rewardEffect = Obj("RewardEffect", canvas);
            Obj("Holder", rewardEffect.transform);
            Img("Icon", rewardEffect.transform, Color.white, false);
            Add<RewardEffect>(rewardEffect, ("target", Obj("CoinTarget", rewardEffect.transform, true, 3, 7).transform),
                ("sparkPs", Add<ParticleSystem>(Obj("Spark", rewardEffect.transform))), ("sparkPs2", Add<ParticleSystem>(Obj("Spark2", rewardEffect.transform))),
                ("iconSprites", prizeIcons));

            var reward = Panel<RewardPanel>("RewardPanel", canvas);
            foreach (var (field, i) in new[] { ("", 1), ("2", 2), ("3", 3) })
            {
                Set(reward, "rewardText" + field, Label("RewardText" + i, reward));
                Set(reward, "rewardIconImage" + field, Img("RewardIcon" + i, reward, Color.white));
            }
            Set(reward, "rewardIconSprites", prizeIcons);
            Btn("RewardCloseButton", reward, "OK", reward.Close);

            var present = Obj("PresentBox", canvas, false);
            Add<Animator>(present).AddClip("Close", 0.25f, "Deactive");
            var presentBox = Add<PresentBox>(present);
            Img("PresentBg", present.transform, Color.black);
            var holder = Obj("PresentHolder", present.transform);
            var box = Obj("Present", holder.transform, false);
            Add<Animator>(box).AddClip("Open", 0.5f, "ShowReward", "DoneUnboxing");
            var present2 = Add<PresentBox2>(box, ("presentBox", presentBox), ("rewardText", Label("PresentText", box)),
                ("rewardIconImage", Img("PresentIcon", box, Color.white)), ("rewardIconSprites", prizeIcons));
            Btn("OpenPresentButton", box, "OPEN", present2.OpenPresent);

            var spin = Panel<DailySpin>("DailySpin", canvas);
            var spinButton = Btn("SpinWheelButton", spin, "");
            var wheel = Obj("Wheel", spin);
            var content = Obj("Content", wheel.transform);
            var prizes = new[] { (50, PrizeType.Coin), (1, PrizeType.Hint), (100, PrizeType.Coin), (1, PrizeType.Skip),
                (20, PrizeType.Coin), (2, PrizeType.Hint), (200, PrizeType.Coin), (2, PrizeType.Skip) };
            for (int i = 0; i < prizes.Length; i++)
            {
                var slot = Obj("Slot" + i, content.transform);
                Label("SlotAmount" + i, slot);
                Img("SlotIcon" + i, slot, Color.white);
            }
            Set(spin, "spinBtn", spinButton);
            Set(spin, "wheelTransform", wheel.transform);
            Set(spin, "content", content.transform);
            Set(spin, "prizes", prizes.Select(p => new Prize { amount = p.Item1, type = p.Item2 }).ToArray());
            Set(spin, "iconSprites", prizeIcons);
            Set(spin, "handle", Obj("Handle", spin, true, 0, 3).transform);
            Btn("SpinCloseButton", spin, "X", spin.Close);

            // Shop and purchases.
            var shop = Panel<ShopPanel>("ShopPanel", canvas);
            var freeHint = Obj("FreeHintPage", shop, false);
            Btn("FreeHintButton", freeHint, "FREE HINT", shop.FreeHint);
            var freeGift = Obj("FreeGiftPage", shop);
            Btn("FreeGiftButton", freeGift, "FREE GIFT", shop.FreeGift);
            Set(shop, "freeHintPanel", freeHint);
            Set(shop, "freeGiftPanel", freeGift);
            Btn("RemoveAdButton", shop, "NO ADS", shop.RemoveAd);
            Btn("CoinPackButton", shop, "1000 COINS", () => shop.PurchaseCoinPack(1));
            Btn("ShopCloseButton", shop, "X", shop.Close);
            var premium = Panel<PremiumPanel>("PremiumPanel", canvas);
            Label("PremiumText", premium, "COIN STORE");
            Btn("PremiumCloseButton", premium, "X", premium.Close);
            Btn("PremiumButton", shop, "MORE COINS", premium.Active);

            var purchase = Panel<ConfirmPurchasePanel>("ConfirmPurchasePanel", canvas);
            var purchase2 = Panel<ConfirmPurchasePanel2>("ConfirmPurchasePanel2", canvas);
            foreach (Panel p in new Panel[] { purchase, purchase2 })
            {
                string n = p.name;
                Set(p, "titleText", Label(n + "Title", p));
                Set(p, "priceText", Label(n + "Price", p));
                Set(p, "iconImage", Img(n + "Icon", p, Color.white));
                var buy = Btn(n + "BuyButton", p, "");
                Set(p, "buyButtonText", buy.GetComponentInChildren<Text>());
                Set(p, "b", buy);
                Btn(n + "CancelButton", p, "CANCEL", p is ConfirmPurchasePanel c ? c.OnCancel : ((ConfirmPurchasePanel2)p).OnCancel, p.Close);
            }
            Set(purchase, "panelImage", Img("ConfirmPurchasePanelImage", purchase, Color.white));
            foreach (var field in new[] { "panelAvailableSprite", "panelUnavailableSprite", "modeIconAvailable", "modeIconUnavailable" })
                Set(purchase, field, Sprites(field));
            Set(purchase2, "iconAvailable", Blank("available"));
            Set(purchase2, "iconUnavailable", Blank("unavailable"));

            // Achievements.
            var achievementPanel = Panel<ArchivementPanel>("ArchivementPanel", canvas);
            var list = Obj("AchievementList", achievementPanel);
            var achievements = new List<Archivement>();
            foreach (var (id, name, goal, prize) in new[] { (0, "SLICE ADDICTION", 20, new[] { 1, 0, 20 }), (1, "MASTER CUT", 2, new[] { 1, 0, 50 }), (2, "LOYALTY", 3, new[] { 0, 1, 30 }) })
            {
                achievements.Add(new Archivement { id = id, name = name, description = name, maxProgress = goal, prizeAmounts = prize, iconSprite = Blank(name) });
                var g = Obj("Achievement" + id, list.transform);
                var button = Add<ArchivementButton>(g, ("rewardAmountTexts", Enumerable.Range(0, 3).Select(i => Label("Achievement" + id + "Prize" + i, g)).ToArray()),
                    ("nameText", Label("Achievement" + id + "Name", g)), ("desText", Label("Achievement" + id + "Description", g)),
                    ("progressText", Label("Achievement" + id + "Progress", g)), ("iconImage", Img("Achievement" + id + "Icon", g, Color.white)),
                    ("progressImage", Img("Achievement" + id + "Bar", g, Color.white)), ("collectImage", Img("Achievement" + id + "CollectImage", g, Color.white)));
                Btn("Achievement" + id + "Collect", g, "COLLECT", button.Collect);
            }
            Set(achievementPanel, "archivements", achievements);
            Set(achievementPanel, "content", list.transform);
            Set(achievementPanel, "myCanvas", canvas);
            Btn("AchievementCloseButton", achievementPanel, "X", achievementPanel.Close);

            // The game screen and its board.
            var gameObject = Obj("Game", canvas);
            var game = Add<GameController>(gameObject);
            var uiObject = Obj("GameUI", gameObject.transform);
            var ui = Add<GameUI>(uiObject);
            var hintPanel = Obj("HintPanel", canvas, false);
            Add<Animator>(hintPanel).AddClip("Close", 0.25f, "Deactive");
            var stuck = Add<HintPanel>(hintPanel, ("watchVideoIcon", Img("WatchVideoIcon", hintPanel.transform, Color.white).gameObject),
                ("icon", Img("HintIcon", hintPanel.transform, Color.white).gameObject), ("hintPriceText", Label("HintPrice", hintPanel.transform)));
            Btn("UseHintButton", hintPanel.transform, "USE HINT", stuck.UseHint);
            Btn("MoreHintButton", hintPanel.transform, "GET MORE", stuck.GetMoreHint);
            Btn("HintPanelCloseButton", hintPanel.transform, "X", stuck.Close);
            var result = Obj("ResultPage", uiObject.transform, false);
            Set(ui, "levelText", Label("GameLevelText", ui, "", 0, 7));
            Set(ui, "hintText", Label("HintCount", ui));
            Set(ui, "skipText", Label("SkipCount", ui));
            Set(ui, "resultPage", result);
            Set(ui, "resultText", Label("ResultText", result));
            Set(ui, "starText", Label("StarText", result));
            Set(ui, "hintPanel_Stuck", stuck);
            Btn("HintButton", ui, "HINT", ui.Hint);
            Btn("NextButton", result, "NEXT", game.NextLevel);
            Btn("RetryButton", result, "RETRY", game.Retry);
            Btn("HomeButton", result, "HOME", game.Close);

            var board = Obj("Board", gameObject.transform);
            var panelSprite = Add<SpriteRenderer>(Obj("BoardPanel", board.transform));
            var light = Obj("Light", board.transform);
            var tile = Host.Asset(Obj("Tile"));
            Add<SpriteRenderer>(Obj("TileSprite", tile.transform), ("sprite", Blank("tile")));
            var boardManager = Add<BoardManager>(board, ("panelSR", panelSprite), ("pieceBoardHolder", Obj("Pieces", gameObject.transform).transform),
                ("lightAni", Add<Animator>(light)), ("lightTransform", light.transform), ("tilePrefab", new[] { tile }),
                ("outlineMaterial", new Material { name = "outline" }), ("fixedOutlineMaterial", new Material { name = "fixedOutline" }));
            Set(game, "gameUI", uiObject.transform);
            Set(game, "ui", ui);
            Set(game, "boardManager", boardManager);

            // The menu.
            var menuObject = Obj("Menu", canvas);
            var menu = Add<MenuController>(menuObject, ("firstLevel", Levels()), ("levelText", Label("MenuLevelText", menuObject.transform, "", 0, 1)),
                ("spinBadge", Img("SpinBadge", menuObject.transform, Color.red).gameObject), ("exit", exit));
            Label("SpinBadgeText", Host.Find("SpinBadge"), "NEW");
            Add<SwipeHandler>(menuObject, ("maxDistance", 2f), ("time", 0.3f), ("top", 8f), ("above", -8f));
            var menuTitle = Title(menuObject.transform);
            Btn("PlayButton", menuObject.transform, "PLAY", menu.Play);
            Btn("SpinButton", menuObject.transform, "DAILY SPIN", () => DailySpin.Instance.Active());
            Btn("AchievementButton", menuObject.transform, "ACHIEVEMENTS", achievementPanel.Refresh, achievementPanel.Active);
            Add<SaleTag>(Btn("ShopButton", menuObject.transform, "SHOP", coinPanel.OpenShop).gameObject);
            Btn("CloudButton", menuObject.transform, "CLOUD", () => cloud.SetUp("player", "Player"));
            Add<AdsPlacement>(Obj("AdsBanner", menuObject.transform));

            var background = Img("Background", canvas, Color.white);
            background.transform.SetSiblingIndex(0);
            var themed = new List<UIComponent>
            {
                Add<UIComponent>(background.gameObject, ("image", background), ("sprites", Sprites("day", "night")),
                    ("colorsForSprite", new[] { Color.clear, new Color(0.3f, 0.27f, 0.27f) })),
                Add<UIComponent>(menuTitle.transform.parent.Find("TitleText").gameObject, ("text", menuTitle.transform.parent.Find("TitleText").GetComponent<Text>()),
                    ("colors", new[] { Color.black, Color.white }), ("fonts", new[] { new Font { name = "day" }, new Font { name = "night" } })),
            };
            Add<ThemeManager>(Obj("ThemeManager", managers.transform), ("gameTitle", menuTitle), ("components", themed));

            FlashTiles(canvas);
            Add<Controller>(Obj("Controller", managers.transform), ("menuController", menu), ("gameController", game), ("presentBox", presentBox),
                ("panels", new Panel[] { spin, reward, shop, premium, achievementPanel, purchase, purchase2 }.Concat(dialogs).ToArray()),
                ("priceData", new PriceData { prices = new[] { 200 } }));
        }
    }
}
