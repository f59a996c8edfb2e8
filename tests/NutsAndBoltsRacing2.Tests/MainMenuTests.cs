// The main menu's jobs, played through the host as a player types them.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Shares the Engine collection with the other test classes, because Save sets the static
/// persistentDataPath.
/// </summary>
[Collection("Engine")]
public class MainMenuTests
{
    /// <summary>
    /// Writes the save folder through GameState before the host starts. A record logged on track 1
    /// later shows in the race list as one finish.
    /// </summary>
    static string Save(int gold = 0, float record = 0)
    {
        string dir = HostRun.NewDir();
        Application.persistentDataPath = dir;
        var gs = new GameState();
        gs.LoadData();
        if (gold > 0) gs.AddReward(gold);
        if (record > 0) gs.IsThisNewTrackRecord(1, record);
        return dir;
    }

    /// <summary>
    /// Cuts the output at each dump's closing "==" line, so s[i] is the i-th screen dump plus any
    /// other lines printed before it.
    /// </summary>
    static string[] Screens(string output) => output.Split("\n==\n");

    [Fact]
    public void StartShowsTheMenuWithSavedGoldAndFadesTheMusicIn()
    {
        // The first dump is taken at start, with the soundtrack at volume 0.0; five seconds later
        // it has faded in to 0.60.
        string[] s = Screens(HostRun.Run(Save(2000), "screen\nwait 5\nscreen\n"));
        Assert.Contains("text Gold: Gold : 2000", s[0]);
        Assert.Contains("button Race\nbutton Configuration\nbutton Settings\n", s[0]);
        Assert.DoesNotContain("button Back", s[0]);
        Assert.Contains("sound Soundtrack: Soundtrack volume 0.0", s[0]);
        Assert.Contains("toggle Mute: off", s[0]);
        Assert.Contains("sound Soundtrack: Soundtrack volume 0.60", s[1]);
    }

    [Fact]
    public void RaceListsTwelveTracksEasyThenMediumThenHard()
    {
        string s = Screens(HostRun.Run(Save(record: 33.25f), "click Race\nscreen\n"))[0];
        // Track numbers follow list order, four per difficulty frame: Easy 1 2 6 7, Medium 3 10 11
        // 12, Hard 4 5 8 9.
        Assert.Equal("1 2 6 7 3 10 11 12 4 5 8 9", string.Join(" ", Regex.Matches(s, @"Track #(\d+)").Select(m => m.Groups[1].Value)));
        Assert.Equal(string.Join(" ", new[] { "Easy", "Medium", "Hard" }.SelectMany(d => Enumerable.Repeat(d, 4))),
            string.Join(" ", Regex.Matches(s, @"image Frame: (\w+)").Select(m => m.Groups[1].Value)));
        Assert.Contains("image TrackImage: Desert\nimage Frame: Easy\ntext Theme: Smuggler's Moon - Rookie Series\ntext TrackNumber: Track #1\n" +
            "text Record: Track Record : 33.25\ntext Stats: Finished 1 times.\nbutton TrackButton\nimage Play: Play\n", s);
        Assert.Contains("text Theme: Planet Rossak - Rookie Series\ntext TrackNumber: Track #2\ntext Record: \ntext Stats: Unlock price 300 Gold\nbutton TrackButton\nimage LockImage: Lock\n", s);
        Assert.Contains("text TrackNumber: Track #9\ntext Record: \ntext Stats: Unlock price 1200 Gold\n", s);
        // Only track 1 is open in a fresh save, so the other eleven rows show a lock.
        Assert.Equal(11, Regex.Matches(s, "image LockImage: Lock").Count);
    }

    [Fact]
    public void LockedTrackNeedsEnoughGoldThenUnlocksAndStarts()
    {
        // With no gold, the dialog's Yes is disabled and a click on it only prints a notice; No
        // closes the dialog and the track stays locked.
        string poor = HostRun.Run(Save(), "click Race\nclick TrackButton 2\nscreen\nclick Yes\nclick No\nscreen\n");
        string[] s = Screens(poor);
        Assert.Contains("text OptionName: Track number #2\ntext OptionPrice: Price : 300 Gold / You don't have enough Gold for this.\nbutton Yes disabled\n", s[0]);
        Assert.Contains("Yes is disabled.", poor);
        Assert.DoesNotContain("OptionName", s[1]);
        Assert.Contains("text Stats: Unlock price 300 Gold", s[1]);

        // With 1000 gold, Yes buys track 2 for 300, leaving 700 and ten locks. A second click on
        // the now open track loads RacingScene.
        s = Screens(HostRun.Run(Save(1000), "click Race\nclick TrackButton 2\nscreen\nclick Yes\nscreen\nclick TrackButton 2\nscreen\n"));
        Assert.Contains("text OptionPrice: Price : 300 Gold\nbutton Yes\n", s[0]);
        Assert.Contains("text Gold: Gold : 700", s[1]);
        Assert.DoesNotContain("OptionName", s[1]);
        Assert.Contains("text TrackNumber: Track #2\ntext Record: \ntext Stats: \nbutton TrackButton\nimage Play: Play\n", s[1]);
        Assert.Equal(10, Regex.Matches(s[1], "image LockImage: Lock").Count);
        Assert.Contains("== RacingScene", s[2]);
        Assert.DoesNotContain("button Race\n", s[2]);
    }

    [Fact]
    public void CarOptionIsBoughtThroughTheDialogAndSelectedOnATap()
    {
        // Gold trace: 1000 minus 300 for motor tier 2 is 700, and minus 300 for CarColor2 is 400.
        // A tap on the owned CarColor1 only selects it, and CarColor3 at 600 is out of reach.
        string[] s = Screens(HostRun.Run(Save(1000), "click Configuration\nclick MotorPower2\nscreen\nclick Yes\nwait 0.4\nscreen\n" +
            "click CarColor2\nclick Yes\nwait 0.4\nscreen\nclick CarColor1\nwait 0.4\nscreen\nclick CarColor3\nscreen\n"));
        Assert.Contains("text OptionName: Motor power upgrade tier 2\ntext OptionPrice: Price : 300 Gold\n", s[0]);
        Assert.Contains("text Gold: Gold : 700", s[1]);
        // Owning tier 2 leaves tier 3 locked and priced at its own 600.
        Assert.Contains("image MotorPower2: #FF9900\nbutton MotorPower2\ntext MotorPower2Level: Level 2\nimage MotorPower3: #808080\nbutton MotorPower3\nimage MotorPower3LockImage: Lock\ntext MotorPower3Lock: Unlock / 600 Gold\n", s[1]);
        Assert.Contains("text Gold: Gold : 400", s[2]);
        Assert.Contains("button CarColor2\nimage CarColor2Active: Selected\n", s[2]);
        Assert.DoesNotContain("CarColor1Active", s[2]);
        Assert.Contains("button CarColor1\nimage CarColor1Active: Selected\nbutton CarColor2\nbutton CarColor3\n", s[3]);
        Assert.Contains("text OptionPrice: Price : 600 Gold / You don't have enough Gold for this.\nbutton Yes disabled\n", s[4]);
    }

    [Fact]
    public void SettingsAreSavedShownAsSelectedAndReadBackOnTheNextStart()
    {
        string save = Save();
        // The first run checks that GraphicsLow switches the quality from Simple to Fast. The
        // second run checks that all five choices come back highlighted in #FF9900 while the
        // others stay grey, and that GraphicsHigh gives Good.
        string[] s = Screens(HostRun.Run(save, "screen\nclick Settings\nclick ControlsCenter\nclick ThrottleButtons\nclick SteeringRotate\nclick DeadzoneMax\nclick GraphicsLow\nscreen\n"));
        Assert.Contains("quality Simple", s[0]);
        Assert.Contains("quality Fast", s[1]);
        Assert.Contains("text Version: Version : 1.0", s[1]);

        s = Screens(HostRun.Run(save, "click Settings\nscreen\nclick GraphicsHigh\nscreen\n"));
        Assert.Contains("quality Fast", s[0]);
        foreach (string choice in new[] { "ControlsCenter", "ThrottleButtons", "SteeringRotate", "DeadzoneMax", "GraphicsLow" })
            Assert.Contains("image " + choice + ": #FF9900", s[0]);
        Assert.Contains("image ControlsLeft: #808080", s[0]);
        Assert.Contains("quality Good", s[1]);
        Assert.Contains("image GraphicsHigh: #FF9900", s[1]);
    }

    [Fact]
    public void MusicMuteFadesOutAndIsReadBackOnTheNextStart()
    {
        string save = Save();
        // Muting after the five-second fade-in drops the volume to between 0.2 and 0.4 within 0.2
        // s and removes the soundtrack within 0.6 s. The next start begins muted, and unmuting
        // fades back in to 0.60 within 1.1 s.
        string[] s = Screens(HostRun.Run(save, "wait 5\ntoggle Mute on\nwait 0.2\nscreen\nwait 0.4\nscreen\n"));
        Assert.Matches(@"sound Soundtrack: Soundtrack volume 0\.[2-4]", s[0]);
        Assert.DoesNotContain("sound Soundtrack", s[1]);
        Assert.Contains("toggle Mute: on", s[1]);

        s = Screens(HostRun.Run(save, "wait 1\nscreen\ntoggle Mute off\nwait 0.5\nscreen\nwait 0.6\nscreen\n"));
        Assert.Contains("toggle Mute: on", s[0]);
        Assert.DoesNotContain("sound Soundtrack", s[0]);
        Assert.Matches(@"sound Soundtrack: Soundtrack volume 0\.[1-5]", s[1]);
        Assert.Contains("sound Soundtrack: Soundtrack volume 0.60", s[2]);
    }

    [Fact]
    public void BackReturnsFromEveryPanelToTheMainMenu()
    {
        string[] s = Screens(HostRun.Run(Save(), "click Race\nscreen\nclick Back\nscreen\nclick Configuration\nscreen\nclick Back\nscreen\nclick Settings\nscreen\nclick Back\nscreen\n"));
        string[] panels = { "button TrackButton", "button MotorPower1", "button ControlsLeft" };
        // The dumps alternate: s[2i] is a panel with Back, and s[2i+1] is the main menu after Back
        // was clicked.
        for (int i = 0; i < 3; i++)
        {
            Assert.Contains("button Back", s[2 * i]);
            Assert.Contains(panels[i], s[2 * i]);
            Assert.DoesNotContain("button Race", s[2 * i]);
            Assert.Contains("button Race\nbutton Configuration\nbutton Settings\n", s[2 * i + 1]);
            Assert.DoesNotContain("button Back", s[2 * i + 1]);
            Assert.DoesNotContain(panels[i], s[2 * i + 1]);
        }
    }
}
