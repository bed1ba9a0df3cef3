using System;

namespace Torvoza.Authorization.Interface
{
    /// <summary>
    /// 登陆信息
    /// </summary>
    [Serializable]
    public class LoginInfo
    {
        /// <summary>
        /// 用户编号
        /// </summary>
        public string ID
        {
            get;
            set;
        }

        /// <summary>
        /// 功能编号
        /// </summary>
        public int FeatureID
        {
            get;
            set;
        }

        /// <summary>
        /// 客户端编号
        /// </summary>
        public string ClientID
        {
            get;
            set;
        }

        /// <summary>
        /// 功能描述
        /// </summary>
        public string FeatureDescription
        {
            get;
            set;
        }
    }
}
