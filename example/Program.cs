// The start: plays the engine's part for the game's scripts on the stand-in engine. It builds the
// objects that the level-select scene and a level would hold, runs frames, sends the physics
// messages and the player's taps, and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Make gives one object of the given type. A new GameObject already holds a Transform, so
// Make<Transform> returns that one, and any other type is added. SetParent keeps the world
// position, so a child made under a moved parent gets the opposite offset: Whole crate under crate
// 2 at (10, 5, 20) gets local (-10, -5, -20) and stays at world (0, 0, 0).
static T Make<T>(string name, Transform parent = null) where T : Component, new()
{
    var go = new GameObject(name);
    go.transform.SetParent(parent);
    return go.GetComponent<T>() ?? go.AddComponent<T>();
}

var save = GlobalsSingleton.Instance;

Console.WriteLine("== Level select");
Make<LevelSelectionManager>("LevelSelectionManager");
var buttons = new List<BtScripts>();
for (int i = 0; i < 3; i++)
{
    var bt = Make<BtScripts>("Level button " + (i + 1));
    bt.ChiffreLabel = Make<Text>("Label", bt.transform);
    bt.StarsImage = Make<Image>("Stars", bt.transform);
    bt.LockImage = new GameObject("Lock");
    bt.LockImage.transform.SetParent(bt.transform);
    bt.gameObject.AddComponent<AudioSource>();
    bt.BadChoiceSound = new AudioClip { name = "bad choice" };
    bt.BtNum = i;
    bt.StarsFill = save.LevelStars[i];
    bt.UpdateBt();
    buttons.Add(bt);
}
// A single frame sends Start to every active script that has not started yet, then Update, so the
// buttons' Start runs here before anything is printed.
Engine.Frame(0.05f);
foreach (var bt in buttons)
    Console.WriteLine($"button {bt.ChiffreLabel.text}: stars {bt.StarsImage.fillAmount:0.##}, lock shown {bt.LockImage.activeSelf}");
Console.WriteLine("tap on the locked level 2");
buttons[1].Clicked();
// Run(1) steps 20 frames of 0.05 s, so any coroutine or tween the tap started can play out before
// the scene name is read.
Engine.Run(1);
Console.WriteLine($"scene: '{SceneManager.GetActiveScene().name}'");
Console.WriteLine("tap on level 1");
buttons[0].Clicked();
Engine.Run(1);
Console.WriteLine($"scene: '{SceneManager.GetActiveScene().name}', selected level {save.SelectedLevel}, button scale {buttons[0].transform.localScale}");

Console.WriteLine("== Level 1");
var truck = new GameObject("Truck") { tag = "Player" };
var body = truck.AddComponent<Rigidbody>();
truck.AddComponent<Collider>();
var moving = truck.AddComponent<IsVehicleMoving>();
moving.objectTransfom = body;
moving.StuckInterface = Make<CanvasGroup>("Stuck panel");
// The stuck panel starts 800 to the right; the x printed after each run shows where the scripts
// have moved it.
moving.StuckInterface.transform.localPosition = new Vector3(800, 0, 0);
var brake = truck.AddComponent<HandBrakeToogle>();
brake.HandBrakePic = Make<Image>("Hand brake picture");
truck.AddComponent<FrontLightManager>().FrontLights = new[] { new GameObject("Left light"), new GameObject("Right light") };
Make<AtmosphereManager>("Atmosphere").NeedTruckLight = true;
var camera = Make<Camera>("RCCMainCamera");
camera.gameObject.AddComponent<TFFPS>();
Make<Light>("Sun").gameObject.AddComponent<LigthSavedParamaters>();
var crates = new List<ExplodingCrate>();
for (int i = 0; i < 2; i++)
{
    var crate = Make<ExplodingCrate>("Crate " + (i + 1));
    crate.gameObject.tag = "Crate";
    crate.transform.position = new Vector3(10 * i, 5, 20);
    Make<Transform>("Whole crate", crate.transform);
    var broken = Make<Transform>("Broken crate", crate.transform);
    // With the broken crate hidden, its pieces are inactive in the hierarchy too, though their own
    // active flags stay true.
    broken.gameObject.SetActive(false);
    for (int j = 0; j < 3; j++) Make<Transform>("Piece " + j, broken);
    crates.Add(crate);
}
var activator = Make<FallingRocksActivator>("Rocks trigger");
for (int i = 0; i < 3; i++)
{
    var rock = Make<FallinRocks>("Rock " + i);
    rock.gameObject.AddComponent<Rigidbody>().isKinematic = true;
    activator.Rocks.Add(rock);
}
var guy = Make<ForestGuyController>("Forest guy");
guy._animator = guy.gameObject.AddComponent<Animator>();
guy.ShouldLookAt = true;
guy.transform.position = new Vector3(-20, 0, 0);
var ui = Make<UiManager>("UiManager");
ui.WinPanel = Make<CanvasGroup>("Win panel");
ui.LoosePanel = Make<CanvasGroup>("Lose panel");
ui.PausePanel = Make<CanvasGroup>("Pause panel");
ui.LoadingPanel = Make<CanvasGroup>("Loading panel");
ui.WinPanelBTs = Make<CanvasGroup>("Win buttons");
var tally = new[] { ui.OldScoreTxt = Make<Text>("Stars score"), ui.LevelScoreTxt = Make<Text>("Time score"),
    ui.CrateBonusTxt = Make<Text>("Crate bonus"), ui.TotalScoreTxt = Make<Text>("Total score"), ui.TotalCashTxt = Make<Text>("Total cash") };
ui.StarsImage = Make<Image>("Win stars");
ui.BtDouble = new GameObject("Double button");
ui.CoinSound = new AudioClip { name = "coin" };

Console.WriteLine("the truck drives");
body.velocity = new Vector3(0, 0, 8);
Engine.Run(2);
Console.WriteLine($"lights on {truck.GetComponent<FrontLightManager>().FrontLights.All(l => l.activeSelf)}, sun shadows {GameObject.Find("Sun").GetComponent<Light>().shadows}, " +
    $"win panel alpha {ui.WinPanel.alpha}, forest guy plays {guy._animator.CurrentState} facing {guy.transform.eulerAngles}");
Console.WriteLine($"moving {moving.IsMoving}, stuck panel x {moving.StuckInterface.transform.localPosition.x}");
Console.WriteLine("the truck stands still");
body.velocity = Vector3.zero;
// Runs two seconds longer than TempsArret, in 0.05 s frames.
Engine.Run(moving.TempsArret + 2);
Console.WriteLine($"moving {moving.IsMoving}, stuck panel x {moving.StuckInterface.transform.localPosition.x}");
Console.WriteLine("the truck drives again");
body.velocity = new Vector3(0, 0, 8);
Engine.Run(2);
Console.WriteLine($"moving {moving.IsMoving}, stuck panel x {moving.StuckInterface.transform.localPosition.x}");

Console.WriteLine("crate 1 touches the terrain");
// The pieces are copied to a list first. Letting a piece go removes it from its parent's child
// list, which the Transform's enumeration walks live, so counting afterwards through ExplodedCrate
// would miss them.
var pieces = crates[0].ExplodedCrate.Cast<Transform>().ToList();
// With no physics, the collision and the trigger below are delivered by hand through SendMessage,
// which calls the named method on each script of the object.
crates[0].gameObject.SendMessage("OnCollisionEnter", new Collision(new GameObject("Terrain") { tag = "Terrain" }));
Console.WriteLine($"crate 1 shown {crates[0].gameObject.activeSelf}, broken crate shown {crates[0].ExplodedCrate.gameObject.activeSelf}, " +
    $"pieces let go {pieces.Count(p => p.parent == null)} of {pieces.Count}, shown {pieces.Count(p => p.gameObject.activeInHierarchy)}");
Console.WriteLine("the player enters the rocks' trigger");
activator.gameObject.SendMessage("OnTriggerEnter", truck.GetComponent<Collider>());
Console.WriteLine("rocks kinematic: " + string.Join(", ", activator.Rocks.Select(r => r.GetComponent<Rigidbody>().isKinematic)));
Console.WriteLine("tap on the hand brake");
brake.Toogle();
Engine.Run(0.5f);
Console.WriteLine($"hand braking {brake.HandBraking}, picture {brake.HandBrakePic.color}");
// GUI.Labels holds only the labels from the last frame's OnGUI, since Frame clears it before
// calling OnGUI.
Console.WriteLine("FPS label: " + string.Join(" / ", GUI.Labels.Select(l => $"'{l.text}' {l.color}")));

Console.WriteLine("== The level is won: 7 of 10 dots, 12.4 s left");
ui.ShowWin(10, 7, 12.4f);
// Run counts unscaled seconds: 180 frames of 0.05 s, each scaled by Time.timeScale.
Engine.Run(9);
foreach (var text in tally) Console.WriteLine($"{text.name}: {text.text}");
Console.WriteLine($"stars bar {ui.StarsImage.fillAmount:0.##}, level stars {string.Join(" ", save.LevelStars.Take(3))}, cash {save.PlayerCash}, buttons alpha {ui.WinPanelBTs.alpha}");
Console.WriteLine("the player watches the ad to double");
ui.ShowRewardedAd();
Console.WriteLine($"time scale while the ad plays {Time.timeScale}");
// The ad's coroutine yields null, whose wait starts at 0, so it resumes on the next frame even at
// time scale 0; the other 39 frames follow.
Engine.Run(2);
Console.WriteLine($"time scale {Time.timeScale}, total score {ui.TotalScoreTxt.text}, cash text {ui.TotalCashTxt.text}, cash {save.PlayerCash}");
