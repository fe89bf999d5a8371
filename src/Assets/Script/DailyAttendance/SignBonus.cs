/*
 * Holds one sign-in reward: a coin count, an item ID and a fixed item count of one; the default
 * gives zero coins and item 0.
 */
namespace Assets.Script.DailyAttendance
{
    public class SignBonus
    {
        public int CoinNumber;
        public readonly int itemNumber = 1;
        public int ItemId;

        public SignBonus()
        {
            CoinNumber = 0;
            ItemId = 0;
        }

        public SignBonus(int coinNumber, int itemId)
        {
            CoinNumber = coinNumber;
            ItemId = itemId;
        }
    }
}
