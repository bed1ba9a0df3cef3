namespace Torvoza.Authorization.Interface
{
    /// <summary>
    /// 加密锁状态
    /// </summary>
    public enum HaspStatus
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success = 0,
        /// <summary>
        /// 未找到加密锁
        /// </summary>
        HaspNotFound = 1
    }
}
