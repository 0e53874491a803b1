/*
 * Handles press and release on one match-three tile. On a press during Play it records where the
 * pointer went down. If this tile is the first selection, it previews a drag along the dominant
 * axis. Otherwise it makes this tile the first or second selection, judged by grid distance to
 * MATCHTHREE.M3.SelectedBlock1. On release the tile snaps back to its grid slot unless it is in
 * the Move state. bMouseDown and v3InitialMousePos hold the press origin; nothing here sets
 * bMouseDown back to false.
 */
using UnityEngine;

public class BlockContols : MonoBehaviour
{
    public Block _Block;
    public bool bMouseDown;
    float fDistVertical;
    float fDistHorizontal;
    Vector3 v3InitialMousePos;

    // Use this for initialization
    void Start()
    {

    }

    public void ButtonDownEvent()
    {
        ButtonDown();
    }

    public void ButtonUpEvent()
    {
        ButtonUp();
    }

    public void ButtonDown()
    {
        // Presses in any game state other than Play are ignored.
        if (MATCHTHREE.M3.GSM3_Current == GameStateM3.Play)
        {
            // The origin is captured only while bMouseDown is false, so later calls keep measuring
            // the drag from the same starting point.
            if (!bMouseDown)
            {
                bMouseDown = true;
                v3InitialMousePos = Input.mousePosition;
            }

            if (MATCHTHREE.M3.SelectedBlock1 != null)
            {
                // Only the tile already marked first-selected previews a drag; other tiles go
                // through the selection tests below.
                if (_Block.bFirstSelected)
                {
                    GetDirection(v3InitialMousePos);
                }

                // Distance uses both tiles' grid slots, not their dragged positions, so a preview
                // offset cannot change adjacency.
                float fDistBetweenBlocks = Vector3.Distance(_Block.v3GridPosition, MATCHTHREE.M3.SelectedBlock1.v3GridPosition);

                if (MATCHTHREE.M3.SelectedBlock1 != _Block)
                {
                    // Slots within fOffset + 0.25 of the first tile count as neighbours. For
                    // example, with fOffset 1 and slots 1 apart, a side neighbour at distance 1
                    // passes, while a diagonal at about 1.41 fails.
                    if (fDistBetweenBlocks <= (MATCHTHREE.M3.fOffset + 0.25f) && MATCHTHREE.M3.SelectedBlock2 == null)
                    {
                        SecondSelection();
                    }

                    // A tile too far away, with no second selection, takes over as the new first
                    // selection. The distance test makes this exclusive with the branch above.
                    if (MATCHTHREE.M3.SelectedBlock2 == null && fDistBetweenBlocks > (MATCHTHREE.M3.fOffset + 0.25f))
                    {
                        FirstSelection();
                    }
                }
            }

            // With nothing selected yet, this tile becomes the first selection.
            if (MATCHTHREE.M3.SelectedBlock1 == null)
            {
                FirstSelection();
            }
        }
    }

    /// <summary>
    /// Compares pointer movement since v3, in screen pixels, and uses only the larger axis. Past
    /// ±fInitialDragDist the tile is offset from its slot by delta / fDragDivider; inside the dead
    /// zone it sits on its slot. Example: dx 60, dy 10, fInitialDragDist 20, fDragDivider 100
    /// shifts the tile 0.6 along x. When |dx| equals |dy|, or a delta equals exactly
    /// ±fInitialDragDist, no branch runs and the tile keeps its current position.
    /// </summary>
    public void GetDirection(Vector3 v3)
    {
        Vector3 tempVect = Input.mousePosition;
        fDistHorizontal = tempVect.x - v3.x;
        fDistVertical = tempVect.y - v3.y;

        if (Mathf.Abs(fDistHorizontal) > Mathf.Abs(fDistVertical))
        {
            if (fDistHorizontal > MATCHTHREE.M3.fInitialDragDist)
            {
                _Block._transform.position = _Block.v3GridPosition + new Vector3(fDistHorizontal / MATCHTHREE.M3.fDragDivider, 0, 0);
            }

            if (fDistHorizontal < -MATCHTHREE.M3.fInitialDragDist)
            {
                _Block._transform.position = _Block.v3GridPosition + new Vector3(fDistHorizontal / MATCHTHREE.M3.fDragDivider, 0, 0);
            }

            if (fDistHorizontal > -MATCHTHREE.M3.fInitialDragDist && fDistHorizontal < MATCHTHREE.M3.fInitialDragDist)
            {
                _Block._transform.position = _Block.v3GridPosition;
            }
        }

        if (Mathf.Abs(fDistHorizontal) < Mathf.Abs(fDistVertical))
        {
            if (fDistVertical > MATCHTHREE.M3.fInitialDragDist)
            {
                _Block._transform.position = _Block.v3GridPosition + new Vector3(0, fDistVertical / MATCHTHREE.M3.fDragDivider, 0);
            }

            if (fDistVertical < -MATCHTHREE.M3.fInitialDragDist)
            {
                _Block._transform.position = _Block.v3GridPosition + new Vector3(0, fDistVertical / MATCHTHREE.M3.fDragDivider, 0);
            }

            if (fDistVertical > -MATCHTHREE.M3.fInitialDragDist && fDistVertical < MATCHTHREE.M3.fInitialDragDist)
            {
                _Block._transform.position = _Block.v3GridPosition;
            }
        }
    }

    /// <summary>
    /// A tile in the Move state keeps its position on release; any other tile returns to its grid
    /// slot.
    /// </summary>
    public void ButtonUp()
    {
        if (_Block.BS_Current != BlockState.Move)
        {
            _Block._transform.position = _Block.v3GridPosition;
        }
    }

    /// <summary>
    /// Marks the tile, registers it with MATCHTHREE.M3, switches it to Selected and plays the click
    /// sound, in that order.
    /// </summary>
    public void FirstSelection()
    {
        if (!bMouseDown)
        {
            bMouseDown = true;
        }
        _Block.bFirstSelected = true;
        MATCHTHREE.M3.FirstSelection(_Block);
        _Block.ChangeState(BlockState.Selected, 0);
        Sound.S.Play(Sound.S.acTink);
    }

    /// <summary>
    /// MATCHTHREE.M3 handles the second selection entirely.
    /// </summary>
    public void SecondSelection()
    {
        MATCHTHREE.M3.SecondSelection(_Block);
    }
}
