/*
 * A fixed table of score milestones, each held as a static read-only instance that pairs a display
 * label with the score needed to reach it. Thresholds climb in steps that widen as they go: 25k
 * apart up to 100k, then 50k, then 100k, then 250k, and 10M apart in the millions. The extra
 * GameSmasher entry sits far above Level32's 100M. Properties have private setters, so each entry
 * stays unchanged once the class has been initialised.
 */
using UnityEngine;

public class AchievementData
{
    /// <summary>
    /// Each label is written by hand and is not derived from the number. For example, "Level 18:
    /// 1.25M" only matches 1250000 because both were typed to agree, so changing a threshold means
    /// editing its label as well.
    /// </summary>
    static public readonly AchievementData Level1 = new AchievementData("Level 1: 25k", 25000);
    static public readonly AchievementData Level2 = new AchievementData("Level 2: 50k", 50000);
    static public readonly AchievementData Level3 = new AchievementData("Level 3: 75k", 75000);
    static public readonly AchievementData Level4 = new AchievementData("Level 4: 100k", 100000);
    static public readonly AchievementData Level5 = new AchievementData("Level 5: 150k", 150000);
    static public readonly AchievementData Level6 = new AchievementData("Level 6: 200k", 200000);
    static public readonly AchievementData Level7 = new AchievementData("Level 7: 250k", 250000);
    static public readonly AchievementData Level8 = new AchievementData("Level 8: 300k", 300000);
    static public readonly AchievementData Level9 = new AchievementData("Level 9: 350k", 350000);
    static public readonly AchievementData Level10 = new AchievementData("Level 10: 400k", 400000);
    static public readonly AchievementData Level11 = new AchievementData("Level 11: 450k", 450000);
    static public readonly AchievementData Level12 = new AchievementData("Level 12: 500k", 500000);
    static public readonly AchievementData Level13 = new AchievementData("Level 13: 600k", 600000);
    static public readonly AchievementData Level14 = new AchievementData("Level 14: 700k", 700000);
    static public readonly AchievementData Level15 = new AchievementData("Level 15: 800k", 800000);
    static public readonly AchievementData Level16 = new AchievementData("Level 16: 900k", 900000);
    static public readonly AchievementData Level17 = new AchievementData("Level 17: 1M", 1000000);
    static public readonly AchievementData Level18 = new AchievementData("Level 18: 1.25M", 1250000);
    static public readonly AchievementData Level19 = new AchievementData("Level 19: 1.5M", 1500000);
    static public readonly AchievementData Level20 = new AchievementData("Level 20: 1.75M", 1750000);
    static public readonly AchievementData Level21 = new AchievementData("Level 21: 2M", 2000000);
    static public readonly AchievementData Level22 = new AchievementData("Level 22: 5M", 5000000);
    static public readonly AchievementData Level23 = new AchievementData("Level 23: 10M", 10000000);
    static public readonly AchievementData Level24 = new AchievementData("Level 24: 20M", 20000000);
    static public readonly AchievementData Level25 = new AchievementData("Level 25: 30M", 30000000);
    static public readonly AchievementData Level26 = new AchievementData("Level 26: 40M", 40000000);
    static public readonly AchievementData Level27 = new AchievementData("Level 27: 50M", 50000000);
    static public readonly AchievementData Level28 = new AchievementData("Level 28: 60M", 60000000);
    static public readonly AchievementData Level29 = new AchievementData("Level 29: 70M", 70000000);
    static public readonly AchievementData Level30 = new AchievementData("Level 30: 80M", 80000000);
    static public readonly AchievementData Level31 = new AchievementData("Level 31: 90M", 90000000);
    static public readonly AchievementData Level32 = new AchievementData("Level 32: 100M", 100000000);

    /// <summary>
    /// 2147483647 is int.MaxValue, the largest 32-bit signed integer. It is stored in the long
    /// scoreRequired like every other entry.
    /// </summary>
    static public readonly AchievementData GameSmasher = new AchievementData("GameSmasher", 2147483647);

    /// <summary>
    /// Both properties can be written only by the constructor, which keeps the shared static
    /// instances read-only for callers.
    /// </summary>
    public string name { get; private set; }
    public long scoreRequired { get; private set; }

    public AchievementData(string _name, long _scoreRequired)
    {
        name = _name;
        scoreRequired = _scoreRequired;
    }
}
