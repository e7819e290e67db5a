using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LoopScrollManager
{
	public delegate void LoopScrollCallBack(GameObject item, int index);

	public delegate void DespawnCallBack(Transform item, int index);

	public delegate GameObject SpawnCallBack();

	public delegate void MoveDirCallback(MoveDirection dir);

	/// <summary>
	/// Clears the rect, then installs the item count and the four callbacks before enabling or
	/// fitting it; a null component is ignored.
	/// </summary>
	public static void Start(LoopScrollRect component, int totalCount, LoopScrollCallBack callBack, DespawnCallBack despawnCall, SpawnCallBack spawnCall, MoveDirCallback moveCall = null)
	{
		if (component == null) return;

		// Old cells are cleared before the new count is set, so a restart begins from an empty
		// list.
		component.ClearCells();
		component.totalCount = totalCount;
		component.m_callBack = callBack;
		component.m_despawnCallBack = despawnCall;
		component.m_spawnCallBack = spawnCall;
		component.m_moveCallback = moveCall;

		// With a GridSizeFitter attached, startup goes through its StartFit instead of enabling
		// the rect here.
		var gridSizeFitter = component.GetComponent<GridSizeFitter>();
		if (gridSizeFitter != null)
			gridSizeFitter.StartFit();
		else
			component.enabled = true;
	}

	public static void Clear(LoopScrollRect component)
	{
		if (component != null)
			component.ClearCells();
	}

	public static void RefreshData(LoopScrollRect component)
	{
		if (component != null)
			component.RefreshData();
	}
}
