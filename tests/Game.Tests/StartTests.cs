using System.IO;
using UnityEngine;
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
}
