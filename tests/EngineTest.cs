using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The stand-in engine keeps its scene in static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine and a new player's saved state.</summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
        Advertisement.NextResult = ShowResult.Finished;
        NewLaunch();
    }

    /// <summary>Drops the loaded save, as quitting the game does; the next use loads it again.</summary>
    protected static void NewLaunch() =>
        typeof(GlobalsSingleton).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

    protected static T Make<T>(string name = "Object", Transform parent = null) where T : Component, new()
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    protected static int LogCount(string start) => Debug.Lines.Count(l => l.StartsWith(start));

    /// <summary>A level's UiManager with its panels and texts, and the camera its coin sounds play at.</summary>
    protected static UiManager LevelUi()
    {
        Make<Camera>("RCCMainCamera");
        var ui = Make<UiManager>("UiManager");
        ui.WinPanel = Make<CanvasGroup>();
        ui.LoosePanel = Make<CanvasGroup>();
        ui.PausePanel = Make<CanvasGroup>();
        ui.LoadingPanel = Make<CanvasGroup>();
        ui.WinPanelBTs = Make<CanvasGroup>();
        ui.WinPanelBTs.alpha = 0;
        ui.WinPanelBTs.interactable = false;
        ui.OldScoreTxt = Make<Text>();
        ui.LevelScoreTxt = Make<Text>();
        ui.CrateBonusTxt = Make<Text>();
        ui.TotalScoreTxt = Make<Text>();
        ui.TotalCashTxt = Make<Text>();
        ui.StarsImage = Make<Image>();
        ui.BtDouble = new GameObject("Double");
        ui.CoinSound = new AudioClip { name = "coin" };
        Engine.Frame(0.05f);
        return ui;
    }
}
