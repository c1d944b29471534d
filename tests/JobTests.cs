/*
 * Drives each game behaviour through the EngineTest harness. Components are built with Make and
 * their fields wired by hand. Engine.Frame, Engine.Run and PressKey then advance simulated time or
 * input, while assertions read back transforms, colours, texts, log lines, the active scene and
 * GlobalsSingleton. The builders LevelButton, Rocks and FreeRidePanel, like LevelUi, finish their
 * setup before the test acts. Persistence is checked by calling NewLaunch and reading
 * GlobalsSingleton.Instance again. Run times add up within a test, so each assertion sits at a
 * known total time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of shared/jobs.md, numbered as there.</summary>
public class JobTests : EngineTest
{
    /// <summary>
    /// Builds a level button with every reference it touches, sets its zero-based number and star
    /// fill, and calls UpdateBt so label, stars and lock match them before any click; a fill of -1
    /// is what makes it locked.
    /// </summary>
    static BtScripts LevelButton(int num, float starsFill)
    {
        var bt = Make<BtScripts>("Button");
        bt.ChiffreLabel = Make<Text>();
        bt.StarsImage = Make<Image>();
        bt.LockImage = new GameObject("Lock");
        bt.gameObject.AddComponent<AudioSource>();
        bt.BtNum = num;
        bt.StarsFill = starsFill;
        bt.UpdateBt();
        return bt;
    }

    [Fact]
    public void J01_OpenLevelButtonLoadsItsLevelAfterTheShrinkAndWait()
    {
        Make<LevelSelectionManager>("LevelSelectionManager");
        var bt = LevelButton(2, 2);
        // Number 2 shows "3" and later loads Level3 while SelectedLevel stays 2, so label and
        // scene name are one-based and the saved index is zero-based; a fill of 2 gives 0.66 of
        // the stars image.
        Assert.Equal("3", bt.ChiffreLabel.text);
        Assert.Equal(0.66f, bt.StarsImage.fillAmount, 3);
        Assert.False(bt.LockImage.activeSelf);
        // A frame runs before the click so the components have had their first update.
        Engine.Frame(0.05f);
        bt.Clicked();
        Assert.True(bt.GetComponent<AudioSource>().isPlaying);
        // At 0.3 s the button has shrunk to 0.75 but no scene is active yet; only after another
        // 0.2 s, 0.5 s in all, is Level3 loaded.
        Engine.Run(0.3f);
        Assert.Equal(0.75f, bt.transform.localScale.x, 3);
        Assert.Null(SceneManager.GetActiveScene().name);
        Engine.Run(0.2f);
        Assert.Equal("Level3", SceneManager.GetActiveScene().name);
        Assert.Equal(2, GlobalsSingleton.Instance.SelectedLevel);
    }

    [Fact]
    public void J01_LockedLevelButtonOnlyPlaysTheBadChoiceSound()
    {
        Make<LevelSelectionManager>("LevelSelectionManager");
        // A fill of -1 shows the lock image.
        var bt = LevelButton(1, -1);
        Assert.True(bt.LockImage.activeSelf);
        Engine.Frame(0.05f);
        bt.Clicked();
        // A full second passes so any delayed load would have happened; one sound log, a silent
        // button AudioSource, no scene and an unchanged scale show the click only played the
        // bad-choice sound.
        Engine.Run(1);
        Assert.Equal(1, LogCount("[sound]"));
        Assert.False(bt.GetComponent<AudioSource>().isPlaying);
        Assert.Null(SceneManager.GetActiveScene().name);
        Assert.Equal(1f, bt.transform.localScale.x);
    }

    [Fact]
    public void J02_CallToActionPulsesToColorBAndBackForever()
    {
        var cta = Make<BtCallToAction>();
        var image = cta.gameObject.AddComponent<Image>();
        // The image starts with red at 1 and ColorB has red at 0, so the red channel tells which
        // end of the pulse is reached.
        cta.ColorB = Color.black;
        Engine.Frame(0);
        // Each leg lasts 0.35 s: ColorB at 0.35 s, back at 0.70 s, and 0.35 × 11 more lands on
        // 4.55 s, the end of the 13th leg, which is ColorB again, so the pulse keeps going.
        Engine.Run(0.35f);
        Assert.Equal(0f, image.color.r, 3);
        Engine.Run(0.35f);
        Assert.Equal(1f, image.color.r, 3);
        Engine.Run(0.35f * 11);
        Assert.Equal(0f, image.color.r, 3);
    }

    [Fact]
    public void J03_PictureFadesInOverOneAndAQuarterSeconds()
    {
        var image = Make<Image>();
        image.color = new Color(1, 1, 1, 0);
        image.gameObject.AddComponent<FadePic>();
        Engine.Frame(0);
        Engine.Run(0.5f);
        // Consistent with a linear ramp from 0: 0.5 / 1.25 = 0.4, and 0.75 s later, at 1.25 s,
        // alpha reaches 1.
        Assert.Equal(0.4f, image.color.a, 3);
        Engine.Run(0.75f);
        Assert.Equal(1f, image.color.a, 3);
    }

    [Fact]
    public void J04_CrateBurstsOnceAndOnlyOnTerrain()
    {
        var crate = Make<ExplodingCrate>("Crate");
        Make<Transform>("Whole", crate.transform);
        var broken = Make<Transform>("Broken", crate.transform);
        broken.gameObject.SetActive(false);
        var pieces = Enumerable.Range(0, 3).Select(i => Make<Transform>("Piece", broken)).ToList();
        Engine.Frame(0.05f);
        // A collision with an untagged object leaves the crate whole.
        crate.gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("Road")));
        Assert.True(crate.gameObject.activeSelf);
        var terrain = new GameObject("Terrain") { tag = "Terrain" };
        // Two Terrain hits give a single vibration log, so the burst happens once.
        crate.gameObject.SendMessage("OnCollisionEnter", new Collision(terrain));
        crate.gameObject.SendMessage("OnCollisionEnter", new Collision(terrain));
        Assert.Equal(1, LogCount("[vibrate]"));
        Assert.False(crate.gameObject.activeSelf);
        Assert.True(broken.gameObject.activeSelf);
        // Every piece of the broken model ends detached from its parent and active.
        Assert.All(pieces, p => Assert.True(p.parent == null && p.gameObject.activeInHierarchy));
    }

    [Fact]
    public void J05_CratesAreLetGoWhereTheyStand()
    {
        var holder = Make<LibereCaisse>();
        holder.transform.position = new Vector3(5, 0, 0);
        var crate = Make<Transform>("Crate", holder.transform);
        // Holder at x 5 plus local (1,2,3) gives world (6,2,3); the crate keeps that position once
        // it is unparented on the first frame.
        crate.localPosition = new Vector3(1, 2, 3);
        holder.Caisses = new[] { crate };
        Engine.Frame(0.05f);
        Assert.Null(crate.parent);
        Assert.Equal((6f, 2f, 3f), (crate.position.x, crate.position.y, crate.position.z));
    }

    /// <summary>
    /// Builds an activator with two rocks whose rigidbodies start kinematic and runs a frame;
    /// Fallen treats a rock as fallen once its rigidbody is no longer kinematic.
    /// </summary>
    static FallingRocksActivator Rocks()
    {
        var activator = Make<FallingRocksActivator>();
        for (int i = 0; i < 2; i++)
        {
            var rock = Make<FallinRocks>("Rock");
            rock.gameObject.AddComponent<Rigidbody>().isKinematic = true;
            activator.Rocks.Add(rock);
        }
        Engine.Frame(0.05f);
        return activator;
    }

    static bool Fallen(FallingRocksActivator a) => a.Rocks.All(r => !r.GetComponent<Rigidbody>().isKinematic);

    [Fact]
    public void J06_RocksFallOnceWhenThePlayerEnters()
    {
        var rocks = Rocks();
        // A collider without the Player tag does not drop the rocks.
        rocks.gameObject.SendMessage("OnTriggerEnter", Make<Collider>());
        Assert.False(Fallen(rocks));
        var player = Make<Collider>("Truck");
        player.tag = "Player";
        rocks.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.True(Fallen(rocks));
        // Rocks are reset to kinematic so a second drop would show; the later A press leaves them,
        // so trigger and key share one drop.
        rocks.Rocks.ForEach(r => r.GetComponent<Rigidbody>().isKinematic = true);
        Engine.PressKey(KeyCode.A);
        Engine.Frame(0.05f);
        Assert.False(Fallen(rocks));
    }

    [Fact]
    public void J06_TheAKeyDropsTheRocksOnce()
    {
        var rocks = Rocks();
        Engine.PressKey(KeyCode.A);
        Engine.Frame(0.05f);
        Assert.True(Fallen(rocks));
        // Same check in the other order: after the key drop, a Player trigger drops nothing more.
        rocks.Rocks.ForEach(r => r.GetComponent<Rigidbody>().isKinematic = true);
        var player = Make<Collider>();
        player.tag = "Player";
        rocks.gameObject.SendMessage("OnTriggerEnter", player);
        Assert.False(Fallen(rocks));
    }

    [Fact]
    public void J07_ForestGuyPlaysItsAnimationAndFacesTheTruck()
    {
        var guy = Make<ForestGuyController>();
        guy._animator = guy.gameObject.AddComponent<Animator>();
        guy.AnimAjouer = ForestGuyController.AnimToPlay.Ralentir;
        guy.ShouldLookAt = true;
        var truck = Make<Transform>("Truck");
        // The expected yaws, 45 for a truck at (10,0,10) and -90 for one at (-10,0,0), are the
        // headings of those points seen from the origin.
        truck.position = new Vector3(10, 0, 10);
        Engine.Run(0.1f);
        Assert.Equal("Ralentir", guy._animator.CurrentState);
        Assert.Equal(45f, guy.transform.eulerAngles.y, 3);
        truck.position = new Vector3(-10, 0, 0);
        // One frame after the truck moves the guy has turned, so facing follows the truck after
        // the first frame too.
        Engine.Frame(0.05f);
        Assert.Equal(-90f, guy.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void J08_FrontLightsFollowTheAtmosphere()
    {
        foreach (bool need in new[] { true, false })
        {
            // Reset clears the scene between the two cases so each case has its own single
            // AtmosphereManager.
            Engine.Reset();
            Make<AtmosphereManager>().NeedTruckLight = need;
            var lights = Make<FrontLightManager>();
            lights.FrontLights = new[] { new GameObject("L"), new GameObject("R") };
            // The first light starts in the opposite state so the frame must switch it.
            lights.FrontLights[0].SetActive(!need);
            Engine.Frame(0.05f);
            Assert.All(lights.FrontLights, l => Assert.Equal(need, l.activeSelf));
        }
    }

    [Fact]
    public void J09_HandBrakePulsesRedWhileOnAndTurnsGreenWhenReleased()
    {
        var brake = Make<HandBrakeToogle>();
        var pic = brake.HandBrakePic = Make<Image>();
        // Before any toggle the picture pulses: red at alpha 50/255 at 0.25 s, green channel back
        // to 1 at 0.5 s.
        Engine.Frame(0);
        Engine.Run(0.25f);
        AssertColor(new Color(1, 0, 0, 50 / 255f), pic.color);
        Engine.Run(0.25f);
        Assert.Equal(1f, pic.color.g, 3);
        brake.Toogle();
        Assert.Equal(0, brake.HandBraking);
        // Toogle took HandBraking from 1 to 0; 1.1 s later the picture is opaque green, and
        // toggling back restarts the red pulse.
        Engine.Run(1.1f);
        AssertColor(new Color(0, 1, 0), pic.color);
        brake.Toogle();
        Assert.Equal(1, brake.HandBraking);
        Engine.Run(0.25f);
        AssertColor(new Color(1, 0, 0, 50 / 255f), pic.color);
    }

    /// <summary>
    /// Compares all four channels with a 0.001 tolerance each, so a wrong alpha fails as surely as
    /// a wrong hue.
    /// </summary>
    static void AssertColor(Color expected, Color actual) =>
        Assert.Equal(new[] { expected.r, expected.g, expected.b, expected.a }, new[] { actual.r, actual.g, actual.b, actual.a }, (a, b) => System.Math.Abs(a - b) < 1e-3);

    [Fact]
    public void J10_StuckPanelSlidesInAfterTempsArretAndOutWhenMoving()
    {
        var moving = Make<IsVehicleMoving>();
        var body = moving.objectTransfom = moving.gameObject.AddComponent<Rigidbody>();
        moving.StuckInterface = Make<CanvasGroup>();
        moving.StuckInterface.transform.localPosition = new Vector3(800, 0, 0);
        // Per the assertions below, 0.3 on z counts as not moving and 0.4 counts as moving.
        body.velocity = new Vector3(0, 0, 0.3f);
        // Half a second before TempsArret the panel is still at x 800; 3 s later the vehicle
        // counts as stopped and the panel has reached 320.
        Engine.Run(moving.TempsArret - 0.5f);
        Assert.Equal(800f, moving.StuckInterface.transform.localPosition.x);
        Engine.Run(3);
        Assert.False(moving.IsMoving);
        Assert.Equal(320f, moving.StuckInterface.transform.localPosition.x, 3);
        body.velocity = new Vector3(0, 0, 0.4f);
        // 2.5 s at 0.4 sets IsMoving again and brings the panel back to 800.
        Engine.Run(2.5f);
        Assert.True(moving.IsMoving);
        Assert.Equal(800f, moving.StuckInterface.transform.localPosition.x, 3);
    }

    [Fact]
    public void J11_LightShadowsFollowTheSavedSetting()
    {
        var on = Make<Light>();
        on.gameObject.AddComponent<LigthSavedParamaters>();
        Engine.Frame(0);
        Assert.Equal(LightShadows.Hard, on.shadows);
        // The first light used the default setting, true, and got hard shadows; clearing it before
        // the second light's first frame gives none.
        GlobalsSingleton.Instance.shadows = false;
        var off = Make<Light>();
        off.gameObject.AddComponent<LigthSavedParamaters>();
        Engine.Frame(0);
        Assert.Equal(LightShadows.None, off.shadows);
    }

    [Fact]
    public void J12_MinimapFollowsTheTargetAndZoomsWithinItsRange()
    {
        var map = Make<MiniMapCamera>();
        var cam = map.gameObject.AddComponent<Camera>();
        map.MiniMapPath = Make<LineRenderer>();
        map.Target = Make<Transform>("Truck");
        map.Target.position = new Vector3(5, 1, 7);
        map.Target.eulerAngles = new Vector3(0, 30, 0);
        // Zoom step 5 gives an orthographic size of 125, 25 per step; the camera sits 200 up over
        // the target's x and z, looks straight down and takes its yaw.
        map.currentZoom = 5;
        Engine.Run(0.25f);
        // A MiniMapItem marker made after the first updates is still scaled, to 15, on the next
        // frame.
        var marker = new GameObject("Marker") { tag = "MiniMapItem" };
        Engine.Frame(0.05f);
        Assert.Equal((5f, 200f, 7f), (map.transform.position.x, map.transform.position.y, map.transform.position.z));
        Assert.Equal((90f, 30f), (map.transform.eulerAngles.x, map.transform.eulerAngles.y));
        Assert.Equal(5, map.currentZoom);
        Assert.Equal(125, cam.orthographicSize);
        Assert.Equal(15, marker.transform.localScale.x);
        Assert.Equal(20, map.MiniMapPath.startWidth);
        // ZoomIn(false) goes to step 6, size 150; steps stay between 1 and 30, so zooming out at
        // 30 or in at 1 changes nothing.
        map.ZoomIn(false);
        Assert.Equal(150, cam.orthographicSize);
        map.currentZoom = 30;
        map.ZoomIn(false);
        Assert.Equal(30, map.currentZoom);
        map.currentZoom = 1;
        map.ZoomIn(true);
        Assert.Equal(1, map.currentZoom);
        new GameObject("Marker 2") { tag = "MiniMapItem" };
        // RebuildItemList runs as a coroutine; after 0.8 s the list holds both markers.
        map.StartCoroutine(map.RebuildItemList());
        Engine.Run(0.8f);
        Assert.Equal(2, map.MiniMapItems.Length);
    }

    [Fact]
    public void J13_FpsLabelShowsFramesPerSecondTwiceASecondWithAShadow()
    {
        Make<Camera>().gameObject.AddComponent<TFFPS>();
        // Three 0.125 s frames, 0.375 s, still show "---"; two more pass 0.5 s and both labels
        // read 8, which is 1 / 0.125.
        Engine.Run(0.375f, 0.125f);
        Assert.Equal("---", GUI.Labels[1].text);
        Engine.Run(0.25f, 0.125f);
        Assert.Equal(new[] { "8", "8" }, GUI.Labels.Select(l => l.text));
        // Labels[0] is the black shadow drawn at x 11, one unit right of the white text at x 10.
        Assert.Equal((11f, 0f), (GUI.Labels[0].rect.x, GUI.Labels[0].color.r));
        Assert.Equal((10f, 1f), (GUI.Labels[1].rect.x, GUI.Labels[1].color.r));
    }

    [Fact]
    public void J14_PanelsStartHiddenAndLoseAndLoadingFadeIn()
    {
        var ui = LevelUi();
        // Win, lose and pause panels start transparent, not interactive and not blocking raycasts.
        Assert.All(new[] { ui.WinPanel, ui.LoosePanel, ui.PausePanel }, p => Assert.Equal((0f, false, false), (p.alpha, p.interactable, p.blocksRaycasts)));
        ui.ShowLoose();
        ui.ShowLoadingPanel();
        Engine.Run(1);
        // After 1 s the lose panel has faded only to 0.85, the loading panel fully to 1.
        Assert.Equal((0.85f, true, true), (ui.LoosePanel.alpha, ui.LoosePanel.interactable, ui.LoosePanel.blocksRaycasts));
        Assert.Equal((1f, true), (ui.LoadingPanel.alpha, ui.LoadingPanel.interactable));
    }

    [Fact]
    public void J15_WinTalliesTheScoreBanksItAndUnlocksTheNextLevel()
    {
        var ui = LevelUi();
        // Two Crate-tagged objects give the crate bonus 2 × 250 = 500.
        for (int i = 0; i < 2; i++) new GameObject("Crate") { tag = "Crate" };
        // 7 of 9 dots earns three stars, 750; 12.4 × 5 = 62; 750 + 62 + 500 = 1312 is banked at
        // once, and level 1 opens with 0 stars.
        ui.ShowWin(9, 7, 12.4f);
        var save = GlobalsSingleton.Instance;
        Assert.Equal((3, 0, 1312), (save.LevelStars[0], save.LevelStars[1], save.PlayerCash));
        // NewLaunch shows the cash was saved, not only set in memory.
        NewLaunch();
        Assert.Equal(1312, GlobalsSingleton.Instance.PlayerCash);
        // The tally runs on a timeline: placeholders until 1.9 s, old score at 2.1 s, stars filled
        // by 6.9 s with buttons still off, every text by 8.4 s.
        Engine.Run(1.9f);
        Assert.Equal("********", ui.OldScoreTxt.text);
        Engine.Run(0.2f);
        Assert.Equal("3 * 250 = 750 $ ", ui.OldScoreTxt.text);
        Engine.Run(0.6f);
        Assert.True(ui.OldScoreTxt.color.g < 1);
        Assert.Equal("********", ui.LevelScoreTxt.text);
        Engine.Run(4.2f);
        Assert.Equal(0.77f, ui.StarsImage.fillAmount, 3);
        Assert.False(ui.WinPanelBTs.interactable);
        Engine.Run(1.5f);
        Assert.Equal(new[] { "12 *5 = 62 $", "2 *250 =500 $", "1312 $", "1312 $" },
            new[] { ui.LevelScoreTxt, ui.CrateBonusTxt, ui.TotalScoreTxt, ui.TotalCashTxt }.Select(t => t.text));
        // Five coin sounds play over the tally, and one analytics page line carries the level
        // index and total.
        Assert.Equal(5, LogCount("[sound] coin"));
        Assert.Contains("Page: Level/0/finished/1312 $", Debug.Lines);
        Assert.Equal((1f, true), (ui.WinPanelBTs.alpha, ui.WinPanelBTs.interactable));
    }

    [Fact]
    public void J16_WatchedAdDoublesTheWinAndBanksTheExtra()
    {
        var ui = LevelUi();
        // 10 of 10 dots, no crates and no time give a score of 750.
        ui.ShowWin(10, 10, 0);
        Engine.Run(9);
        // The ad hides the double button and sets timeScale to 0; 1.5 s later time resumes and 750
        // is doubled to 1500, banked and saved.
        ui.ShowRewardedAd();
        Assert.False(ui.BtDouble.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Engine.Run(1.5f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("1500 $", ui.TotalScoreTxt.text);
        Assert.Equal(1500, GlobalsSingleton.Instance.PlayerCash);
        NewLaunch();
        Assert.Equal(1500, GlobalsSingleton.Instance.PlayerCash);
    }

    [Fact]
    public void J17_RateOpensTheStoreReviewPage()
    {
        // The store request shows up only as a log entry.
        LevelUi().RateGame();
        Assert.Equal(1, LogCount("[store] review page"));
    }

    /// <summary>
    /// Builds the free-ride panel with both canvas groups transparent and starting cash 500, then
    /// shows a score of 300 after a first frame.
    /// </summary>
    static UiWinFreeRide FreeRidePanel()
    {
        var panel = Make<UiWinFreeRide>();
        panel.gameObject.AddComponent<AudioSource>();
        panel.ResultsText = Make<Text>();
        panel.BtDouble = new GameObject("Double");
        panel.ThisPanel = Make<CanvasGroup>();
        panel.ContinuePanel = Make<CanvasGroup>();
        panel.ThisPanel.alpha = panel.ContinuePanel.alpha = 0;
        GlobalsSingleton.Instance.PlayerCash = 500;
        Engine.Frame(0.05f);
        panel.ShowFreeRideResultes(300);
        return panel;
    }

    [Fact]
    public void J18_FreeRideResultsBankTheCashAndContinueComesLater()
    {
        var panel = FreeRidePanel();
        // 500 + 300 = 800 appears in the text, is logged as an analytics page and survives
        // NewLaunch.
        Assert.Equal("Your cash : 500\n Level score :300\n Total Cash: 800", panel.ResultsText.text);
        Assert.Contains("Page: Finished Freeride/300", Debug.Lines);
        NewLaunch();
        Assert.Equal(800, GlobalsSingleton.Instance.PlayerCash);
        // The panel is fully shown by 4.5 s while Continue stays hidden; Continue appears by 6.1
        // s.
        Engine.Run(4.5f);
        Assert.Equal((1f, true), (panel.ThisPanel.alpha, panel.ThisPanel.interactable));
        Assert.Equal(0f, panel.ContinuePanel.alpha);
        Engine.Run(1.6f);
        Assert.Equal((1f, true), (panel.ContinuePanel.alpha, panel.ContinuePanel.interactable));
    }

    [Fact]
    public void J19_WatchedAdDoublesTheFreeRideScore()
    {
        var panel = FreeRidePanel();
        // The score doubles to 600 and the total to 500 + 600 = 1100 within one frame, with time
        // back at 1 and the panel's sound playing.
        panel.ShowRewardedAd();
        Assert.False(panel.BtDouble.activeSelf);
        Engine.Frame(0.05f);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Your cash : 500\n Level score :600\n Total Cash: 1100", panel.ResultsText.text);
        Assert.Equal(1100, GlobalsSingleton.Instance.PlayerCash);
        Assert.True(panel.GetComponent<AudioSource>().isPlaying);
    }
}
