namespace Torvoza.Authorization.Interface
{
    /// <summary>
    /// 远程加密锁服务接口
    /// </summary>
    public interface IHasp
    {
        /// <summary>
        /// 登陆
        /// </summary>
        /// <param name="loginInfo">登陆信息</param>
        /// <returns></returns>
        HaspStatus Login(LoginInfo loginInfo);

        /// <summary>
        /// 离开
        /// </summary>
        /// <param name="clientID">客户端编号</param>
        /// <returns></returns>
        HaspStatus Logout(string clientID);

        /// <summary>
        /// 远程验证
        /// </summary>
        /// <param name="clientID">客户端编号</param>
        /// <returns></returns>
        HaspStatus Accessing(string clientID);

        /// <summary>
        /// 管理员或内置实施验证
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        bool CheckUser(string userNo, string password);

        /// <summary>
        /// 读取加密锁数据
        /// </summary>
        /// <param name="clientID">客户端编号</param>
        /// <param name="filePos">读取位置</param>
        /// <param name="fileLength">读取长度</param>
        /// <param name="text">读取的数据</param>
        /// <returns></returns>
        HaspStatus GetMemoryText(string clientID, int filePos, int fileLength, out string text);

        /// <summary>
        /// 刷新时间
        /// </summary>
        int RefreshTime
        {
            get;
        }
    }
}
