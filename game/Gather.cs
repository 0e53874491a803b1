/*
 * Tracks the items a level asks the player to collect and drives their on-screen counters.
 * GatherItem holds one goal's type, remaining amount and UI pieces. On each RULES_MATCHTHREE level
 * start, Reset clears progress and rebuilds the goals, from GameBalance tables in normal mode or
 * from a fixed slot layout in endless mode. Collected counts goals down. A completed set awards
 * points and queues extra moves, which AddMove pays out one per InvokeRepeating tick. In normal
 * mode, reaching the total ends the level as a win.
 */
using UnityEngine;

[System.Serializable]
public class GatherItem
{
    public GatherType GT;
    public int iAmount;
    public TextMesh tmAmount;
    public TextMesh tmAmount_Shadow;
    public Transform trPosition;
    public Animation animUI;
    /// <summary>
    /// Marks goals that are shown and counted in the current level.
    /// </summary>
    public bool bNeededThisRound;
    /// <summary>
    /// Set in normal mode once the amount reaches zero; this stops further pickup sounds and
    /// animations for that goal.
    /// </summary>
    public bool bDone;
}

public class Gather : MonoBehaviour
{
    public static Gather G;
    public RULES_MATCHTHREE RM3;
    public GameBalance_MATCHTHREE GB;
    public GatherItem[] GatherItems;
    public GatherItem CloudItem;

    public int iMoves;
    public int iTotalAmountToGather;
    public int iCollected;
    public int iArkProgress;
    public TextMesh tmArkProgress;
    public GameObject goDoneGathering;

    public GameObject goScorePopUp;
    public Transform trScoreSpawnPos;

    public int iBerriesGathered;
    public int iTarGathered;
    public int iRopeGathered;
    public int iStoneGathered;

    /// <summary>
    /// Accumulates across completed sets until AddMove drains it to zero.
    /// </summary>
    int iMovesToAdd;
    public bool bAddingMoves;

    int iMovesToRemove;
    public bool bRemovingMoves;

    // Use this for initialization
    void Awake()
    {
        G = this;
    }

    void Start()
    {
        // Reset reads both of these, so a level start must not reach Reset before Start has run.
        RM3 = RULES_MATCHTHREE.RM3;
        GB = GameBalance_MATCHTHREE.GBM3;
    }

    void OnEnable()
    {
        // Goals are rebuilt at every level start; removed before it is added, so enabling again
        // leaves one handler, and OnDestroy takes it off.
        RULES_MATCHTHREE.dOnLevelStart -= Reset;
        RULES_MATCHTHREE.dOnLevelStart += Reset;
    }

    void OnDestroy()
    {
        RULES_MATCHTHREE.dOnLevelStart -= Reset;
    }

    /// <summary>
    /// Reads level and phase from RM3 rather than from the argument. Progress and goal flags are
    /// cleared before either builder runs, so goals from the previous level never carry over.
    /// </summary>
    public void Reset(int iLevel)
    {
        iCollected = 0;
        iTotalAmountToGather = 0;

        for (int i = 0; i < GatherItems.Length; i++)
        {
            GatherItems[i].bNeededThisRound = false;
            GatherItems[i].bDone = false;
        }

        if (!RM3.bEndlessMode)
        {
            SetGatherIcons();
        }
        else if (RM3.bEndlessMode)
        {
            SetGatherIconsEndless();
        }
    }

    void SetGatherIcons()
    {
        // Phases 1 to 5 set the main goal in slots 0 to 4 to the level's main amount.
        switch (RM3.iPhase)
        {
            case 1:
                GatherItems[0].iAmount = GB.iMainItemGatherAmount[RM3.iLevel];
                break;
            case 2:
                GatherItems[1].iAmount = GB.iMainItemGatherAmount[RM3.iLevel];
                break;
            case 3:
                GatherItems[2].iAmount = GB.iMainItemGatherAmount[RM3.iLevel];
                break;
            case 4:
                GatherItems[3].iAmount = GB.iMainItemGatherAmount[RM3.iLevel];
                break;
            case 5:
                GatherItems[4].iAmount = GB.iMainItemGatherAmount[RM3.iLevel];
                break;
        }

        // Requires iPhase between 1 and the item count, otherwise this index is out of range.
        GatherItems[RM3.iPhase - 1].bNeededThisRound = true;

        // Extra goals are matched by type. If one shares a type with the main goal or with another
        // entry, the later assignment replaces the amount rather than adding to it.
        for (int i = 0; i < GatherItems.Length; i++)
        {
            if (GatherItems[i].GT == GB.GatherThis_0[RM3.iLevel])
            {
                GatherItems[i].bNeededThisRound = true;
                GatherItems[i].iAmount = GB.iGatherThisAmount_0[RM3.iLevel];
            }

            if (GatherItems[i].GT == GB.GatherThis_1[RM3.iLevel])
            {
                GatherItems[i].bNeededThisRound = true;
                GatherItems[i].iAmount = GB.iGatherThisAmount_1[RM3.iLevel];
            }

            if (GatherItems[i].GT == GB.GatherThis_2[RM3.iLevel])
            {
                GatherItems[i].bNeededThisRound = true;
                GatherItems[i].iAmount = GB.iGatherThisAmount_2[RM3.iLevel];
            }
        }

        // Only needed goals are shown and added into iTotalAmountToGather, which the win check
        // compares against; all other slots are hidden.
        for (int i = 0; i < GatherItems.Length; i++)
        {
            if (GatherItems[i].bNeededThisRound)
            {
                GatherItems[i].trPosition.parent.gameObject.SetActive(true);

                GatherItems[i].tmAmount.text = "" + GatherItems[i].iAmount;

                GatherItems[i].tmAmount_Shadow.text = "" + GatherItems[i].iAmount;
                GatherItems[i].tmAmount.transform.parent.gameObject.SetActive(true);

                GatherItems[i].trPosition.parent.renderer.material.color = Color.white;

                iTotalAmountToGather += GatherItems[i].iAmount;
            }
            else
            {
                GatherItems[i].trPosition.parent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Endless mode always uses slot 0 plus slots 5 to 7, each with the amount iGatherAmount holds
    /// for that slot index. GatherItems and iGatherAmount therefore need at least eight entries.
    /// The per-kind set counters restart here.
    /// </summary>
    void SetGatherIconsEndless()
    {
        iBerriesGathered = 0;
        iTarGathered = 0;
        iRopeGathered = 0;
        iStoneGathered = 0;

        GatherItems[0].trPosition.parent.gameObject.SetActive(true);
        GatherItems[0].iAmount = GB.iGatherAmount[0];
        GatherItems[0].tmAmount.text = "" + GatherItems[0].iAmount;
        GatherItems[0].tmAmount_Shadow.text = "" + GatherItems[0].iAmount;
        GatherItems[0].bNeededThisRound = true;
        //Secondary gather items
        for (int i = 5; i < 8; i++)
        {
            GatherItems[i].trPosition.parent.gameObject.SetActive(true);
            GatherItems[i].iAmount = GB.iGatherAmount[i];
            GatherItems[i].tmAmount.text = "" + GatherItems[i].iAmount;
            GatherItems[i].tmAmount_Shadow.text = "" + GatherItems[i].iAmount;
            GatherItems[i].bNeededThisRound = true;
        }

        // Every counter's parent is switched on first, then the whole slot is hidden if it is not
        // needed.
        for (int i = 0; i < GatherItems.Length; i++)
        {
            GatherItems[i].tmAmount.transform.parent.gameObject.SetActive(true);
            GatherItems[i].tmAmount_Shadow.transform.parent.gameObject.SetActive(true);

            GatherItems[i].trPosition.parent.renderer.material.color = Color.white;

            if (!GatherItems[i].bNeededThisRound)
            {
                GatherItems[i].trPosition.parent.gameObject.SetActive(false);
            }
        }
    }

    public void Collected(int iType, int iAmount)
    {
        // Sound and UI animation play only for goals still open in this level.
        if (GatherItems[iType].bNeededThisRound && !GatherItems[iType].bDone)
        {
            CollectedSound();
            GatherItems[iType].animUI.Play();
        }

        if (!RM3.bEndlessMode)
        {
            // Normal mode credits iCollected only up to the remaining amount. Example: with 3 left
            // and 5 collected, iCollected rises by 3, the amount drops to -2 and is clamped to 0,
            // and the goal completes.
            if (GatherItems[iType].bNeededThisRound && GatherItems[iType].iAmount > 0)
            {
                if (GatherItems[iType].iAmount < iAmount)
                {
                    iCollected += GatherItems[iType].iAmount;
                }
                else
                {
                    iCollected += iAmount;
                }

                GatherItems[iType].iAmount -= iAmount;

                if (GatherItems[iType].iAmount <= 0)
                {
                    GatherItems[iType].bDone = true;
                    GatherItems[iType].iAmount = 0;
                    Sound.S.GatherComplete();
                    GatherItems[iType].tmAmount.transform.parent.gameObject.SetActive(false);
                    GatherItems[iType].tmAmount_Shadow.transform.parent.gameObject.SetActive(false);
                    GatherItems[iType].trPosition.parent.renderer.material.color = Color.gray;
                    GatheredCompleteSet(iType);
                }

                GatherItems[iType].tmAmount.text = "" + GatherItems[iType].iAmount;

                GatherItems[iType].tmAmount_Shadow.text = "" + GatherItems[iType].iAmount;

                // Checked after each credit, so the win triggers as soon as the last needed item
                // is counted.
                if (iCollected >= iTotalAmountToGather)
                {
                    DoneGathering();
                }
            }
        }
        else if (RM3.bEndlessMode)
        {
            // Endless mode counts every item, and a goal refills to its full amount when reached,
            // so sets repeat. Example: 2 left and 3 collected gives -1, which resets to the slot's
            // iGatherAmount value and awards a set.
            iCollected += iAmount;

            if (GatherItems[iType].iAmount > 0)
            {
                if (GatherItems[iType].iAmount < iAmount)
                {

                }

                GatherItems[iType].iAmount -= iAmount;

                if (GatherItems[iType].iAmount <= 0)
                {
                    GatherItems[iType].iAmount = GB.iGatherAmount[iType];
                    Sound.S.GatherComplete();
                    GatheredCompleteSet(iType);
                }

                GatherItems[iType].tmAmount.text = "" + GatherItems[iType].iAmount;

                GatherItems[iType].tmAmount_Shadow.text = "" + GatherItems[iType].iAmount;
            }
        }
    }

    public void CollectedSound()
    {
        Sound.S.Play(Sound.S.acGatherCommon);
    }

    /// <summary>
    /// Slots below 5 all give 5 moves and 10,000 points. Slots 5, 6 and 7 give smaller rewards, and
    /// the popup text matches the points awarded. Any other slot gets no reward and an empty popup.
    /// </summary>
    public void GatheredCompleteSet(int iType)
    {
        string s = "";

        MATCHTHREE.M3.bChainStartedByPlayer = false;

        //Give out Points & Moves
        if (iType < 5)//Berries
        {
            iMovesToAdd += 5;
            s = "10,000";
            RM3.AddPoints(10000);
            iBerriesGathered++;
        }

        switch (iType)
        {
            case 5://Rope
                iMovesToAdd += 2;
                s = "500";
                RM3.AddPoints(500);
                iRopeGathered++;
                break;
            case 6://Tar
                iMovesToAdd += 4;
                s = "5,000";
                RM3.AddPoints(5000);
                iTarGathered++;
                break;
            case 7://Stone
                iMovesToAdd += 3;
                s = "3,000";
                RM3.AddPoints(3000);
                iStoneGathered++;
                break;
        }

        //Instantiate Score
        GameObject go = Instantiate(goScorePopUp, trScoreSpawnPos.position, goScorePopUp.transform.rotation) as GameObject;

        go.GetComponent<TextMesh>().text = s;

        StartAddingMoves(iMovesToAdd);
    }

    /// <summary>
    /// Spreads the moves over about one second after a half-second delay; for example, 5 moves tick
    /// every 0.2 seconds.
    /// </summary>
    public void StartAddingMoves(int iMovesToAdd)
    {
        bAddingMoves = true;
        float fInterval = 1.0f / iMovesToAdd;

        InvokeRepeating("AddMove", .5f, fInterval);
    }

    /// <summary>
    /// The counter is cancelled before the last move is granted, so the final tick still applies
    /// its move. UseMove(-1) hands one move back to RM3.
    /// </summary>
    void AddMove()
    {
        iMovesToAdd--;
        Sound.S.Play(Sound.S.acMovesGoUp);

        if (iMovesToAdd <= 0)
        {
            CancelAddMove();
        }

        RM3.UseMove(-1);
    }

    /// <summary>
    /// Mirrors the adding path: each tick takes one move through UseMove(1).
    /// </summary>
    public void StartRemovingMoves(int moves)
    {
        iMovesToRemove = moves;
        bRemovingMoves = true;
        float fInterval = 1.0f / iMovesToRemove;

        InvokeRepeating("RemoveMove", .5f, fInterval);
    }

    void RemoveMove()
    {
        iMovesToRemove--;
        Sound.S.Play(Sound.S.acMovesGoDown);

        if (iMovesToRemove <= 0)
        {
            CancelRemoveMove();
        }

        RM3.UseMove(1);
    }

    /// <summary>
    /// Any moves not yet paid out are dropped.
    /// </summary>
    public void CancelAddMove()
    {
        CancelInvoke("AddMove");
        iMovesToAdd = 0;
        bAddingMoves = false;
    }

    public void CancelRemoveMove()
    {
        CancelInvoke("RemoveMove");
        iMovesToRemove = 0;
        bRemovingMoves = false;
    }

    void DoneGathering()
    {
        RM3.EndOfLevel("Win");
    }
}
