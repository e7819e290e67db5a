/// <summary>
/// The value is a canvas sorting order; top panels add their index among top panels to it.
/// </summary>
public enum UILayer
{
    Normal = 10,
    Top = 100,
}
