/*
 * Filler cell of a multi-cell locket: it sits at its own grid position and passes every hit to the
 * Locket11Behaviour on its parent.
 */
using UnityEngine;

public class LocketPartBehaviour : BoardObject, IHitable, ICheckHit
{
    public void hit()
    {
        base.transform.parent.GetComponent<Locket11Behaviour>().hit();
    }

    public void Init(int col, int row)
    {
        this.mCol = col;
        this.mRow = row;
        base.transform.position = BoardBehaviours.Instance.getBoardPositionWithColRow(col, row);
    }

    public override bool IsInNormalState()
    {
        return true;
    }
}
