/*
 * Each test boots the game with GameBoot.Start and then drives frames through FrameLoop. The tests
 * check first-run save and connection state, the loading screen's lifetime during a scene load,
 * and tip paging on that screen.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunCreatesProfileSlotsAndWritesTheSaveFiles()
    {
        GameBoot.Start();

        Assert.True(GameManager.IsGameLoadedFromFirstScene);
        Assert.Equal(3, Singleton<SaveDataManager>.Instance.PlayerData.Count);
        Assert.True(File.Exists(Singleton<EasySaveSystemManager>.Instance.GetPlayerDataSaveDestination()));
        Assert.True(File.Exists(Singleton<EasySaveSystemManager>.Instance.GetSettingsDataSaveDestination()));
        Assert.True(ServerManager.Instance.socket.Instance.IsConnected());
    }

    [Fact]
    public void GoingToTheMenuShowsTheLoadingScreenUntilTheSceneIsOpen()
    {
        GameBoot.Start();

        GameManager.Instance.LoadScene("Startowa");
        // One frame is needed for the loading screen object to exist before it is looked up.
        FrameLoop.Step();
        Assert.NotNull(Object.FindObjectOfType<SceneLoader>());
        // The loader is expected to finish and remove itself within 120 frames.
        FrameLoop.Run(120);

        Assert.Equal("Startowa", SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<SceneLoader>());
        Assert.NotNull(Singleton<SaveDataManager>.Instance);
    }

    [Fact]
    public void OnTheLoadingScreenAPressOfDOrAPagesOneTip()
    {
        GameBoot.Start();
        string[] tips = { "LOADING_TIP_BAIT", "LEAVE_BOAT", "LINE_EMPTY", "LOW_LINE_LENGHT" };
        // The loader prefab gets four known tip keys before LoadScene spawns it.
        FrameLoop.LoadSerialized(GameManager.Instance.sceneLoaderPrefab.GetComponent<SceneLoader>(),
            "{\"tipsTitleKeys\": [\"LOADING_TIP\", \"LOADING_TIP\", \"LOADING_TIP\", \"LOADING_TIP\"], \"tipsTextKeys\": [\"" + string.Join("\", \"", tips) + "\"]}");
        GameManager.Instance.LoadScene("Startowa");
        FrameLoop.Step();
        var tipText = (UnityEngine.UI.Text)typeof(SceneLoader).GetField("TipText", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Object.FindObjectOfType<SceneLoader>());
        // Maps the shown text back to a tip index by translating each key, returning -1 when none
        // matches.
        int Shown() => System.Array.FindIndex(tips, key => LanguageManager.Instance.GetText(key) == tipText.text);
        int first = Shown();

        string Press(KeyCode key)
        {
            Input.SetKey(key, true);
            FrameLoop.Step();
            Input.SetKey(key, false);
            FrameLoop.Step();
            return tips[Shown()];
        }
        // Pressing D advances one tip and wraps around, so first = 3 gives tips[0]. Pressing A
        // then steps back.
        Assert.Equal(tips[(first + 1) % 4], Press(KeyCode.D));
        Assert.Equal(tips[first], Press(KeyCode.A));
    }
}
