/// <summary>
/// Item categories; UNKNOWN comes first, so it is the default zero value.
/// </summary>
public enum ItemType {
    //默认
    UNKNOWN,

    Face,

    Hat,

    Character,

    Knife
}
