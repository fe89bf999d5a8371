/*
 * Records an item held by the player: its ID, how many, when it was obtained and how long it can
 * still be used.
 */
namespace GameItem{
    public class PlayerGameItemState
    {
        /// <summary>
        /// 道具id
        /// </summary>
        public int itemID;
        /// <summary>
        /// 道具数量
        /// </summary>
        public int itemNumber;
        /// <summary>
        /// 获取时间
        /// </summary>
        public int getTime;
        /// <summary>
        /// 可以使用的剩余时间
        /// </summary>
        public int countDown;

        /// <summary>
        /// Leaves every field at 0.
        /// </summary>
        public PlayerGameItemState() { }
        public PlayerGameItemState(int itemID , int itemNumber , int getTime ,int countDown)
        {
            this.itemID = itemID;
            this.itemNumber = itemNumber;
            this.getTime = getTime;
            this.countDown = countDown;
        }
    }
}
