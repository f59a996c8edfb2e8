/*
 * Keeps a racing game player's saved progress: the selected and purchased level of each car
 * option, gold, a count of tracks since the last ad, and one record per track. Values are written
 * through ES2 under tags in a main save file, and the track list is written whole to a second
 * file. LoadData must run first: it builds both option dictionaries, reads gold and the ad
 * counter, loads the track list and unlocks track 1. Purchases go through RemoveGoldAmount, then
 * store and select the new level. Two unlock flags can override saved progress for options and
 * tracks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections.Generic;

/// <summary>
/// A concrete subclass of the generic UnityEvent, so Unity can serialize it and show it in the
/// Inspector; BoolEvent below does the same for bool.
/// </summary>
[Serializable]
public class FloatEvent : UnityEvent<float> { }

[Serializable]
public class BoolEvent : UnityEvent<bool> { }

/// <summary>
/// A plain class with no Unity lifecycle, so its owner must call LoadData before any other member,
/// or the dictionaries and track list are still null.
/// </summary>
public class GameState
{
    /// <summary>
    /// Selected level for each option, filled by LoadData; a missing tag loads as level 1.
    /// </summary>
    Dictionary<CONFIGURATIONOPTIONS, int> _activeOption;
    /// <summary>
    /// Highest purchased level for each option; it also starts at 1 for a fresh save.
    /// </summary>
    Dictionary<CONFIGURATIONOPTIONS, int> _unlockedOption;
    int _gold;

    bool _pro;

    bool _unlockTracks;
    bool _unlockCarUpgrades;

#pragma warning disable 414
    /// <summary>
    /// Tracks finished since the last ad; after LoadData it is at least 1, AdvertisementSkipped
    /// clamps it to 1 and AddReward raises it by one.
    /// </summary>
    int _tracksSinceLastAd;
#pragma warning restore 414

    /// <summary>
    /// One entry per track ID, found by linear search; GetTrackState returns the first match.
    /// </summary>
    public List<TrackState> TrackStatistics;

    private string _key = "YOUR_SAVE_PASSWORD";
    private string _mainSaveFile = "NaBMainStatus";
    private string _trackSaveFile = "NaBTrackStatus";

    #region Main configuration options methods

    /// <summary>
    /// Returns 1 when the option has no entry, the same default LoadData uses.
    /// </summary>
    public int GetActiveOptionValue(CONFIGURATIONOPTIONS configurationOption)
    {
        int retVal;

        if (_activeOption.TryGetValue(configurationOption, out retVal) == true)
        {
            return retVal;
        }

        return 1;
    }

    /// <summary>
    /// While the car upgrade override is on this returns int.MaxValue, so UnlockOption returns
    /// early and GetPriceForCarUnlockOption comes to 0 for every tier.
    /// </summary>
    public int GetOptionUnlockLevel(CONFIGURATIONOPTIONS configurationOption)
    {
        if(_unlockCarUpgrades == true)
        {
            return int.MaxValue;
        }

        int retVal;

        if (_unlockedOption.TryGetValue(configurationOption, out retVal) == true)
        {
            return retVal;
        }

        return 1;
    }

    /// <summary>
    /// True only when the selected level equals the given level; a missing option gives false.
    /// </summary>
    public bool OptionSelectionStatus(CONFIGURATIONOPTIONS configurationOption, int configurationLevel)
    {
        int retVal;

        if (_activeOption.TryGetValue(configurationOption, out retVal) == true)
        {
            if(retVal == configurationLevel)
            { 
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A level counts as unlocked if it is at or below the stored level: with 3 stored, level 2 is
    /// true and level 4 is false.
    /// </summary>
    public bool OptionUnlockStatus(CONFIGURATIONOPTIONS configurationOption, int configurationLevel)
    {
        if (_unlockCarUpgrades == true)
        {
            return true;
        }

        int retVal;

        if (_unlockedOption.TryGetValue(configurationOption, out retVal) == true)
        {
            if (retVal >= configurationLevel)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The value is set in memory before saving, so if SaveInt throws, the catch swallows it and
    /// the memory value stays changed though unsaved.
    /// </summary>
    public void SelectActiveOption(CONFIGURATIONOPTIONS configurationOption, int configurationLevel)
    {
        if(OptionUnlockStatus(configurationOption, configurationLevel) == true)
        {
            try
            {
                _activeOption[configurationOption] = configurationLevel;
                SaveInt("Active_" + configurationOption.ToString(), configurationLevel);
            }
            catch { }
        }
    }

    /// <summary>
    /// The requested level must exceed the current unlocked level: with 2 unlocked, asking for 2
    /// returns at once and charges nothing.
    /// </summary>
    public void UnlockOption(CONFIGURATIONOPTIONS configurationOption, int configurationLevel, int price)
    {
        if(configurationLevel <= GetOptionUnlockLevel(configurationOption))
        {
            return;
        }

        // The level is stored and selected only when the gold was taken.
        if(RemoveGoldAmount(price) == true)
        { 
            _unlockedOption[configurationOption] = configurationLevel;
            SaveInt("Unlocked_" + configurationOption.ToString(), configurationLevel);
            SelectActiveOption(configurationOption, configurationLevel);
        }
    }

    #endregion

    #region Game state methods (pro, ads, gold)

    public void LoadData()
    {
        _activeOption = new Dictionary<CONFIGURATIONOPTIONS, int>();
        _unlockedOption = new Dictionary<CONFIGURATIONOPTIONS, int>();

        // Each missing tag loads as 1 through the one-argument LoadInt. The dictionaries are
        // rebuilt first, so calling LoadData again does not make Add throw on duplicate keys.
        _activeOption.Add(CONFIGURATIONOPTIONS.MotorPower, LoadInt("Active_" + CONFIGURATIONOPTIONS.MotorPower.ToString()));
        _activeOption.Add(CONFIGURATIONOPTIONS.CarWeight, LoadInt("Active_" + CONFIGURATIONOPTIONS.CarWeight.ToString()));
        _activeOption.Add(CONFIGURATIONOPTIONS.DriverCorrectionAngle, LoadInt("Active_" + CONFIGURATIONOPTIONS.DriverCorrectionAngle.ToString()));
        _activeOption.Add(CONFIGURATIONOPTIONS.SuspensionStiffness, LoadInt("Active_" + CONFIGURATIONOPTIONS.SuspensionStiffness.ToString()));
        _activeOption.Add(CONFIGURATIONOPTIONS.SuspensionHeight, LoadInt("Active_" + CONFIGURATIONOPTIONS.SuspensionHeight.ToString()));
        _activeOption.Add(CONFIGURATIONOPTIONS.TireQuality, LoadInt("Active_" + CONFIGURATIONOPTIONS.TireQuality.ToString()));
        _activeOption.Add(CONFIGURATIONOPTIONS.CarColor, LoadInt("Active_" + CONFIGURATIONOPTIONS.CarColor.ToString()));

        _unlockedOption.Add(CONFIGURATIONOPTIONS.MotorPower, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.MotorPower.ToString()));
        _unlockedOption.Add(CONFIGURATIONOPTIONS.CarWeight, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.CarWeight.ToString()));
        _unlockedOption.Add(CONFIGURATIONOPTIONS.DriverCorrectionAngle, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.DriverCorrectionAngle.ToString()));
        _unlockedOption.Add(CONFIGURATIONOPTIONS.SuspensionStiffness, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.SuspensionStiffness.ToString()));
        _unlockedOption.Add(CONFIGURATIONOPTIONS.SuspensionHeight, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.SuspensionHeight.ToString()));
        _unlockedOption.Add(CONFIGURATIONOPTIONS.TireQuality, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.TireQuality.ToString()));
        _unlockedOption.Add(CONFIGURATIONOPTIONS.CarColor, LoadInt("Unlocked_" + CONFIGURATIONOPTIONS.CarColor.ToString()));

        // A missing tag loads as 0 and becomes 1 below; a negative value is reset to 10.
        _tracksSinceLastAd = LoadInt("TSLastAd", 0);

        if(_tracksSinceLastAd == 0)
        {
            _tracksSinceLastAd = 1;
        }
        else if(_tracksSinceLastAd < 0)
        {
            Debug.LogError("Tracks since last AD was big negative for some reason. WTF did player do?");
            _tracksSinceLastAd = 10;
        }

        // These three flags get fixed values on every load.
        _pro = true;
        _unlockCarUpgrades = false;
        _unlockTracks = false;

        // A negative saved gold amount is reset to 0.
        _gold = LoadInt("Gold", 0);

        if (_gold < 0)
        {
            Debug.LogError("Gold amount was negative for some reason. WTF did player do?");
            _gold = 0;
        }

        // LoadTrackStatus always returns a list, so after this line TrackStatistics is not null.
        TrackStatistics = LoadTrackStatus();

        // Must follow the track load, because UnlockTrack returns early while TrackStatistics is
        // null. It stamps track 1 with the current time on every load and saves the track file.
        DefaultTrackUnlocks();
    }

    public void SetPro(bool value)
    {
    }

    public void SetUnlockTracks(bool value)
    {
        _unlockTracks = value;
        SaveBool("UnlockTracks", _unlockTracks);
    }

    /// <summary>
    /// When the override turns off, any selected level above the purchased one is lowered: with 2
    /// purchased and 5 selected, the selection becomes 2. SelectActiveOption accepts this because a
    /// level always counts as unlocked against itself.
    /// </summary>
    public void SetUnlockCarUpgrades(bool value)
    {
        if(_unlockCarUpgrades == true && value == false)
        {
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.CarWeight);
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.DriverCorrectionAngle);
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.MotorPower);
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.SuspensionHeight);
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.SuspensionStiffness);
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.TireQuality);
            SetBackToUnlockedValue(CONFIGURATIONOPTIONS.CarColor);
        }

        _unlockCarUpgrades = value;
        SaveBool("UnlockCarUpgrades", _unlockCarUpgrades);
    }

    /// <summary>
    /// The catch covers a missing key or a null dictionary, leaving the option unchanged.
    /// </summary>
    void SetBackToUnlockedValue(CONFIGURATIONOPTIONS configurationOption)
    {
        try
        {
            if(_unlockedOption[configurationOption] < _activeOption[configurationOption])
            {
                SelectActiveOption(configurationOption, _unlockedOption[configurationOption]);
            }
        }
        catch { }
    }

    public void AdvertisementWatched()
    {
        _tracksSinceLastAd = 1;
        SaveInt("TSLastAd", _tracksSinceLastAd);
    }

    /// <summary>
    /// A skip takes 3 off the counter, with a floor of 1: 5 becomes 2, and 3 would become 0, so it
    /// is set to 1.
    /// </summary>
    public void AdvertisementSkipped()
    {
        _tracksSinceLastAd = _tracksSinceLastAd - 3;

        if(_tracksSinceLastAd < 1)
        {
            _tracksSinceLastAd = 1;
        }

        SaveInt("TSLastAd", _tracksSinceLastAd);
    }

    public int GetGoldAmount()
    {
        return _gold;
    }

    /// <summary>
    /// When _pro is false, a counter of 1 to 3 gives 100, 4 to 9 gives 100 minus ten times the
    /// counter (6 gives 40, 9 gives 10), and 10 or more gives 5.
    /// </summary>
    public int CountRewardPercentage()
    {
        if(_pro == true)
        {
            return 100;
        }

        if(_tracksSinceLastAd < 4)
        {
            return 100;
        }
        else if(_tracksSinceLastAd > 9)
        {
            return 5;
        }

        return 100 - (_tracksSinceLastAd*10);
    }

    /// <summary>
    /// Amounts below 0 or above 9999 change nothing. Zero is accepted and still raises the ad
    /// counter.
    /// </summary>
    public void AddReward(int amount)
    {
        if(amount < 0)
        {
            return;
        }

        if(amount > 9999)
        {
            Debug.LogError("Reward amount over 9999 gold. WTF did player do?");
            return;
        }

        _gold = _gold + amount;
        SaveInt("Gold", _gold);

        _tracksSinceLastAd++;

        SaveInt("TSLastAd", _tracksSinceLastAd);
    }

    /// <summary>
    /// Zero or negative amounts return true without charging anything. An amount above the balance
    /// returns false and leaves gold unchanged.
    /// </summary>
    public bool RemoveGoldAmount(int amount)
    {
        if(amount == 0)
        {
            return true;
        }

        if (amount < 0)
        {
            return true;
        }

        if(amount > _gold)
        {
            return false;
        }

        _gold = _gold - amount;
        SaveInt("Gold", _gold);

        return true;
    }

    public bool HasWatchedAds()
    {
        return false;
    }

    public bool IsPro()
    {
        return _pro;
    }

    public bool IsUnlockTracks()
    {
        return _unlockTracks;
    }

    public bool IsUnlockCarUpgrades()
    {
        return _unlockCarUpgrades;
    }

    /// <summary>
    /// Adds the cost of each tier above the current unlocked level, up to the requested tier. With
    /// 2 unlocked, tier 4 costs 600 + 1200 = 1800. A tier at or below the current level costs 0.
    /// </summary>
    public int GetPriceForCarUnlockOption(CONFIGURATIONOPTIONS configurationOption, int tier)
    {
        int price = 0;

        int currentOptionUnlockLevel = GetOptionUnlockLevel(configurationOption);

        if(tier >= 2 && currentOptionUnlockLevel < 2)
        {
            price += 300;
        }

        if (tier >= 3 && currentOptionUnlockLevel < 3)
        {
            price += 600;
        }

        if (tier >= 4 && currentOptionUnlockLevel < 4)
        {
            price += 1200;
        }

        if (tier >= 5 && currentOptionUnlockLevel < 5)
        {
            price += 2400;
        }

        return price;
    }

    /// <summary>
    /// A fixed price for each ID from 1 to 12; any other ID costs 2400.
    /// </summary>
    public int GetPriceTrackUnlockOption(int trackID)
    {
        switch(trackID)
        {
            case 1: return 0;
            case 2: return 300;
            case 3: return 600;
            case 4: return 1200;
            case 5: return 1200;
            case 6: return 300;
            case 7: return 300;
            case 8: return 1200;
            case 9: return 1200;
            case 10: return 600;
            case 11: return 600;
            case 12: return 600;

            default: return 2400;
        }
    }

    #endregion

    #region Track Stat methods

    /// <summary>
    /// Under the track override, a missing entry is created and saved so later lookups find it.
    /// Otherwise a track is unlocked only when its entry has a non-empty UnlockedDateTime.
    /// </summary>
    public bool IsTrackUnlocked(int trackID)
    {
        TrackState trackStat = GetTrackState(trackID);

        if (this._unlockTracks == true)
        {
            if (trackStat == null)
            {
                CreateTrackState(trackID);
            }

            return true;
        }

        if (trackStat == null)
        {
            return false;
        }

        if (string.IsNullOrEmpty(trackStat.UnlockedDateTime))
        {
            return false;
        }

        return true;
    }

    public TrackState GetTrackState(int trackID)
    {
        if (TrackStatistics == null)
        {
            return null;
        }

        foreach (TrackState td in TrackStatistics)
        {
            if (td.TrackID == trackID)
            {
                return td;
            }
        }

        return null;
    }

    /// <summary>
    /// A new entry starts with FastestLap at float.MaxValue, so the first finished time is a
    /// record. Both branches raise the finish counter and rewrite the whole track list.
    /// </summary>
    public bool IsThisNewTrackRecord(int trackID, float time)
    {
        if (TrackStatistics == null)
        {            
            return false;
        }

        TrackState trackStat = GetTrackState(trackID);

        if (trackStat == null)
        {
            trackStat = CreateTrackState(trackID);
        }

        if (time < trackStat.FastestLap)
        {
            // The stamp uses the current culture's short date and time formats for local time.
            string currentTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();

            trackStat.FastestLapDateTime = currentTime;
            trackStat.FastestLap = time;
            trackStat.TrackFinishedCounter++;

            SaveTrackStatus();

            return true;
        }
        else
        {
            trackStat.TrackFinishedCounter++;

            SaveTrackStatus();

            return false;
        }
    }

    /// <summary>
    /// Creates the entry when it is missing, then takes the price, stamps the unlock time and saves
    /// the list.
    /// </summary>
    public void UnlockTrack(int trackID, int price)
    {
        if (TrackStatistics == null)
        {
            return;
        }

        TrackState track = GetTrackState(trackID);

        if (track == null)
        {
            track = CreateTrackState(trackID);
        }

        RemoveGoldAmount(price);

        string currentTime = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();

        track.UnlockedDateTime = currentTime;
        SaveTrackStatus();
    }

    #endregion

    #region ES2 helper methods

    /// <summary>
    /// The entry is added and saved at once, so the track file holds it before any unlock or
    /// finish. The empty unlock stamp keeps it locked.
    /// </summary>
    TrackState CreateTrackState(int trackID)
    {
        TrackState ts = new TrackState();

        ts.TrackID = trackID;
        ts.UnlockedDateTime = string.Empty;
        ts.FastestLapDateTime = string.Empty;
        ts.FastestLap = float.MaxValue;
        ts.TrackFinishedCounter = 0;

        TrackStatistics.Add(ts);
        SaveTrackStatus();

        return ts;
    }

    int LoadInt(string tag)
    {
        return LoadInt(tag, 1);
    }

    /// <summary>
    /// The exists check uses the bare tag path, while the load adds the encryption settings. Any
    /// exception is logged and the fallback value is returned.
    /// </summary>
    int LoadInt(string tag, int notFoundValue)
    {
        try
        {
            if (ES2.Exists(_mainSaveFile + "?tag=" + tag))
            {
                return ES2.Load<int>(_mainSaveFile + "?tag=" + tag + "&encrypt=true&encryptiontype=obfuscate&password=" + _key);
            }
        }
        catch(Exception ex)
        {
            Debug.LogError("Exception in LoadInt() " + ex);
        }

        return notFoundValue;
    }

    /// <summary>
    /// Has no try block, so exceptions reach the caller; only SelectActiveOption catches them.
    /// </summary>
    void SaveInt(string tag, int value)
    {
        ES2.Save(value, _mainSaveFile + "?tag=" + tag + "&encrypt=true&encryptiontype=obfuscate&password=" + _key);
    }

    bool LoadBool(string tag, bool notFoundValue)
    {
        try
        {
            if (ES2.Exists(_mainSaveFile + "?tag=" + tag))
            {
                return ES2.Load<bool>(_mainSaveFile + "?tag=" + tag + "&encrypt=true&encryptiontype=obfuscate&password=" + _key);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in LoadBool() " + ex);
        }

        return notFoundValue;
    }

    void SaveBool(string tag, bool value)
    {
        ES2.Save(value, _mainSaveFile + "?tag=" + tag + "&encrypt=true&encryptiontype=obfuscate&password=" + _key);
    }

    /// <summary>
    /// Returns an empty list when the file is missing, fails to load or loads as null.
    /// </summary>
    List<TrackState> LoadTrackStatus()
    {
        List<TrackState> retVal = null;

        try
        {
            if (ES2.Exists(_trackSaveFile))
            {
                retVal = ES2.LoadList<TrackState>(_trackSaveFile + "?encrypt=true&encryptiontype=obfuscate&password=" + _key);                
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Exception in LoadTrackStatus() " + ex);
        }

        if (retVal == null)
        {
            retVal = new List<TrackState>();
        }

        return retVal;
    }

    /// <summary>
    /// Rewrites the whole track list on every call.
    /// </summary>
    void SaveTrackStatus()
    {
        ES2.Save(TrackStatistics, _trackSaveFile + "?encrypt=true&encryptiontype=obfuscate&password=" + _key);
    }

    void DefaultTrackUnlocks()
    {
        UnlockTrack(1, 0);
    }

    #endregion

    #region Gui

    /// <summary>
    /// CarColor has no case here and falls through to "Unknown".
    /// </summary>
    public string GetNameForConfigurationOption(CONFIGURATIONOPTIONS configurationOption)
    {
        switch(configurationOption)
        {
            case CONFIGURATIONOPTIONS.CarWeight: return "Car weight reduction";
            case CONFIGURATIONOPTIONS.DriverCorrectionAngle: return "Automatic steering correction angle";
            case CONFIGURATIONOPTIONS.MotorPower: return "Motor power upgrade";
            case CONFIGURATIONOPTIONS.SuspensionHeight: return "Lower suspension height";
            case CONFIGURATIONOPTIONS.SuspensionStiffness: return "Suspension stiffness";
            case CONFIGURATIONOPTIONS.TireQuality: return "Tire quality upgrade";
        }

        return "Unknown";
    }

    #endregion

}
