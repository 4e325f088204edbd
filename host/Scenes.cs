using System;
using System.Collections.Generic;
using System.Reflection;
using BitBenderGames;
using EnhancedUI.EnhancedScroller;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

// The game's two scenes, as the editor would have laid them out: one object per scene object,
// named after its class, with the parts the code reaches through GetComponent, children and
// prefab fields. EngineHost calls Build when a scene loads; after it, the engine points each
// remaining empty reference at the scene's object of that type (or a blank one) and wakes the
// objects in the order they were made here.
public static class Scenes
{
    public static void Build(string scene)
    {
        switch (scene)
        {
            case GameHost.TitleScene:
                BuildTitle();
                break;
            case GameHost.GameScene:
                BuildGame();
                break;
            default:
                Debug.LogError("The host has no scene named " + scene);
                break;
        }
    }

    // ---- the title scene ----

    private static void BuildTitle()
    {
        GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
        LoadingHandler loading = Add<LoadingHandler>(canvas, typeof(AudioSource));

        GameObject title = Obj("TitleScreen", canvas, typeof(RectTransform));
        Prefabs.Set(loading, "TitleScreen", title);
        Prefabs.Set(loading, "playButton", Obj("PlayButton", title, typeof(Image), typeof(Button)));
        GameObject adsFree = Obj("RemoveAdsButton", title, typeof(Image), typeof(Button));
        Prefabs.Set(loading, "adsFree", adsFree);
        Prefabs.Set(loading, "RemoveAdsLabel", Label(adsFree, "RemoveAdsLabel"));
        Prefabs.Set(loading, "FAQ_Label", Label(Obj("SupportButton", title, typeof(Image), typeof(Button)), "FAQ_Label"));
        Prefabs.Set(loading, "DisclaimerLabel", Label(Obj("DisclaimerButton", title, typeof(Image), typeof(Button)), "DisclaimerLabel"));
        Prefabs.Set(loading, "PrivacyPolicyLabel", Label(Obj("PrivacyPolicyButton", title, typeof(Image), typeof(Button)), "PrivacyPolicyLabel"));
        Prefabs.Set(loading, "FbLikeUsLabel", Label(Obj("FacebookButton", title, typeof(Image), typeof(Button)), "FbLikeUsLabel"));
        GameObject restore = Obj("RestoreButton", title, typeof(Image), typeof(Button));
        Prefabs.Set(loading, "RestoreButton", restore);
        Prefabs.Set(loading, "RestoreText", Label(restore, "RestoreText"));
        Prefabs.Set(loading, "sunBurst", Obj("SunBurst", title, typeof(Image)).GetComponent<Image>());
        Prefabs.Set(loading, "smokeParticle", Obj("Smoke", title, typeof(ParticleSystem)).GetComponent<ParticleSystem>());

        GameObject disclaimer = Obj("DisclaimerScreen", canvas, typeof(RectTransform));
        Prefabs.Set(loading, "disclaimerScreen", disclaimer);
        Prefabs.Set(loading, "DisclaimerDialogLabel", Label(disclaimer, "DisclaimerDialogLabel"));
        Prefabs.Set(loading, "DisclaimerText", Label(disclaimer, "DisclaimerText"));
        disclaimer.SetActive(false);

        GameObject loadingScreen = Obj("LoadingScreen", canvas, typeof(RectTransform));
        Prefabs.Set(loading, "LoadingScreen", loadingScreen);
        Prefabs.Set(loading, "loadingFiller", Obj("LoadingFiller", loadingScreen, typeof(Image)).GetComponent<Image>());
        Prefabs.Set(loading, "LoadingTipText", Label(loadingScreen, "LoadingTipText"));
        Prefabs.Set(loading, "staticLoading", Obj("StaticLoading", loadingScreen, typeof(Image)));
        loadingScreen.SetActive(false);

        Prefabs.Set(loading, "videoPlayer", Obj("VideoPlayer", null, typeof(VideoPlayer)).GetComponent<VideoPlayer>());
        Obj("Main Camera", null, typeof(Camera)).tag = "MainCamera";

        // The privacy consent over the title: its question, and the confirmation that a No opens.
        ConsentDialogueScript consent = Add<ConsentDialogueScript>(canvas);
        Parts(consent, consent.gameObject);
        consent.dialogue2.SetActive(false);
    }

    // ---- the game scene ----

    // The farm camera looks at the middle of the farm.
    private static readonly Vector2 FarmCentre = new Vector2(42f, 35f);

    private static void BuildGame()
    {
        EmptyReferences empty = Add<EmptyReferences>(null);

        // The main controller comes next: its Awake and Start run before every other object's,
        // so the game is loaded before the pan-zoom layer and the HUD start.
        SCMainController main = Add<SCMainController>(null);
        empty.Add(main, "selectedObject_", "proposedObject_", "selectedOperation_", "attributeWindow_");
        GridManager grid = Add<GridManager>(null);

        GameObject cameraObject = Obj("Main Camera", null, typeof(Camera), typeof(TouchInputController), typeof(MobileTouchCamera), typeof(FocusCameraOnItem));
        cameraObject.tag = "MainCamera";
        Vector2 centre = new Vector2(405f + (FarmCentre.x - FarmCentre.y) * grid.gridCellWidth / 2f, -754f - (FarmCentre.x + FarmCentre.y) * grid.gridCellHeight / 2f);
        cameraObject.transform.position = new Vector3(centre.x, centre.y, -10f);

        Add<CCLayerPanZoom>(null);
        Add<SCGameStateHandler>(null);
        SoundManager sound = Add<SoundManager>(null, typeof(AudioSource));
        Prefabs.Set(sound, "bgMusic", Obj("bgMusic", sound.gameObject, typeof(AudioSource)));
        Prefabs.Set(sound, "farmAmbience", Obj("farmAmbience", sound.gameObject, typeof(AudioSource)));

        GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
        SCControlLayer hud = Add<SCControlLayer>(canvas);
        Prefabs.Set(hud, "shopButton_", GameButton("ShopButton", hud.gameObject).gameObject);
        Prefabs.Set(hud, "SettingsButton", GameButton("SettingsButton", hud.gameObject));
        Prefabs.Set(hud, "SaveIndicator", Obj("SaveIndicator", hud.gameObject, typeof(Image)));
        // The match-three button: it waits out the mini-game's cooldown.
        GameObject matchThree = Obj("MatchThreeMenuItem", hud.gameObject, typeof(Image), typeof(Button), typeof(SCSimpleTimer));
        Prefabs.Set(hud, "matchThreeMenuItem_", matchThree);
        main.MatchThreeButton = matchThree.GetComponent<Button>();
        Parts(matchThree.GetComponent<SCSimpleTimer>(), matchThree);
        Prefabs.Set(hud, "Tutorial_MessageLayer", Tutorial<SCTutorialMessageLayer>(canvas));
        Prefabs.Set(hud, "TutorialMessagePopUp", hud.Tutorial_MessageLayer);
        Prefabs.Set(hud, "Tutorial_Racoon", Tutorial<SCTutorialRacoon>(canvas));
        Prefabs.Set(hud, "Tutorial_CommonPopUp", Tutorial<SCTutorialCommonPopUp>(canvas));
        Prefabs.Set(hud, "Tutorial_BreadMaker", Tutorial<SCTutorialBreadMaker>(canvas));
        Prefabs.Set(hud, "Tutorial_Arrow", Tutorial<SCTutorialArrow>(canvas));
        Prefabs.Set(hud, "Tutorial_BuyChicken", Tutorial<SCTutorialBuyChicken>(canvas));
        Prefabs.Set(hud, "Tutorial_HarvestCrop", Tutorial<SCTutorialHarvestCropPopUp>(canvas));
        Prefabs.Set(hud, "Tutorial_TrainIntro", Tutorial<SCTutorialHarvestCropPopUp>(canvas, "Tutorial_TrainIntro"));
        Prefabs.Set(hud, "Tutorial_TrainStationIntro", Tutorial<SCTutorialHarvestCropPopUp>(canvas, "Tutorial_TrainStationIntro"));
        hud.Tutorial_MessageLayer.gameObject.SetActive(false);
        Parts(hud, hud.gameObject);
        // The match-three season's rewards, one entry per level, and the box that shows them
        // after a won level.
        hud.Season1Rewards = new RewardsMenu[]
        {
            Rewards(Reward(VideoRewards.COINS, "", 50), Reward(VideoRewards.GEMS, "", 2)),
            Rewards(Reward(VideoRewards.ITEMS, "3_2_1", 3), Reward(VideoRewards.COINS, "", 100)),
            Rewards(Reward(VideoRewards.COINS, "", 150), Reward(VideoRewards.ITEMS, "3_2_2", 3)),
            Rewards(Reward(VideoRewards.GEMS, "", 3), Reward(VideoRewards.ITEMS, "3_5_3", 1)),
            Rewards(Reward(VideoRewards.COINS, "", 200), Reward(VideoRewards.ITEMS, "3_5_4", 1)),
            Rewards(Reward(VideoRewards.ITEMS, "3_5_5", 1), Reward(VideoRewards.GEMS, "", 4)),
            Rewards(Reward(VideoRewards.COINS, "", 250), Reward(VideoRewards.ITEMS, "3_5_2", 1)),
            Rewards(Reward(VideoRewards.ITEMS, "3_5_1", 1), Reward(VideoRewards.GEMS, "", 5)),
            Rewards(Reward(VideoRewards.COINS, "", 300), Reward(VideoRewards.ITEMS, "3_5_9", 1)),
            Rewards(Reward(VideoRewards.COINS, "", 500), Reward(VideoRewards.GEMS, "", 10)),
        };
        hud.MatchThreeRewardPopUp.SetActive(false);

        // The attribute window: a palette of twenty cells that the operation factory fills with
        // the tools and seeds of the selected object. The palette sits beside the window, not in
        // it: the code fills its cells before it shows the window.
        SCAttributeWindow attributes = Add<SCAttributeWindow>(canvas);
        GameObject window = Obj("AttributeWindowObject", attributes.gameObject, typeof(RectTransform));
        GameObject palette = Obj("SCOperationParent", attributes.gameObject, typeof(RectTransform));
        Prefabs.Set(attributes, "AttributeWindowObject", window);
        Prefabs.Set(attributes, "SCOperationParent", palette);
        // A maker's output panel: one slot for each production slot a maker can have.
        GameObject outputPanel = Obj("outputPanelRect", window, typeof(RectTransform));
        attributes.outputPanelRect = outputPanel.GetComponent<RectTransform>();
        List<SCOutputSprite> outputSlots = new List<SCOutputSprite>();
        for (int i = 0; i < 9; i++)
        {
            outputSlots.Add(Part<SCOutputSprite>(outputPanel));
        }
        Prefabs.Set(attributes, "outputSpriesList", outputSlots);
        Parts(attributes, window);
        SCOperationFactory factory = Add<SCOperationFactory>(canvas);
        factory.BigWindowImages = new List<GameObject>();
        factory.sCOperationsReff = new List<SCOperationsReff>();
        for (int i = 0; i < 20; i++)
        {
            GameObject cell = Obj("Cell" + i, palette, typeof(Image), typeof(SCOperationsReff));
            SCOperationsReff reff = cell.GetComponent<SCOperationsReff>();
            Obj("ItemImage", cell, typeof(Image));
            reff.LockImage = Obj("LockImage", cell, typeof(Image)).GetComponent<Image>();
            reff.BGCell = Obj("BGCell", cell, typeof(Image)).GetComponent<Image>();
            reff.countLabel = Label(cell, "countLabel");
            factory.BigWindowImages.Add(cell);
            factory.sCOperationsReff.Add(reff);
        }

        // The shop.
        SCShopScene shop = Add<SCShopScene>(canvas);
        Prefabs.Set(shop, "cellViewPrefab", Prefabs.ShopCell());
        // The tab the shop opens on (a language change lists it before the shop ever opened).
        shop.selectedTab = kGShopsCategoryType.kGHabitantsShop;
        empty.Add(shop, "selectedCell");
        foreach (string tab in new string[] { "treeTabButton", "makerTabButton", "animalTabButton", "containerTabButton", "decorationTabButton" })
        {
            Prefabs.Set(shop, tab, GameButton(tab, shop.gameObject));
        }
        Parts(shop, shop.gameObject);

        Part<SCInformationBox>(canvas);
        Part<SCOutputSprite>(canvas);
        Part<SCParticlesManager>(canvas);
        BezierAnimationHandler bezier = Part<BezierAnimationHandler>(canvas);
        Prefabs.Set(bezier, "BezierObjectPrefab", Prefabs.BezierObject());
        SCEarnCurrencyBoard board = Add<SCEarnCurrencyBoard>(null);
        Prefabs.Set(board, "freeGemsLbl_", Obj("freeGemsLbl_", board.gameObject, typeof(TextMesh), typeof(MeshRenderer)).GetComponent<TextMesh>());
        // The board's picture stands on its grid point, two tiles wide: a tap on it shows a video.
        GameObject boardPicture = Obj("board", board.gameObject, typeof(SpriteRenderer));
        boardPicture.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(256, 192), new Rect(0f, 0f, 256f, 192f), new Vector2(0.5f, 0f), 1f);
        Prefabs.Set(board, "board", boardPicture.GetComponent<SpriteRenderer>());
        Parts(board, board.gameObject);
        main.timerWindow_ = Part<SCTimerWindow>(canvas);

        // The places at the farm's edge: train and station, dock, mole mine, racoon.
        SCUITrain train = Add<SCUITrain>(null);
        GameObject engine = Obj("Engine", train.gameObject, typeof(SpriteRenderer), typeof(Animator), typeof(SCTrainEngine));
        Prefabs.Set(train, "mainNode_", engine.GetComponent<SpriteRenderer>());
        SpriteRenderer[] cars = new SpriteRenderer[9];
        for (int i = 0; i < cars.Length; i++)
        {
            cars[i] = Obj("Car" + i, engine, typeof(SpriteRenderer), typeof(SCTrainCar)).GetComponent<SpriteRenderer>();
        }
        Prefabs.Set(train, "trainCarArray", cars);
        // The station stands above the farm's top edge, where the code points the camera at it;
        // the track runs in front of it, from the start point past the station to the stop point.
        // The engine's picture is two tiles wide, what a tap on the train hits.
        Prefabs.Set(train, "engineStartPos_", Place(Obj("EngineStartPos", train.gameObject), 1176f, -391f));
        Prefabs.Set(train, "engineStopPos_", Place(Obj("EngineStopPos", train.gameObject), 3736f, -1671f));
        Prefabs.Set(train, "engineOnStationPos_", Place(Obj("EngineOnStationPos", train.gameObject), 2456f, -1031f));
        engine.GetComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(256, 128), new Rect(0f, 0f, 256f, 128f), new Vector2(0.5f, 0.5f), 1f);
        SCTrainStation station = Part<SCTrainStation>(train.gameObject, typeof(SpriteRenderer));
        Place(station.gameObject, 2456f, -831f);
        Parts(engine.GetComponent<SCTrainEngine>(), engine);
        main.sCUITrain = train;
        main.trainStation = station;

        main.sCUIDock = Add<SCUIDock>(null, typeof(SpriteRenderer), typeof(UnityEngine.Rendering.SortingGroup));
        main.sCDock = Part<SCDock>(main.sCUIDock.gameObject);
        Parts(main.sCUIDock, main.sCUIDock.gameObject);
        Footprint(main.sCDock, "mineImage_", grid);
        main.sCUIMoleMine = Add<SCUIMoleMine>(null, typeof(SpriteRenderer), typeof(UnityEngine.Rendering.SortingGroup));
        main.sCMoleMine = Part<SCMoleMine>(main.sCUIMoleMine.gameObject);
        Parts(main.sCUIMoleMine, main.sCUIMoleMine.gameObject);
        Footprint(main.sCMoleMine, "mineImage_", grid);
        SCPeddlerUI peddler = Part<SCPeddlerUI>(null, typeof(SCWalkAnimationUI), typeof(SpriteRenderer), typeof(BoxCollider2D));
        Prefabs.Body(peddler.GetComponent<BoxCollider2D>());
        Walker(peddler.GetComponent<SCWalkAnimationUI>());
        // The daily bonus racoon stands on the farm beside the barn, hidden until a bonus is due;
        // it is tapped on its body.
        GameObject dailyRacoon = Obj("DailyLoginBonusRacoon", null, typeof(SpriteRenderer));
        Vector2 racoonSpot = grid.map_to_screen(27, 20);
        Place(dailyRacoon, racoonSpot.x, racoonSpot.y);
        main.racon = Part<SCRacoon>(dailyRacoon, typeof(SpriteRenderer), typeof(BoxCollider2D));
        Prefabs.Body(main.racon.GetComponent<BoxCollider2D>());
        dailyRacoon.SetActive(false);
        main.dailyLoginBonusRacoonPrefeb = dailyRacoon;
        main.racoonObj = hud.Tutorial_Racoon;

        // Services that live on their own objects.
        Add<SCFIrstTimeLanguageCheck>(null);
        // The match-three mini-game ships apart, as an asset bundle among the game's files.
        Add<Match3AssetsBundleDownload>(null).AssetsBundleURL = "jar:file://game.apk!/assets/Resources/Server/Match3.unity3d";
        Add<SCDownloadHelper>(null);
        Weather(Add<SCWeatherManager>(null), new Vector3(centre.x, centre.y, 0f));
        Add<AdHelper>(null);
        Add<InterstitialAdsScript>(null);
        Add<SCInAppAndAdsLog>(null);

        // The popups, each with its view (PopupGUI) hidden until it is shown.
        Popup<SCQuestsPopUp>(canvas, Prefabs.Cell<SCQuestsCell>("SCQuestsCell"));
        // The orders popup: a page for each slot of the board and a box for each item of the
        // chosen order.
        SCOrdersPopup orders = Popup<SCOrdersPopup>(canvas);
        List<SCOrderItemMenuCell> orderPages = new List<SCOrderItemMenuCell>();
        List<SCOrderItem> orderItems = new List<SCOrderItem>();
        for (int i = 0; i < 9; i++)
        {
            orderPages.Add(Part<SCOrderItemMenuCell>(orders.PopupGUI, typeof(RectTransform), typeof(Animator)));
        }
        for (int i = 0; i < 6; i++)
        {
            orderItems.Add(Part<SCOrderItem>(orders.PopupGUI, typeof(RectTransform)));
        }
        Prefabs.Set(orders, "ordersMenuArray", orderPages);
        Prefabs.Set(orders, "orderItemsArray", orderItems);
        SCStoragePopUp storagePopUp = Popup<SCStoragePopUp>(canvas, Prefabs.Cell<SCStorageCell>("SCStorageCell"));
        // The storage panel's "no more upgrades" note stays hidden until a storage is at its last
        // level.
        storagePopUp.PopupGUI.transform.Find("noUpgradeLabel").GetComponent<Text>().enabled = false;
        Popup<SCStorageUpgradePopUp>(canvas);
        Popup<SCUpgradeStorageConfirm>(canvas);
        Popup<SCStorageFullPopUpLayer>(canvas);
        Popup<SCItemSaleLayer>(canvas);
        Popup<SCSelectLanguagePopUp>(canvas, Prefabs.Cell<SCLanguageCell>("SCLanguageCell"));
        // The settings: the page-like reward's claim button, with its label, shows once the page
        // has been visited.
        SCSettingLayer settings = Popup<SCSettingLayer>(canvas);
        Button claim = (Button)typeof(SCSettingLayer).GetField("facebookButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(settings);
        Label(claim.gameObject, "claimLabel");
        claim.gameObject.SetActive(false);
        empty.Add(Popup<SCInAppPopUp>(canvas, Prefabs.Cell<SCInAppCell>("SCInAppCell")), "selectedCell");
        Popup<SCStarterPackPopUp>(canvas);
        Popup<SCMultiPackPopUp>(canvas);
        Popup<SubscriptionOfferHandler>(canvas);
        Popup<SCTicketsPopUp>(canvas);
        Popup<SCTicketPopup>(canvas);
        Popup<SCPeddlerPopUp>(canvas);
        main.sCPeddlerSpecialOrderPopUp = Popup<SCPeddlerSpecialOrderPopUp>(canvas, Prefabs.Cell<SCPeddlerSpecialOrderCell>("SCPeddlerSpecialOrderCell"));
        Popup<SCVisitorLayer>(canvas);
        Popup<SCMoleMinePopUp>(canvas);
        Popup<SCMoleMineIntroPopUp>(canvas);
        Popup<SCDockPopUp>(canvas);
        Popup<SCDockRepairPopUp>(canvas);
        // The train orders popup: a cell for each order, three orders to a car.
        SCTrainOrdersPopUp trainOrders = Popup<SCTrainOrdersPopUp>(canvas);
        trainOrders.ordersMenuArray_ = new SCTrainOrderItemMenuCell[9];
        for (int i = 0; i < trainOrders.ordersMenuArray_.Length; i++)
        {
            trainOrders.ordersMenuArray_[i] = Part<SCTrainOrderItemMenuCell>(trainOrders.PopupGUI, typeof(RectTransform));
            trainOrders.ordersMenuArray_[i].popupRef = trainOrders;
        }
        SCTrainNextOrdersPopUp nextTrainOrders = Popup<SCTrainNextOrdersPopUp>(canvas);
        nextTrainOrders.tableViewRef_ = Part<SCTrainNextOrdersCell>(nextTrainOrders.PopupGUI, typeof(RectTransform));
        Popup<SCTrainRepairPopUp>(canvas);
        Popup<SCTrainCastConfirmPopUp>(canvas);
        Popup<SCUserMessagePopUp>(canvas);
        Popup<MessageBox>(canvas);
        Popup<SCAlertLayer>(canvas);
        Popup<SCNotEnoughCurrencyPopUp>(canvas);
        Popup<SCResourceNeedPopUpLayer>(canvas, Prefabs.Cell<SCResourceNeededCell>("SCResourceNeededCell"));
        Popup<SCUseLastCrop>(canvas);
        Popup<SCRewardCodePopup>(canvas);
        Popup<SCRecoverGamePopUp>(canvas);
        Popup<SCInviteFriends>(canvas, Prefabs.Cell<SCLanguageCell>("SCLanguageCell"));
        Popup<UserConsentDialog1>(canvas);
        Popup<UserConsentDialog2>(canvas);
        Popup<SCDailyLoginSpin>(canvas);
        Popup<SCLevelUpPopup>(canvas, Prefabs.Cell<SCLevelUpCell>("SCLevelUpCell"));
        Popup<SCDeleteObjectConfirm>(canvas);
        Popup<SCCustomOfferLayer>(canvas, Prefabs.Cell<SCCustomOfferCell>("SCCustomOfferCell"));
        Popup<SCRateUsPopUp>(canvas);
        Popup<OfferBundleScript>(canvas);
        Boxed<SCAchievementCompletePopUp>(canvas, null, "Popup");
        Boxed<SCGemRewardAnim>(canvas, null, "Gem");
        Boxed<ELDialogView>(canvas, null, "blocking");
        Boxed<ELIndicatorView>(canvas, null, "Bloking");

        // The main controller's own parts and the prefabs it builds the farm from.
        main.pllowPatchPrefeb = Prefabs.PllowPatch();
        main.animalPrefab = Prefabs.Animal();
        main.habitantprefab = Prefabs.Habitant();
        GameObject sleepEffect = Prefabs.Effect("SleepEffect");
        main.petPrefab = Prefabs.Pet(sleepEffect);
        main.CatPrefab = Prefabs.PetVisual("Cat");
        main.DogPrefab = Prefabs.PetVisual("Dog");
        main.HorsePrefab = Prefabs.PetVisual("Horse");
        main.petHousePrefab = Prefabs.PetHouse();
        main.StoragePrefeb = Prefabs.Storage("Silo");
        main.StorageBarnPrefeb = Prefabs.Storage("Barn");
        main.decorationsPrefab = Prefabs.Decoration();
        main.ordersBoardPrefab = Prefabs.OrdersBoard();
        main.homePrefabs = Prefabs.Home();
        main.makersPrefab = Prefabs.Maker();
        main.fruitTreePrefab = Prefabs.Tree();
        main.obsStoneOnePrefab = Prefabs.Obstacle("ObstacleStoneOne");
        main.obsTreeOnePrefab = Prefabs.Obstacle("ObstacleTreeOne");
        main.obsTreeTwoPrefab = Prefabs.Obstacle("ObstacleTreeTwo");
        main.obsStoneTwoPrefab = Prefabs.Obstacle("ObstacleStoneTwo");
        main.obsTreeRedPrefab = Prefabs.Obstacle("ObstacleTreeRed");
        main.obsTreeOrngPrefab = Prefabs.Obstacle("ObstacleTreeOrange");
        main.expansionPrefab = Prefabs.Expansion();
        main.expansionBorderPrefab = Prefabs.ExpansionBorder();
        main.orderTruckPrefab = Prefabs.OrderTruck();
        main.UIDrop = Prefabs.Drop();
        Prefabs.Set(main, "matchThreePrefab", Prefabs.Effect("MatchThree"));
        Prefabs.Set(main, "mainCamera_", cameraObject);
        GameObject loadingScreen = Obj("LoadingScreen", canvas, typeof(RectTransform));
        main.loadingScreen = loadingScreen;
        Prefabs.Set(main, "LoadingTipText", Label(loadingScreen, "LoadingTipText"));
        main.internetPop = Obj("InternetPopUp", canvas, typeof(RectTransform));
        main.internetPop.SetActive(false);
        main.MatchThreeDownloadPopUp = Obj("MatchThreeDownloadPopUp", canvas, typeof(RectTransform));
        main.MatchThreeDownloadPopUp.SetActive(false);
        main.Match3DialogText = Label(main.internetPop, "Match3DialogText");
        main.Match3DownloadText = Label(main.MatchThreeDownloadPopUp, "Match3DownloadText");
        main.popupPositionIn = Obj("PopupPositionIn", canvas, typeof(RectTransform)).GetComponent<RectTransform>();
        main.popupPositionOut = Obj("PopupPositionOut", canvas, typeof(RectTransform)).GetComponent<RectTransform>();
        // The outline pieces that a selected object takes as its first children, named as the
        // code tells them from the object's own nodes (SCAnimalAnimationUI.SwitchAnimationNodeDirection).
        main.Borders = Obj("Borders", main.gameObject);
        foreach (string piece in new string[] { "btc", "bbc", "brc", "blc", "btl", "bbl", "brl", "bll" })
        {
            Prefabs.Set(main, piece, Obj(piece.ToUpperInvariant(), main.Borders, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>());
        }
        Parts(main, main.gameObject);
    }

    // The farm's weather and ambience: birds cross the farm between three points on each side,
    // butterflies rise at two points, and the storm (hidden until it comes) follows the camera.
    private static void Weather(SCWeatherManager weather, Vector3 centre)
    {
        SCBirdsController birds = Add<SCBirdsController>(weather.gameObject);
        Transform[] left = new Transform[3];
        Transform[] right = new Transform[3];
        for (int i = 0; i < 3; i++)
        {
            left[i] = Obj("BirdsLeft" + i, birds.gameObject).transform;
            left[i].position = centre + new Vector3(-1500f, 300f * i, 0f);
            right[i] = Obj("BirdsRight" + i, birds.gameObject).transform;
            right[i].position = centre + new Vector3(1500f, 300f * i, 0f);
        }
        Prefabs.Set(birds, "spawnPointsL", left);
        Prefabs.Set(birds, "spawnPointsR", right);
        Prefabs.Set(birds, "birdsPrefabsL", new GameObject[] { Prefabs.Effect("BirdLeft1"), Prefabs.Effect("BirdLeft2") });
        Prefabs.Set(birds, "birdsPrefabsR", new GameObject[] { Prefabs.Effect("BirdRight1"), Prefabs.Effect("BirdRight2") });
        SCButterflyController butterflies = Add<SCButterflyController>(weather.gameObject);
        Transform[] flowers = new Transform[2];
        for (int i = 0; i < flowers.Length; i++)
        {
            flowers[i] = Obj("ButterflySpawn" + i, butterflies.gameObject).transform;
            flowers[i].position = centre + new Vector3(-400f + 800f * i, -200f, 0f);
        }
        Prefabs.Set(butterflies, "spawnPoint", flowers);
        Prefabs.Set(butterflies, "butterflyPrefabs", new GameObject[] { Prefabs.Butterfly("Butterfly1"), Prefabs.Butterfly("Butterfly2") });
        ThunderStormScript storm = Add<ThunderStormScript>(weather.gameObject, typeof(AudioSource), typeof(SpriteRenderer));
        storm.gameObject.SetActive(false);
        Prefabs.Set(weather, "birdsController_", birds);
        Prefabs.Set(weather, "butterflyController_", butterflies);
        Prefabs.Set(weather, "thunderStorm_", storm);
    }

    private static RewardsMenu Rewards(params RewardsMenu.Reward[] rewards)
    {
        RewardsMenu menu = new RewardsMenu();
        menu.rewards = rewards;
        return menu;
    }

    private static RewardsMenu.Reward Reward(VideoRewards kind, string item, int count)
    {
        RewardsMenu.Reward reward = new RewardsMenu.Reward();
        reward.Rewards = kind;
        reward.Desc = item;
        reward.count = count;
        return reward;
    }

    // ---- helpers ----

    private static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        GameObject go = new GameObject(name, components);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform, false);
        }
        return go;
    }

    private static T Add<T>(GameObject parent, params Type[] more) where T : Component
    {
        List<Type> types = new List<Type>();
        types.Add(typeof(T));
        types.AddRange(more);
        return Obj(typeof(T).Name, parent, types.ToArray()).GetComponent<T>();
    }

    // A scene object with its own parts (labels, images, sprites) as children.
    private static T Part<T>(GameObject parent, params Type[] more) where T : Component
    {
        T component = Add<T>(parent, more);
        Parts(component, component.gameObject);
        return component;
    }

    // A walking character's look: its front and back Spine views and a speech bubble.
    private static void Walker(SCWalkAnimationUI walk)
    {
        GameObject front = Obj("Front", walk.gameObject, typeof(MeshRenderer), typeof(Spine.Unity.SkeletonAnimation));
        GameObject back = Obj("Back", walk.gameObject, typeof(MeshRenderer), typeof(Spine.Unity.SkeletonAnimation));
        Prefabs.Set(walk, "animationManagerFrontCharacter", front.GetComponent<Spine.Unity.SkeletonAnimation>());
        Prefabs.Set(walk, "animationManagerBackCharacter", back.GetComponent<Spine.Unity.SkeletonAnimation>());
        Prefabs.Set(walk, "frontCharacterMesh", front.GetComponent<MeshRenderer>());
        Prefabs.Set(walk, "backCharacterMesh", back.GetComponent<MeshRenderer>());
        Parts(walk, walk.gameObject);
    }

    // The picture that a place at the farm's edge (dock, mole mine) is tapped on: blank art as
    // large as its 3x3 tiles, centred on the place.
    private static void Footprint(Component component, string field, GridManager grid)
    {
        SpriteRenderer image = (SpriteRenderer)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(component);
        int width = (int)(3 * grid.gridCellWidth);
        int height = (int)(3 * grid.gridCellHeight);
        image.sprite = Sprite.Create(new Texture2D(width, height), new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f), 1f);
    }

    private static Transform Place(GameObject go, float x, float y)
    {
        go.transform.position = new Vector3(x, y, 0f);
        return go.transform;
    }

    // The game's own button: it shows its state on the image it sits on.
    private static SCButton GameButton(string name, GameObject parent)
    {
        GameObject go = Obj(name, parent, typeof(Image), typeof(SCButton));
        SCButton button = go.GetComponent<SCButton>();
        Prefabs.Set(button, "Graphic", go.GetComponent<Image>());
        return button;
    }

    private static Text Label(GameObject parent, string name)
    {
        return Obj(name, parent, typeof(Text)).GetComponent<Text>();
    }

    // A tutorial layer: its box (popUp, or the dialog confirmMenu) holds its parts and stays hidden
    // until the step shows it.
    private static T Tutorial<T>(GameObject canvas, string name = null) where T : Component
    {
        return Boxed<T>(canvas, name, "popUp", "BreadMaker_PopUp", "confirmMenu");
    }

    // An object whose parts sit in a box (the first of the named fields it has) that stays
    // hidden until the code shows it.
    private static T Boxed<T>(GameObject parent, string name, params string[] boxFields) where T : Component
    {
        GameObject go = Obj(name ?? typeof(T).Name, parent, typeof(RectTransform), typeof(T));
        T component = go.GetComponent<T>();
        GameObject box = go;
        foreach (string boxField in boxFields)
        {
            FieldInfo f = typeof(T).GetField(boxField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null)
            {
                box = Obj(boxField, go, typeof(RectTransform));
                f.SetValue(component, box);
                break;
            }
        }
        Parts(component, box);
        if (box != go)
        {
            box.SetActive(false);
        }
        return component;
    }

    // A popup: its view (PopupGUI) holds its parts and stays hidden until the popup is shown.
    private static T Popup<T>(GameObject canvas, EnhancedScrollerCellView cellPrefab = null) where T : SCBasePopUp
    {
        T popup = Add<T>(canvas, typeof(RectTransform));
        GameObject view = Obj("PopupGUI", popup.gameObject, typeof(RectTransform));
        popup.PopupGUI = view;
        if (cellPrefab != null)
        {
            Prefabs.Set(popup, "cellViewPrefab", cellPrefab);
        }
        Parts(popup, view);
        view.SetActive(false);
        return popup;
    }

    // As the editor lays out an object: each empty reference of the component to one of its own
    // parts (a label, an image, a sprite, an object or a position) points at a child of the
    // holder, named after the field. References to the game's objects, the camera and the touch
    // controller are left to the engine, which points them at the scene's.
    private static void Parts(Component component, GameObject holder)
    {
        for (Type t = component.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized)
                {
                    continue;
                }
                if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true))
                {
                    continue;
                }
                if (f.GetValue(component) != null)
                {
                    continue;
                }
                Type ft = f.FieldType;
                if (ft == typeof(GameObject))
                {
                    f.SetValue(component, Obj(f.Name, holder, typeof(RectTransform)));
                }
                else if (ft == typeof(Transform) || ft == typeof(RectTransform))
                {
                    f.SetValue(component, Obj(f.Name, holder, typeof(RectTransform)).transform);
                }
                else if (OwnPart(ft))
                {
                    f.SetValue(component, Obj(f.Name, holder, ft).GetComponent(ft));
                }
            }
        }
    }

    private static bool OwnPart(Type ft)
    {
        if (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract || ft == typeof(Camera))
        {
            return false;
        }
        string ns = ft.Namespace ?? "";
        return ns.StartsWith("UnityEngine") || ns == "Spine.Unity" || ns == "EnhancedUI.EnhancedScroller";
    }
}
