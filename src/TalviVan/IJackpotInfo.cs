using UnityEngine;

namespace TalviVan
{
    /// <summary>
    /// Jackpot接口，获取Jackpot算法
    /// </summary>
    public interface IJackpotInfo
    {
        /// <summary>
        /// 获取Mini
        /// </summary>
        long GetMiniValue();

        /// <summary>
        /// 获取Minor
        /// </summary>
        long GetMinorValue();

        /// <summary>
        /// 获取Major
        /// </summary>
        long GetMajorValue();

        /// <summary>
        /// 获取Grand
        /// </summary>
        long GetGrandValue();
    }
}
