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
        FrameLoop.Step();
        Assert.NotNull(Object.FindObjectOfType<SceneLoader>());
        FrameLoop.Run(120);

        Assert.Equal("Startowa", SceneManager.GetActiveScene().name);
        Assert.Null(Object.FindObjectOfType<SceneLoader>());
        Assert.NotNull(Singleton<SaveDataManager>.Instance);
    }
}
