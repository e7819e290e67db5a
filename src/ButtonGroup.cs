using UnityEngine.UI;

/// <summary>
/// A button and its label, filled by UIBase.GetButtonGroup; either may be null.
/// </summary>
public class ButtonGroup
{
    public Button button;
    public Text text;
}
