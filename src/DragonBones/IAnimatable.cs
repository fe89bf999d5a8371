namespace DragonBones
{
    /// <summary>
    /// Stepped by elapsed seconds through AdvanceTime. The WorldClock it belongs to is exposed as a
    /// settable property.
    /// </summary>
    public interface IAnimatable
    {
        /// <summary>
        /// - Advance time.
        /// </summary>
        /// <param name="passedTime">- Passed time. (In seconds)</param>
        void AdvanceTime(float passedTime);

        /// <summary>
        /// - The clock for the armature.
        /// </summary>
        /// <see cref="DragonBones.WorldClock" />
        /// <version>DragonBones 4.5</version>
        /// <language>en_US</language>
        WorldClock clock{ get; set; }
    }
}
