namespace Assets.Script.DailyAttendance
{
    /// <summary>
    /// 签到类型
    /// </summary>
    public enum SignType
    {
        //有连续日期的签到
        ContinuesDate = 0,
        //忽略补签的类型
        IgnoreMissDay = 1,
        //签到计数会在中断后重置（回到起始点）
        ResetWhileInterrupt = 2
    }
}
