using UnityEngine;

/// <summary>
/// Sits beside a LoopScrollRect; LoopScrollManager starts the list through it.
/// </summary>
public class GridSizeFitter : MonoBehaviour
{
    public void StartFit()
    {
        GetComponent<LoopScrollRect>().enabled = true;
    }
}
