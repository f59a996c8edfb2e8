/*
 * Drives GameState directly to check its gold, track-unlock, option-unlock and lap-record rules,
 * then builds a second GameState over the same folder to check that the changes were kept. Each
 * test points the static Application.persistentDataPath at a fresh temp folder before LoadData,
 * and the Engine collection stops classes that set that static from running in parallel.
 */
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class GameStateTests
{
    static GameState NewState(string save)
    {
        Application.persistentDataPath = save;
        var state = new GameState();
        state.LoadData();
        return state;
    }

    [Fact]
    public void GoldRulesAndSavedStateAreReadBackByANewGameState()
    {
        string save = HostRun.NewDir();
        GameState state = NewState(save);
        Assert.Equal(0, state.GetGoldAmount());
        Assert.True(state.IsTrackUnlocked(1));
        Assert.False(state.IsTrackUnlocked(2));

        // Neither -5 nor 10000 changes the gold. Then 1000 goes in, 1001 is refused and 100 comes
        // out, leaving 900; the track and the option at 300 each leave the 300 read back below.
        state.AddReward(-5);
        state.AddReward(10000);
        Assert.Equal(0, state.GetGoldAmount());
        state.AddReward(1000);
        Assert.False(state.RemoveGoldAmount(1001));
        Assert.True(state.RemoveGoldAmount(100));
        state.UnlockTrack(2, 300);
        state.UnlockOption(CONFIGURATIONOPTIONS.MotorPower, 2, 300);
        // The read-back counter of 2 shows that both record checks counted a finish, the slower
        // one too.
        Assert.True(state.IsThisNewTrackRecord(2, 40f));
        Assert.False(state.IsThisNewTrackRecord(2, 41f));

        GameState read = NewState(save);
        Assert.Equal(300, read.GetGoldAmount());
        Assert.True(read.IsTrackUnlocked(2));
        Assert.Equal(2, read.GetOptionUnlockLevel(CONFIGURATIONOPTIONS.MotorPower));
        Assert.Equal(2, read.GetActiveOptionValue(CONFIGURATIONOPTIONS.MotorPower));
        TrackState track = read.GetTrackState(2);
        Assert.Equal(40f, track.FastestLap);
        Assert.Equal(2, track.TrackFinishedCounter);
    }

    [Fact]
    public void UnlockPricesAndChecks()
    {
        GameState state = NewState(HostRun.NewDir());
        Assert.Equal(300 + 600 + 1200, state.GetPriceForCarUnlockOption(CONFIGURATIONOPTIONS.TireQuality, 4));
        Assert.Equal(2400, state.GetPriceTrackUnlockOption(13));

        state.AddReward(500);
        // Tier 3 costs 300 + 600 = 900 here, against 500 gold. The asserts show that neither the
        // unlock nor the selection takes effect, so tier 1 stays active.
        state.UnlockOption(CONFIGURATIONOPTIONS.TireQuality, 3, state.GetPriceForCarUnlockOption(CONFIGURATIONOPTIONS.TireQuality, 3));
        Assert.False(state.OptionUnlockStatus(CONFIGURATIONOPTIONS.TireQuality, 3));
        state.SelectActiveOption(CONFIGURATIONOPTIONS.TireQuality, 3);
        Assert.True(state.OptionSelectionStatus(CONFIGURATIONOPTIONS.TireQuality, 1));

        // 500 - 300 leaves 200. Tier 3 then costs only its own 600, tier 2 becomes selected, and a
        // repeat unlock of tier 2 charges nothing.
        state.UnlockOption(CONFIGURATIONOPTIONS.TireQuality, 2, 300);
        Assert.Equal(200, state.GetGoldAmount());
        Assert.Equal(600, state.GetPriceForCarUnlockOption(CONFIGURATIONOPTIONS.TireQuality, 3));
        Assert.True(state.OptionSelectionStatus(CONFIGURATIONOPTIONS.TireQuality, 2));
        state.UnlockOption(CONFIGURATIONOPTIONS.TireQuality, 2, 300);
        Assert.Equal(200, state.GetGoldAmount());
    }
}
