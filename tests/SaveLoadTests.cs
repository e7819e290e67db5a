/*
 * Round-trips a Player through SaveLoad.WriteSaveFile and ReadSaveFile in the session's own
 * folder, checking each saved field, the level and exp split, and that the coin and background
 * change delegates still call out. Also checks that a failed write keeps the earlier file and logs
 * one error, and that a missing file reads as null.
 */
using UnityEngine;
using Xunit;

public class SaveLoadTests
{
    [Fact]
    public void APlayerReadsBackAsWrittenWithWorkingChangeDelegates()
    {
        using (new GameSession())
        {
            Player saved = new Player();
            saved.Coin = 1234;
            saved.Exp = Player.ExpPerLevel * 3 + 77;
            saved.spinnerLevels[3] = 2;
            saved.SpinSprite = "spinner03";
            saved.BG = "BG5";
            saved.SoundOpen = 1;
            saved.MusicOpen = 1;
            saved.NotificationOpen = 1;
            saved.CancelAd = 1;
            saved.mainHighScore = 11;
            saved.timeHighScore = 22;
            saved.tossHighScore = 33;
            saved.unLockBGs.Add(5);

            SaveLoad.WriteSaveFile("Test.sav", saved, typeof(Player));
            Player loaded = (Player)SaveLoad.ReadSaveFile("Test.sav", typeof(Player));

            Assert.NotSame(saved, loaded);
            Assert.Equal(1234, loaded.Coin);
            // The 3 × ExpPerLevel + 77 written comes back as Level 3 with 77 Exp.
            Assert.Equal(3, loaded.Level);
            Assert.Equal(77, loaded.Exp);
            Assert.Equal(saved.spinnerLevels, loaded.spinnerLevels);
            Assert.Equal(2, loaded.spinnerLevels[3]);
            Assert.Equal("spinner03", loaded.SpinSprite);
            Assert.True(loaded.CheckIsEquiped(3));
            Assert.Equal("BG5", loaded.BG);
            Assert.Equal(new[] { 1, 1, 1, 1 }, new[] { loaded.SoundOpen, loaded.MusicOpen, loaded.NotificationOpen, loaded.CancelAd });
            Assert.Equal(new long[] { 11, 22, 33 }, new[] { loaded.mainHighScore, loaded.timeHighScore, loaded.tossHighScore });
            // Background 0 reads back alongside the 5 added.
            Assert.Equal(new[] { 0, 5 }, loaded.unLockBGs);

            object coin = null;
            object bg = null;
            // Handlers appended to the loaded copy must be called with the new values when Coin
            // and BG change.
            loaded.onCoinChange.AppendCalls(args => coin = args[0]);
            loaded.bgChandeDelegate.AppendCalls(args => bg = args[0]);
            loaded.Coin = 1300;
            loaded.BG = "BG6";
            Assert.Equal(1300, coin);
            Assert.Equal("BG6", bg);
        }
    }

    [Fact]
    public void ASaveThatFailsKeepsTheFileBeforeItAndLogsAnError()
    {
        using (new GameSession())
        {
            Player saved = new Player();
            saved.Coin = 1234;
            SaveLoad.WriteSaveFile("Test.sav", saved, typeof(Player));
            // Writing a UserDelegate while naming typeof(Player) fails; the earlier file must stay
            // readable with 1234 coins, and exactly one error must be logged.
            SaveLoad.WriteSaveFile("Test.sav", new UserDelegate(), typeof(Player));

            Assert.Equal(1234, ((Player)SaveLoad.ReadSaveFile("Test.sav", typeof(Player))).Coin);
            Assert.Single(Engine.Errors);
            // Clearing the expected error keeps GameSession.Dispose, which fails on any logged
            // error, from failing this test.
            Engine.Errors.Clear();
        }
    }

    [Fact]
    public void AMissingFileReadsAsNull()
    {
        using (new GameSession())
        {
            Assert.Null(SaveLoad.ReadSaveFile("Missing.sav", typeof(Player)));
        }
    }
}
