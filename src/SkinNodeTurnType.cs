/// <summary>
/// Turn directions, with Right2Left fixed at 0 and Left2Right following at 1.
/// </summary>
public enum SkinNodeTurnType
{
    Right2Left=0,
    Left2Right,
}
