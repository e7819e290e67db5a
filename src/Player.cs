/*
 * Holds the player's coins, experience, level, spinner levels, bought backgrounds and settings;
 * Init loads it into Player.main and SaveData writes it back. Setters the UI watches fire
 * UserDelegates, which are made in the constructor and again by the OnDeserialized hook because
 * they are NonSerialized. Spinner stats and prices come from the SpinnerPropertyData table, read
 * from the level row of the equipped or named spinner. Raising Exp can raise Level and unlock
 * spinners, opening an UnLockNewSpinnerPanel for each, so the template table must be loaded before
 * Exp or any stat call is used.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// The player's data, kept between runs in "Player.sav". The change delegates are not saved and
/// are made again after loading.
/// </summary>
[Serializable]
public class Player
{
    public const string SaveFileName = "Player.sav";
    /// <summary>
    /// maxExp is Level * ExpPerLevel: 5000 for level 1, 10000 for level 2.
    /// </summary>
    public const long ExpPerLevel = 5000;
    public const int ADCoin = 100;
    public const int BGPrice = 500;

    /// <summary>
    /// Null until Init runs.
    /// </summary>
    public static Player main;

    [NonSerialized] public UserDelegate onCoinChange;
    [NonSerialized] public UserDelegate onSpinSpriteChange;
    [NonSerialized] public UserDelegate bgChandeDelegate;
    [NonSerialized] public UserDelegate soundChandeDelegate;
    [NonSerialized] public UserDelegate musicChandeDelegate;
    [NonSerialized] public UserDelegate notificationChandeDelegate;

    private int coin;
    private long exp;
    private int level = 1;
    private string spinSprite = "spinner01";
    private string bg = "BG0";
    private int soundOpen;
    private int musicOpen;
    private int notificationOpen;
    private int equipedIndex = 1;

    /// <summary>
    /// Set to 1 when a coin pack is paid for.
    /// </summary>
    public int CancelAd;
    public long mainHighScore;
    public long timeHighScore;
    public long tossHighScore;
    /// <summary>
    /// Spinner index to level; absent or 0 means locked.
    /// </summary>
    public Dictionary<int, int> spinnerLevels = new Dictionary<int, int> { { 1, 1 } };
    /// <summary>
    /// Background indices owned; 0 is owned from the start and UnLockBG adds others.
    /// </summary>
    public List<int> unLockBGs = new List<int> { 0 };

    public Player()
    {
        CreateDelegates();
    }

    [OnDeserialized]
    private void OnDeserialized(StreamingContext context)
    {
        CreateDelegates();
    }

    private void CreateDelegates()
    {
        onCoinChange = new UserDelegate();
        onSpinSpriteChange = new UserDelegate();
        bgChandeDelegate = new UserDelegate();
        soundChandeDelegate = new UserDelegate();
        musicChandeDelegate = new UserDelegate();
        notificationChandeDelegate = new UserDelegate();
    }

    public static void Init()
    {
        // A missing or unreadable save, or one that is not a Player, gives a fresh player: level
        // 1, no coins, spinner 1 at level 1, background 0.
        main = SaveLoad.ReadSaveFile(SaveFileName, typeof(Player)) as Player;
        if (main == null)
        {
            main = new Player();
        }
    }

    public void SaveData()
    {
        SaveLoad.WriteSaveFile(SaveFileName, this, typeof(Player));
    }

    public int Coin
    {
        get { return coin; }
        set
        {
            // Setting the same total fires nothing; any change sends the new total to
            // onCoinChange.
            if (coin == value)
                return;
            coin = value;
            onCoinChange.ExecuteCalls(coin);
        }
    }

    /// <summary>
    /// Reaching maxExp raises Level and carries the rest over, as many times as it fills.
    /// </summary>
    public long Exp
    {
        get { return exp; }
        set
        {
            exp = value;
            // From level 1 with 0 exp, setting 16000: 16000 - 5000 leaves 11000 at level 2, 11000
            // - 10000 leaves 1000 at level 3, and 1000 is below 15000, so it stops there.
            while (exp >= maxExp)
            {
                exp -= maxExp;
                level++;
                UnLockByLevel();
            }
        }
    }

    public int Level
    {
        get { return level; }
    }

    public long maxExp
    {
        get { return level * ExpPerLevel; }
    }

    /// <summary>
    /// Naming an unlocked spinner also equips it, so its stats follow its look.
    /// </summary>
    public string SpinSprite
    {
        get { return spinSprite; }
        set
        {
            spinSprite = value;
            // "spinner07" leaves "07" for UtilTools.IntParse; the look changes and is announced
            // even for a locked spinner, but only an unlocked one is equipped.
            int index = UtilTools.IntParse(value.Replace("spinner", string.Empty));
            if (GetSpinnerLevel(index) > 0)
                equipedIndex = index;
            onSpinSpriteChange.ExecuteCalls(value);
        }
    }

    public string BG
    {
        get { return bg; }
        set
        {
            bg = value;
            bgChandeDelegate.ExecuteCalls(value);
        }
    }

    public int SoundOpen
    {
        get { return soundOpen; }
        set
        {
            soundOpen = value;
            soundChandeDelegate.ExecuteCalls(value);
        }
    }

    public int MusicOpen
    {
        get { return musicOpen; }
        set
        {
            musicOpen = value;
            musicChandeDelegate.ExecuteCalls(value);
        }
    }

    public int NotificationOpen
    {
        get { return notificationOpen; }
        set
        {
            notificationOpen = value;
            notificationChandeDelegate.ExecuteCalls(value);
        }
    }

    public int GetADCoin()
    {
        return ADCoin;
    }

    /// <summary>
    /// Degrees a frame: table speed 200..600 gives 20..60.
    /// </summary>
    public float GetSpeed()
    {
        return GetLevelRow(equipedIndex, GetSpinnerLevel(equipedIndex)).speed / 10f;
    }

    /// <summary>
    /// Decay a frame: table resistance 100 gives 0.05; a higher value decays slower.
    /// </summary>
    public float GetResistance()
    {
        // Resistance 100 gives 0.05 and 200 gives 0.025.
        return 5f / GetLevelRow(equipedIndex, GetSpinnerLevel(equipedIndex)).resistance;
    }

    public float GetCoinRate()
    {
        return GetLevelRow(equipedIndex, GetSpinnerLevel(equipedIndex)).coinRate;
    }

    /// <summary>
    /// The price of going from level to level + 1.
    /// </summary>
    public int GetSpinnerCost(int index, int level)
    {
        return GetLevelRow(index, level).cost;
    }

    public void SpinnerLevelUp(int index, Action cb)
    {
        int level = GetSpinnerLevel(index);
        SpinnerProperty sp = GetSpinner(index);
        // A locked spinner, or one already at its last row, stays as it is and cb is not called.
        if (level == 0 || level >= sp.Levels.Count)
            return;
        // The cost of the current level's row: at level 2 it pays Levels[1].cost and reaches 3,
        // the same price GetSpinnerCost(index, 2) shows.
        int cost = sp.Levels[level - 1].cost;
        if (Coin < cost)
            return;
        // The coin change is announced before the new level is stored and before cb runs.
        Coin -= cost;
        spinnerLevels[index] = level + 1;
        cb();
    }

    public void UnLockByCoin(int index, Action cb)
    {
        SpinnerProperty sp = GetSpinner(index);
        if (GetSpinnerLevel(index) > 0 || Coin < sp.UnLockCoin)
            return;
        Coin -= sp.UnLockCoin;
        spinnerLevels[index] = 1;
        cb();
    }

    public void EquipSpinner(int index, Action cb)
    {
        if (GetSpinnerLevel(index) == 0)
            return;
        equipedIndex = index;
        // The index is written with two digits, so 3 becomes "spinner03".
        SpinSprite = "spinner" + index.ToString("00");
        cb();
    }

    public bool CheckIsEquiped(int index)
    {
        return equipedIndex == index;
    }

    public bool UnLockBG(int index)
    {
        // Each background costs 500 once; owned or unaffordable gives false with no change.
        if (unLockBGs.Contains(index) || Coin < BGPrice)
            return false;
        Coin -= BGPrice;
        unLockBGs.Add(index);
        return true;
    }

    private int GetSpinnerLevel(int index)
    {
        int level;
        // An absent index leaves level at 0, which means locked.
        spinnerLevels.TryGetValue(index, out level);
        return level;
    }

    private SpinnerProperty GetSpinner(int index)
    {
        return TemplateManager.GetTemplateData<SpinnerPropertyData>().GetTemplate(index);
    }

    /// <summary>
    /// A locked spinner (level 0) reads its first level.
    /// </summary>
    private Levels GetLevelRow(int index, int level)
    {
        List<Levels> levels = GetSpinner(index).Levels;
        // Level 0 reads row 0, and a level past the table reads its last row: level 5 with 3 rows
        // reads row 2.
        return levels[Math.Min(Math.Max(level, 1), levels.Count) - 1];
    }

    /// <summary>
    /// A locked spinner whose UnlockLevel the new level has reached unlocks and is announced.
    /// </summary>
    private void UnLockByLevel()
    {
        foreach (SpinnerProperty sp in TemplateManager.GetTemplateData<SpinnerPropertyData>().GetAll())
        {
            // An UnlockLevel of 0 never unlocks by level; one level-up can unlock several spinners
            // and open a panel for each.
            if (sp.UnlockLevel != 0 && sp.UnlockLevel <= level && GetSpinnerLevel(sp.Index) == 0)
            {
                spinnerLevels[sp.Index] = 1;
                UIManager.CreatePanel<UnLockNewSpinnerPanel>(true, sp.Index);
            }
        }
    }
}
