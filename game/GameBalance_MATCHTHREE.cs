/*
 * Holds per-level tuning set in the inspector and exposes it through the static GBM3, which Awake
 * assigns. Most arrays are indexed by level. The endless-mode fields add cloud-level move
 * thresholds, and ICurrentCloudLevel maps the moves left in RULES_MATCHTHREE to a cloud level from
 * 1 to 5.
 */
using UnityEngine;

public class GameBalance_MATCHTHREE : MonoBehaviour
{
    public static GameBalance_MATCHTHREE GBM3;
    public int[] iMainItemGatherAmount;
    public GatherType[] GatherThis_0;
    public GatherType[] GatherThis_1;
    public GatherType[] GatherThis_2;
    public int[] iGatherThisAmount_0;
    public int[] iGatherThisAmount_1;
    public int[] iGatherThisAmount_2;
    public int[] iMoves;
    public bool[] bMiniFlood;
    public float[] fMiniFloodInterval;
    public int[] iMainItemPercentage;
    public int[] iSecondaryItemPercentage_0;
    public int[] iSecondaryItemPercentage_1;
    public int[] iSecondaryItemPercentage_2;
    public int[] iCloudPercentage;
    public int iPoweredUpBonus;
    public int[] iScoreReward;
    public int iHintTime;
    public int[] iRows;
    public int[] iColumns;
    public float fDist;
    public float fTime;
    public AnimationCurve acCurve;

    public bool bENDLESS;
    public int iCloudLevelMax;
    public int[] iCloudLevelMoves;
    /// <summary>
    /// Sums every entry; an empty array gives 0.
    /// </summary>
    public int ITotalEndlessMoves
    {
        get
        {
            int amount = 0;

            for (int i = 0; i < iCloudLevelMoves.Length; i++)
            {
                amount += iCloudLevelMoves[i];
            }
            return amount;
        }
    }
    /// <summary>
    /// Builds cumulative thresholds from entries 1 through 5; entry 0 is not read, and at least six
    /// entries are required. Ranges are tested from the lowest level up, so a value that fits two
    /// ranges takes the lower level. Example: entries 1 to 5 all 10 give thresholds 10, 20, 30, 40
    /// and 50; with 15 moves left, the first range fails and the second matches, giving level 2.
    /// </summary>
    public int ICurrentCloudLevel
    {
        get
        {
            int currentMoves = RULES_MATCHTHREE.RM3.iMovesLeft;

            int level2Moves = iCloudLevelMoves[1];
            int level3Moves = iCloudLevelMoves[2] + iCloudLevelMoves[1];
            int level4Moves = iCloudLevelMoves[3] + iCloudLevelMoves[2] + iCloudLevelMoves[1];
            int level5Moves = iCloudLevelMoves[4] + iCloudLevelMoves[3] + iCloudLevelMoves[2] + iCloudLevelMoves[1];
            int level6Moves = iCloudLevelMoves[5] + iCloudLevelMoves[4] + iCloudLevelMoves[3] + iCloudLevelMoves[2] + iCloudLevelMoves[1];

            if (currentMoves.Between(0, level2Moves + 1))
            {
                return 1;
            }
            else if (currentMoves.Between(level2Moves, level3Moves + 1))
            {
                return 2;
            }
            else if (currentMoves.Between(level3Moves, level4Moves + 1))
            {
                return 3;
            }
            else if (currentMoves.Between(level4Moves, level5Moves + 1))
            {
                return 4;
            }
            else if (currentMoves.Between(level5Moves, level6Moves + 1))
            {
                return 5;
            }
            // Reached only when the moves left fall outside every range.
            return 0;
        }
    }
    public int[] iCloudPercentageEndless;
    public int[] iChangeToCloudPercent;
    public int[] iGatherAmount;
    public int[] iEndlessMiniFloodTime;

    public Color[] cPhaseColors;
    public Color[] cIcons;
    public Texture[] txPhaseIcons;
    public Texture[] txIcons;
    public Texture[] txPhaseIcons_Cutout;
    public Texture[] txIcons_Cutout;
    public Texture txCrackedStone;

    void Awake()
    {
        // When several instances exist, the last one to wake is the one GBM3 holds.
        GBM3 = this;
    }
}
