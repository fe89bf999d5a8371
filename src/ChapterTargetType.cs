/// <summary>
/// Food is 0, so an unset field of this type reads as Food.
/// </summary>
public enum ChapterTargetType
{
    //食物
    Food,
    //角色
    Character
}
