// Stand-in for the remote dongle (HASP) service: a licence server with no dongle attached. It
// answers every licence call with HaspStatus.HaspNotFound, and CheckUser with false; nothing makes
// it grant. Only RefreshTime, the service's own setting, is read from its App.config.
using System;
using System.Configuration;
using System.Runtime.Remoting;
using System.Threading;

using Torvoza.Authorization.Interface;

namespace Torvoza.Authorization.Stubs
{
    /// <summary>
    /// 无加密锁的远程服务替身，拒绝所有授权调用
    /// </summary>
    public class HaspService : MarshalByRefObject, IHasp
    {
        /// <summary>
        /// 按App.config发布服务，直到进程被停止
        /// </summary>
        public static void Main()
        {
            RemotingConfiguration.Configure(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, false);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// 登陆
        /// </summary>
        public HaspStatus Login(LoginInfo loginInfo)
        {
            return HaspStatus.HaspNotFound;
        }

        /// <summary>
        /// 离开
        /// </summary>
        public HaspStatus Logout(string clientID)
        {
            return HaspStatus.HaspNotFound;
        }

        /// <summary>
        /// 远程验证
        /// </summary>
        public HaspStatus Accessing(string clientID)
        {
            return HaspStatus.HaspNotFound;
        }

        /// <summary>
        /// 管理员或内置实施验证
        /// </summary>
        public bool CheckUser(string userNo, string password)
        {
            return false;
        }

        /// <summary>
        /// 读取加密锁数据
        /// </summary>
        public HaspStatus GetMemoryText(string clientID, int filePos, int fileLength, out string text)
        {
            text = "";
            return HaspStatus.HaspNotFound;
        }

        /// <summary>
        /// 刷新时间（秒）
        /// </summary>
        public int RefreshTime
        {
            get
            {
                return int.Parse(ConfigurationManager.AppSettings["RefreshTime"]);
            }
        }
    }
}
