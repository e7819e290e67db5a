using UnityEngine;

/// <summary>
/// Sits on the coin template: curve1 eases the scatter, curve2 the flight to the counter.
/// </summary>
public class MyCurve : MonoBehaviour
{
    public AnimationCurve curve1 = AnimationCurve.EaseInOut(0, 0, 1, 1);
    public AnimationCurve curve2 = AnimationCurve.EaseInOut(0, 0, 1, 1);
}
