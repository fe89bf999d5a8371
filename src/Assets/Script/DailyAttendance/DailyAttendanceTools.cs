/*
 * Tracks daily sign-ins and picks a reward for each one. DailyAttendanceInfoHistory turns a
 * timestamp into a day number and keeps the last signed day, the first day of the current streak
 * and a running total. DailyAttendanceTools asks it for a SignResultInfo, then uses its SignType
 * to choose a SignBonus from its list and record the chosen index. A second sign-in on the same
 * day yields null all the way up to SignNow, so callers must treat null as already signed today.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Script.DailyAttendance
{
    /// <summary>
    /// Keeps three counters between calls; the three-argument constructor lets saved values be
    /// restored so that streaks and totals carry over.
    /// </summary>
    public class DailyAttendanceInfoHistory
    {
        /// <summary>
        /// 用于算连续签到天数的时间戳
        /// </summary>
        private int _startFromDayStamp;
        /// <summary>
        /// 上一次签到日的时间戳
        /// </summary>
        private int _lastSignDay;
        /// <summary>
        /// 签到总天数
        /// </summary>
        private int _signTotalDay;

        public DailyAttendanceInfoHistory()
        {
            _startFromDayStamp = -1;
            _lastSignDay = -1;
            _signTotalDay = 0;
        }

        public DailyAttendanceInfoHistory(int startFromDayStamp, int lastSignDay, int signTotalDay)
        {
            _startFromDayStamp = startFromDayStamp;
            _lastSignDay = lastSignDay;
            _signTotalDay = signTotalDay;
        }

        /// <summary>
        /// 检查时间戳，是否补签，计算当前时间戳是第几个连续签到
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        public SignResultInfo Sign(int timeStamp)
        {
            // 逻辑基于天数速算，省时
            var signDay = (int) Utils.Stamp2Day(timeStamp.ToString());
            // 如果当前时间已经签过到，不返回信息
            if (_lastSignDay == signDay)
            {
                return null;
            }
            // The sign-in is consecutive only when the previous one was exactly the day before.
            // From a fresh history, day 100 gives streak start 100, streak 0, total 1; day 101
            // gives streak 1, total 2; day 103 resets the start to 103, giving streak 0, total 3.
            var isContinuesSign = _lastSignDay == signDay - 1;
            _lastSignDay = signDay;
            if (!isContinuesSign)
            {
                // 不是连续签到设置起始时间戳
                _startFromDayStamp = signDay;
            }
            // The total grows on every accepted sign-in, including ones that break the streak.
            _signTotalDay++;
            return new SignResultInfo(signDay, GetContinues(), _signTotalDay);
        }

        /// <summary>
        /// 计算从开始连续签到的那一天开始到上一次签到日间隔的天数, 起止正好还会余一天，所以居然不用特判从0开始
        /// </summary>
        /// <returns></returns>
        private int GetContinues()
        {
            // With start 100 and last 102 this gives 2, and it gives 0 on a streak's first day.
            return _lastSignDay - _startFromDayStamp;
        }
    }

    /// <summary>
    /// Carries one sign-in's outcome; the constructor leaves Bonus and BonusIndex unset, and
    /// DailyAttendanceTools.Sign fills them in afterwards.
    /// </summary>
    public class SignResultInfo
    {
        /// <summary>
        /// 签到的天数
        /// </summary>
        public int SignDay;
        /// <summary>
        /// 连续签到的次数
        /// </summary>
        public int ContinuesDay;
        /// <summary>
        /// 本次签到获得的奖励
        /// </summary>
        public SignBonus Bonus;
        /// <summary>
        /// 签到总天数
        /// </summary>
        public int SignTotalDay;
        /// <summary>
        /// 正在领取的签到奖励的下标
        /// </summary>
        public int BonusIndex;

        public SignResultInfo(int signDay, int continuesDay, int signTotalDay)
        {
            SignDay = signDay;
            ContinuesDay = continuesDay;
            SignTotalDay = signTotalDay;
        }
    }

    /// <summary>
    /// 基于自然时间机制的签到系统
    /// </summary>
    public class DailyAttendanceTools
    {
        /// <summary>
        /// 签到类型
        /// </summary>
        public readonly SignType TypeSign;

        /// <summary>
        /// 签到产出定义组
        /// </summary>
        private readonly List<SignBonus> _curSignBonus = new List<SignBonus>();
        /// <summary>
        /// 签到信息
        /// </summary>
        private readonly DailyAttendanceInfoHistory _signHistory = new DailyAttendanceInfoHistory();

        public DailyAttendanceTools(SignType signType)
        {
            TypeSign = signType;
        }

        public DailyAttendanceTools(List<SignBonus> curSignBonus, SignType signType)
            : this(signType)
        {
            _curSignBonus = curSignBonus;
        }

        /// <summary>
        /// Takes an existing history so that sign-ins continue its streak and total; the shorter
        /// constructors start from an empty history.
        /// </summary>
        public DailyAttendanceTools(List<SignBonus> curSignBonus, DailyAttendanceInfoHistory signHistory,
            SignType signType) : this(signType)
        {
            _curSignBonus = curSignBonus;
            _signHistory = signHistory;
        }

        #region 核心签到方法

        /// <summary>
        /// 签到, 获取签到信息
        /// </summary>
        /// <param name="timeStamp"></param>
        /// <returns></returns>
        private SignResultInfo Sign(int timeStamp)
        {
            var mSignInfo = _signHistory.Sign(timeStamp);
            if (mSignInfo == null)
            {
                return null;
            }

            // Stays -1 when no bonus is chosen, as under ContinuesDate or with a null or empty
            // list under IgnoreMissDay.
            var bonusIndex = -1;

            switch (TypeSign)
            {
                case SignType.ContinuesDate:
                    break;
                case SignType.IgnoreMissDay:
                    // 无视间隔日期
                    var tSignDay = mSignInfo.SignTotalDay;
                    if (_curSignBonus != null && _curSignBonus.Count > 0)
                    {
                        // Maps the total N to list index (N-1) mod count. With 7 bonuses, total 3
                        // gives index 2; total 7 gives Repeat 0, raised to 7, so index 6; total 8
                        // gives index 0.
                        var loopNumber = (int) Mathf.Repeat(tSignDay, _curSignBonus.Count);
                        if (tSignDay != 0 && loopNumber == 0)
                        {
                            loopNumber = _curSignBonus.Count;
                        }
                        bonusIndex = loopNumber - 1;
                        if (bonusIndex < _curSignBonus.Count)
                        {
                            mSignInfo.Bonus = _curSignBonus[bonusIndex];
                        }
                    }
                    break;
                // Indexes by streak length, so a broken streak restarts at entry 0: with 7
                // bonuses, streak 0 gives 0 and streak 8 gives 1. With a null or empty list the
                // raw streak is kept as BonusIndex.
                case SignType.ResetWhileInterrupt:
                    // 重置为第一个(当次签到不产生任何的东西)
                    bonusIndex = mSignInfo.ContinuesDay;
                    if (_curSignBonus != null && _curSignBonus.Count > 0)
                    {
                        bonusIndex = (int) Mathf.Repeat(bonusIndex, _curSignBonus.Count);
                        if (bonusIndex < _curSignBonus.Count)
                        {
                            mSignInfo.Bonus = _curSignBonus[bonusIndex];
                        }
                    }
                    break;
                default:
                    break;
            }
            // Callers get a non-null Bonus on every non-null result; when nothing was picked it is
            // an empty SignBonus with zero coins and item 0.
            mSignInfo.Bonus = mSignInfo.Bonus ?? new SignBonus();
            mSignInfo.BonusIndex = bonusIndex;
            return mSignInfo;
        }

        #endregion 核心签到方法

        #region 通用的签到方法,参数均为枚举值

        /// <summary>
        /// 获取当次签到的信息,签到日期以当前时间为准
        /// </summary>
        /// <returns></returns>
        public SignResultInfo SignNow()
        {
            // Uses the current time, so a second call on the same day returns null.
            var nowTimeStamp = Utils.GetNowTimeStamp();
            return Sign(nowTimeStamp);
        }

        #endregion 通用的签到方法,参数均为枚举值
    }
}
