using System.Collections.Generic;

namespace TalviVan
{
    /// <summary>
    /// Ordered through IComparable.
    /// </summary>
    public interface IHitLine : System.IComparable
    {
        /// <summary>
        /// 获取中线
        /// </summary>
        int GetLineNo();

        /// <summary>
        /// 获取线上所有Items
        /// </summary>
        ICollection<Position> GetItems();

        /// <summary>
        /// 获取中奖值
        /// </summary>
        long GetWinCoins();

        /// <summary>
        /// 获取长度
        /// </summary>
        int GetLineLenth();

        /// <summary>
        /// 获取线的描述
        /// </summary>
        string GetDesc();

        /// <summary>
        /// 获取元素ID
        /// </summary>
        int GetItemID();

        /// <summary>
        /// 获取元素个数。
        /// 如果m_lineLenth=ALL_LENGTH，m_ItemCount才有效
        /// </summary>
        int GetItemCount();

        /// <summary>
        /// 获取权重
        /// </summary>
        int GetPriority();
    }
}
