using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// A scrolling list of totalCount cells. Enabled with its callbacks set, it takes each cell from
/// m_spawnCallBack, puts it under itself at i * cellSize plus the scroll offset along the axis,
/// and fills it with m_callBack(cell, i). The view shows viewCount cells from the origin. A drag
/// moves the cells; on release the list settles on whole cells within its ends and reports the
/// middle one it shows through onScrollSelected and m_moveCallback.
/// </summary>
public abstract class LoopScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public int totalCount;
    public float cellSize = 200;
    public int viewCount = 1;
    public LoopScrollManager.LoopScrollCallBack m_callBack;
    public LoopScrollManager.DespawnCallBack m_despawnCallBack;
    public LoopScrollManager.SpawnCallBack m_spawnCallBack;
    public LoopScrollManager.MoveDirCallback m_moveCallback;
    public UserDelegate onScrollSelected = new UserDelegate();

    private List<GameObject> cells = new List<GameObject>();
    private float offset;
    private float dragMoved;

    // The scroll axis: a vector's part along it, the local position at p along it, and the
    // direction of a move along it.
    protected abstract float GetAxis(Vector2 vector);
    protected abstract Vector3 GetPosition(float p);
    protected abstract MoveDirection GetDirection(float moved);

    protected override void OnEnable()
    {
        base.OnEnable();
        if (cells.Count == 0)
        {
            FillCells();
        }
    }

    /// <summary>
    /// Hands every cell to m_despawnCallBack (destroys it when there is none) and scrolls back to
    /// the start.
    /// </summary>
    public void ClearCells()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] == null)
            {
                continue;
            }
            if (m_despawnCallBack != null)
            {
                m_despawnCallBack(cells[i].transform, i);
            }
            else
            {
                Destroy(cells[i]);
            }
        }
        cells.Clear();
        offset = 0;
    }

    /// <summary>
    /// Fills the live cells again.
    /// </summary>
    public void RefreshData()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null && m_callBack != null)
            {
                m_callBack(cells[i], i);
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        dragMoved = 0;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!IsActive())
        {
            return;
        }
        float moved = GetAxis(eventData.delta);
        offset += moved;
        dragMoved += moved;
        Layout();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!IsActive() || cells.Count == 0)
        {
            return;
        }
        int first = Mathf.Clamp(Mathf.RoundToInt(-offset / cellSize), 0, cells.Count - viewCount);
        offset = -first * cellSize;
        Layout();

        int index = first + viewCount / 2;

        if (cells[index] != null)
        {
            onScrollSelected.ExecuteCalls(cells[index].transform);
        }
        if (m_moveCallback != null)
        {
            m_moveCallback(GetDirection(dragMoved));
        }
    }

    private void FillCells()
    {
        if (m_spawnCallBack == null || m_callBack == null)
        {
            return;
        }
        for (int i = 0; i < totalCount; i++)
        {
            GameObject cell = m_spawnCallBack();
            cell.transform.SetParent(transform, false);
            cell.transform.localPosition = GetPosition(i * cellSize + offset);
            cells.Add(cell);
            m_callBack(cell, i);
        }
    }

    private void Layout()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            if (cells[i] != null)
            {
                cells[i].transform.localPosition = GetPosition(i * cellSize + offset);
            }
        }
    }
}
