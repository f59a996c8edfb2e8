// The race's jobs through the host: from the main menu to RacingScene, as a player types them.
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class RaceTests
{
    /// <summary>
    /// Opens the race list and clicks the first track button, which is track 1, the only track open
    /// in a fresh save.
    /// </summary>
    const string Track1 = "click Race\nclick TrackButton\n";

    /// <summary>
    /// Unlike the main-menu tests, keeps only whole dumps from their "== Scene" header to the
    /// closing "==", so lines printed between dumps are dropped.
    /// </summary>
    static string[] Screens(string output) =>
        Regex.Matches(output, @"(?s)== (\w+)\n(.*?)\n==\n").Select(m => m.Value).ToArray();

    /// <summary>
    /// Reads the car's position and speed from a dump's car line; the speed pattern takes no minus
    /// sign. A dump without that line leaves the groups empty, and float.Parse throws.
    /// </summary>
    static Vector3 CarAt(string screen, out float speed)
    {
        Match m = Regex.Match(screen, @"car position \(([-\d.]+), ([-\d.]+), ([-\d.]+)\) speed ([\d.]+)");
        speed = float.Parse(m.Groups[4].Value);
        return new Vector3(float.Parse(m.Groups[1].Value), float.Parse(m.Groups[2].Value), float.Parse(m.Groups[3].Value));
    }

    [Fact]
    public void WholeRaceOnTrack1FinishesWithRewardsThenPlayAgainAndMainMenuShowTheRecord()
    {
        // Dumps at 1.5, 2.5, 3.5 and 4.5 s catch the start lights turning red one at a time, then
        // all green with the race timer under a second, so the green comes about four seconds in.
        string[] s = Screens(HostRun.Run(HostRun.NewDir(), Track1 +
            "slide Throttle 1\nup Steering\nwait 1.5\nscreen\nwait 1\nscreen\nwait 1\nscreen\nwait 1\nscreen\n" +
            "wait 39\nscreen\nwait 3\nscreen\nclick PlayAgain\nslide Throttle 1\nup Steering\nscreen\nwait 48\nscreen\n" +
            "click MainMenu\nwait 0.1\nclick Race\nscreen\n"));
        Assert.Equal(9, s.Length);
        Assert.Contains("meshes 20 objects", s[0]);
        Assert.Contains("skybox SkyboxDesert", s[0]);
        Assert.Contains("texture RedCarTexture", s[0]);
        Assert.Contains("text RaceRecord: \n", s[0]);
        Assert.Contains("image Light1: RedLight\nimage Light2: DarkLight\nimage Light3: DarkLight", s[0]);
        Assert.Contains("text RaceTimer: 0.00", s[0]);
        Assert.Contains("image Light1: RedLight\nimage Light2: RedLight\nimage Light3: DarkLight", s[1]);
        Assert.Contains("image Light1: RedLight\nimage Light2: RedLight\nimage Light3: RedLight", s[2]);
        Assert.Contains("image Light1: GreenLight\nimage Light2: GreenLight\nimage Light3: GreenLight", s[3]);
        Assert.Matches(@"text RaceTimer: 0\.[1-9]\d", s[3]);

        // At 43.5 s the end screen shows a 38.xx time and the record note but no rewards yet. By
        // 46.5 s the cheer and rewards appear: 30 for fifth place plus 100 for finishing.
        Assert.Matches(@"text EndTime: Time : 38\.\d\d", s[4]);
        Assert.Contains("text NewRecord: New track record!", s[4]);
        Assert.DoesNotContain("TotalReward", s[4]);
        Assert.DoesNotContain("RaceTimer", s[4]);
        Assert.Contains("sound RaceEnded: Cheer", s[5]);
        Assert.Contains("text Place: Place #5 :\ntext PlaceReward: + 30 Gold", s[5]);
        Assert.Contains("text FinishedReward: + 100 Gold", s[5]);
        Assert.Contains("text TotalReward: 130 Gold", s[5]);

        // The first time is reused here. PlayAgain shows it as the track record, and the second
        // end screen shows it as the current record with no new one. The main menu then shows 260
        // gold, 130 from each race, and two finishes.
        string record = Regex.Match(s[4], @"Time : (38\.\d\d)").Groups[1].Value;
        Assert.Contains("== RacingScene", s[6]);
        Assert.Contains("text RaceRecord: " + record, s[6]);
        Assert.Contains("text CurrentRecordText: Current track record : " + record, s[7]);
        Assert.DoesNotContain("NewRecord", s[7]);
        Assert.Contains("text Gold: Gold : 260", s[8]);
        Assert.Contains("text Record: Track Record : " + record + "\ntext Stats: Finished 2 times.", s[8]);
    }

    [Fact]
    public void RacingSceneStartedOnItsOwnBuildsTheTestTrackAndReachesTheFinish()
    {
        // Started straight into RacingScene, the host loads a track named test with ten meshes and
        // must pass a checkpoint and reach the finish within the 35 s wait.
        string output = HostRun.Run(HostRun.NewDir(), "slide Throttle 1\nup Steering\nwait 35\nscreen\n", "RacingScene");
        Assert.Contains("Loading track test", output);
        Assert.Contains("Car at checkpoint", output);
        Assert.Contains("Car at finish line", output);
        string[] s = Screens(output);
        Assert.True(s.Length == 1, output);
        Assert.Contains("meshes 10 objects", s[0]);
        Assert.True(float.Parse(Regex.Match(s[0], @"text EndTime: Time : ([\d.]+)").Groups[1].Value) < 30, s[0]);
        Assert.True(CarAt(s[0], out _).y < -100, s[0]); // the race stays ended: off the track's end the car is not put back
    }

    [Fact]
    public void ControlsFollowTheSettingsAndTheInRaceMenuSwitchesCamerasAndCancels()
    {
        string[] s = Screens(HostRun.Run(HostRun.NewDir(), Track1 +
            "wait 4.1\nslide Throttle 1\nwait 2\nscreen\nup Steering\nwait 1\nscreen\n" +
            "slide Throttle -1\nwait 0.5\nscreen\ndown Steering\nslide Steering -1\nwait 0.3\nscreen\n" +
            "click Menu\nscreen\nclick NextCamera\nclick MenuRight\nscreen\nclick MenuLeft\nclick MenuRight\nclick CancelRace\nwait 0.1\n" +
            "click Settings\nclick ControlsCenter\nclick ThrottleButtons\nclick SteeringButtons\nclick Back\n" + Track1 +
            "wait 4.1\ndown Forward\nwait 2\nscreen\nup Forward\ndown Brake\ndown Right\nwait 0.5\nscreen\n" +
            "up Brake\nup Right\nclick Menu\nclick MenuRight\nclick CancelRace\nwait 0.1\n" +
            "click Settings\nclick SteeringRotate\nclick Back\n" + Track1 + "wait 0.1\nscreen\n"));
        // s[0] to s[3] use the default slider controls, s[4] and s[5] the in-race menu, s[6] and
        // s[7] the centred button controls picked in Settings, and s[8] the rotate steering.
        Assert.Equal(9, s.Length);
        CarAt(s[0], out float throttled);
        // Two seconds of full throttle after the green at about 4.1 s bring the car to 20 to 25.
        Assert.InRange(throttled, 20, 25);
        Assert.Contains("image SpeedLowSlider: ControlPanel\nslider Throttle: 1", s[0]);
        Assert.Contains("image SteerLowSlider: ControlPanel\nslider Steering: 0", s[0]);
        Assert.DoesNotContain("Center", s[0]);
        Assert.Contains("image AutoSteeringLed: LedGreen", s[0]);
        Assert.Contains("image AutoSteeringLed: LedRed", s[1]);
        Vector3 start = CarAt(s[1], out float speed);
        CarAt(s[2], out float braked);
        // Half a second at throttle -1 must cut the speed by more than 10, and 0.3 s of full left
        // steering must lower x by more than 3.
        Assert.True(braked < speed - 10, s[2]);
        Vector3 turned = CarAt(s[3], out _);
        Assert.True(turned.x < start.x - 3, s[3]);
        Assert.Contains("image AutoSteeringLed: LedGreen", s[3]);
        Assert.Contains("slider SteeringVisualizer: -1", s[3]);

        Assert.Contains("button Menu", s[0]);
        // The menu opens on the camera page with only a right arrow. NextCamera plus MenuRight
        // switch to the hood camera and to the race page, which has only a left arrow.
        Assert.Contains("button MenuRight\nbutton CloseMenu\ntext CameraMenuTopic: Camera\nbutton NextCamera", s[4]);
        Assert.DoesNotContain("MenuLeft", s[4]);
        Assert.Contains("camera HoodCamera", s[5]);
        Assert.Contains("button MenuLeft\nbutton CloseMenu\ntext RaceMenuTopic: Race\nbutton CancelRace", s[5]);
        Assert.DoesNotContain("NextCamera", s[5]);

        Vector3 ahead = CarAt(s[6], out float forward);
        Assert.InRange(forward, 20, 25);
        Assert.Contains("image SpeedCenterButtons: ControlPanel\nimage Forward: Forward\nimage Brake: Brake", s[6]);
        Assert.Contains("image SteerCenterButtons: ControlPanel\nimage Left: Left\nimage Right: Right", s[6]);
        Assert.DoesNotContain("Low", s[6]);
        Assert.DoesNotContain("slider Throttle", s[6]);
        Vector3 right = CarAt(s[7], out float slower);
        // With button controls, Forward alone reaches the same 20 to 25. Brake with Right must
        // raise x by more than 1 and lose more than 5 of speed.
        Assert.True(right.x > ahead.x + 1 && slower < forward - 5, s[7]);
        Assert.Contains("image AutoSteeringLed: LedGreen", s[7]);
        Assert.Contains("image RotateDevice: RotateDevice", s[8]);
        Assert.DoesNotContain("image Steer", s[8]);
    }

    [Fact]
    public void FallingOffPutsTheCarBackAtTheStartThenAtTheLastCheckpoint()
    {
        // s[0] comes one second into a full-right drive, and s[1] after five more seconds of
        // coasting, by which time the car is back at the start. s[2] follows a 15 s straight drive
        // and a second full-right run.
        string output = HostRun.Run(HostRun.NewDir(), Track1 +
            "wait 4.1\nslide Throttle 1\nslide Steering 1\nwait 1\nscreen\nslide Throttle 0\nwait 5\nscreen\n" +
            "slide Steering 0\nup Steering\nslide Throttle 1\nwait 15\ndown Steering\nslide Steering 1\nwait 1\nslide Throttle 0\nwait 6\nscreen\n");
        string[] s = Screens(output);
        Assert.True(CarAt(s[0], out _).z < 10, s[0]);
        Vector3 start = CarAt(s[1], out float still);
        Assert.True(start.x == 0 && start.z == 2 && still == 0, s[1]);
        Match checkpoint = Regex.Match(output, @"Car at checkpoint in coordinates : \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
        Vector3 back = CarAt(s[2], out still);
        Assert.True(checkpoint.Success && still == 0, output);
        // The car must stand still at the first logged checkpoint's x and z, and at most 1.5 below
        // its y.
        Assert.Equal(float.Parse(checkpoint.Groups[1].Value), back.x);
        Assert.Equal(float.Parse(checkpoint.Groups[3].Value), back.z);
        Assert.InRange(back.y, float.Parse(checkpoint.Groups[2].Value) - 1.5f, float.Parse(checkpoint.Groups[2].Value));
    }

    [Fact]
    public void ColourAndHardTrackBoughtWithGoldShowInTheRaceAndASlowFinishIsLastWithBoos()
    {
        string save = HostRun.NewDir();
        // 1500 gold is written before the host starts. Final gold of 200 after a 200 reward shows
        // that the colour and track 10 together spent all 1500.
        Application.persistentDataPath = save;
        var state = new GameState();
        state.LoadData();
        state.AddReward(1500);
        string output = HostRun.Run(save, "wait 0.1\nclick Configuration\nclick CarColor2\nclick Yes\nclick Back\n" +
            "click Race\nclick TrackButton 10\nclick Yes\nclick TrackButton 10\nslide Throttle 0.5\nup Steering\nwait 1\nscreen\n" +
            "wait 98\nscreen\nclick MainMenu\nwait 0.1\nscreen\n");
        string[] s = Screens(output);
        Assert.True(s.Length == 3, output);
        Assert.Contains("texture BlueCarTexture", s[0]);
        Assert.Contains("skybox SkyboxCoastal", s[0]);
        Assert.Contains("sound RaceEnded: Boos", s[1]);
        Assert.Contains("text Place: Last place :\ntext PlaceReward: -", s[1]);
        Assert.Contains("text FinishedReward: + 200 Gold", s[1]);
        Assert.Contains("text TotalReward: 200 Gold", s[1]);
        Assert.Contains("text Gold: Gold : 200", s[2]);
    }
}
