/*
 * Checks the save files through G_SaveCtr. Starting a SaveFileLoad object for one frame writes the
 * first full set, each Save_ call rewrites its own part, and NewStart drops the held G_Signal_Data
 * so that Load alone must restore it. Load returns false when any one file is deleted or
 * overwritten with other text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Scene
{
    [Fact]
    public void FirstStartWritesTheFullSetAndAFreshLoadBringsEachPartBack()
    {
        Make("SaveFileLoad", null, typeof(SaveFileLoad));
        Host.Frame();
        Assert.True(File.Exists("./SaveData/Color.df"));
        Assert.True(G_SaveCtr.Instance.Load());

        // Values unlike a fresh start's, so each one that comes back can only have come from the
        // files.
        Data.nCoin = 42;
        Data.bInfinityMode = true;
        Data.TypeByState = new[] { 1, 2, 3, 4, 5 };
        Data.tItem[(int)G_ItemDef.TYPE.CEREAL].nCount[2] = 7;
        Data.tItem[(int)G_ItemDef.TYPE.HAT].nCount[1] = 1;
        Data.BabyAvatar = new[] { 2, 3 };
        Data.nBabyColor = 4;
        G_SaveCtr.Instance.Save_ItemData();
        G_SaveCtr.Instance.Save_BabyState();
        G_SaveCtr.Instance.Save_Avatar();
        G_SaveCtr.Instance.Save_CoinData();
        G_SaveCtr.Instance.Save_BabyColor();

        NewStart();
        Assert.True(G_SaveCtr.Instance.Load());
        Assert.Equal(42, Data.nCoin);
        Assert.True(Data.bInfinityMode);
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, Data.TypeByState);
        Assert.Equal(7, Data.tItem[(int)G_ItemDef.TYPE.CEREAL].nCount[2]);
        Assert.Equal(1, Data.tItem[(int)G_ItemDef.TYPE.HAT].nCount[1]);
        Assert.Equal(new[] { 2, 3 }, Data.BabyAvatar);
        Assert.Equal(4, Data.nBabyColor);
    }

    [Fact]
    public void AMissingOrBrokenFileFailsTheLoad()
    {
        Make("SaveFileLoad", null, typeof(SaveFileLoad));
        Host.Frame();
        File.Delete("./SaveData/Avatar.df");
        Assert.False(G_SaveCtr.Instance.Load());
        // Rewriting just the avatar file is enough for Load to succeed again.
        G_SaveCtr.Instance.Save_Avatar();
        Assert.True(G_SaveCtr.Instance.Load());
        File.WriteAllText("./SaveData/EtcData.df", "not a save");
        Assert.False(G_SaveCtr.Instance.Load());
    }
}
