/*
 * Item classes Dress, Character and KnifeLight, numbered implicitly from zero.
 */
namespace GameItem
{
    public enum GameItemClassType
    {
        Dress,
        Character,
        KnifeLight,
    }
}
