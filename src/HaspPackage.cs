/*
 * Wraps a remote service, reached through .NET Remoting, that handles client login and returns
 * text held in its memory. A constructor builds an IHasp proxy from the ServiceURL app setting,
 * and every public method forwards to that one proxy. The constructor taking a LoginInfo derives
 * its ClientID and FeatureDescription. Login then sends the whole LoginInfo, while Logout,
 * Accessing and the memory reads send only that ClientID. IsVersion and HaveExtVersion turn a
 * product value into an expected code and a memory position, read that memory remotely, and
 * compare the text locally. The enums at the end list the features, product versions and optional
 * extensions these checks accept.
 */
using System;
using System.Configuration;

using Torvoza.Authorization.Interface;

namespace Torvoza.Authorization.Package
{
    /// <summary>
    /// 提供加密锁验证程序包，封装远程方法
    /// </summary>
    public class HaspPackage
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public HaspPackage()
        {
            // Only the proxy is created here and LoginInfo stays null. Logout, Accessing and the
            // version and memory reads dereference it, so they throw NullReferenceException until
            // it is assigned.
            this.GetHaspService();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="loginInfo">登陆信息</param>
        public HaspPackage(LoginInfo loginInfo)
        {
            // The passed object is changed in place, so the caller sees the new values. ClientID
            // is ID joined with the ToString text of FeatureID, and it is the only key later calls
            // send to identify this client. A null loginInfo throws NullReferenceException here.
            loginInfo.ClientID = loginInfo.ID + loginInfo.FeatureID.ToString();
            loginInfo.FeatureDescription = ResourceHelper.GetFeatureDescription(loginInfo.FeatureID);

            // Stored after both fields are derived, so Login sends the completed object.
            this.LoginInfo = loginInfo;

            // The proxy is built last. If building it throws, the exception leaves the constructor
            // after loginInfo has already been changed.
            this.GetHaspService();
        }

        /// <summary>
        /// 获取加密锁IP服务
        /// </summary>
        private void GetHaspService()
        {
            // Both constructors reach this with ServiceURL still null, so the address always comes
            // from the ServiceURL app setting. Assigning ServiceURL later does not rebuild the
            // proxy.
            if (this.ServiceURL == null)
            {
                this.ServiceURL = ConfigurationSettings.AppSettings["ServiceURL"];
            }

            try
            {
                // Activator.GetObject returns a Remoting proxy for the IHasp object at that URL,
                // and every remote call in this class goes through this single proxy.
                hasp = (IHasp)Activator.GetObject(typeof(IHasp), this.ServiceURL);
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged to the constructor's caller.
                throw;
            }
        }

        /// <summary>
        /// 登陆远程服务器
        /// </summary>
        /// <returns></returns>
        public HaspStatus Login()
        {
            // Sends the whole LoginInfo, including the derived ClientID and FeatureDescription.
            // The other calls identify the client by ClientID alone, so it must match what Login
            // sent.
            return hasp.Login(this.LoginInfo);
        }

        /// <summary>
        /// 离开远程服务器
        /// </summary>
        /// <returns></returns>
        public HaspStatus Logout()
        {
            return hasp.Logout(this.LoginInfo.ClientID);
        }

        /// <summary>
        /// 远程验证
        /// </summary>
        /// <returns></returns>
        public HaspStatus Accessing()
        {
            return hasp.Accessing(this.LoginInfo.ClientID);
        }

        /// <summary>
        /// 管理员或内置实施验证
        /// </summary>
        /// <param name="userNo"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool CheckUser(string userNo, string password)
        {
            // Uses neither LoginInfo nor ClientID, so it also works on an instance built with the
            // parameterless constructor.
            return hasp.CheckUser(userNo, password);
        }

        /// <summary>
        /// 验证是否为某个功能版本
        /// </summary>
        /// <param name="version"></param>
        /// <param name="isVersion"></param>
        /// <returns></returns>
        public HaspStatus IsVersion(VersionEnum version, out bool isVersion)
        {
            string text;
            string memoryText;
            int filePos = 0;
            // Every product code is compared against a window of 16 characters. The switch below
            // only chooses where that window starts and which text it must equal.
            int fileLength = 16;

            // Every named VersionEnum member has a case, so default is reached only by a value
            // cast from another integer. FGS and AGENT members read from 32, POS alone reads from
            // 16, and every other member reads from 0.
            switch (version)
            {
                #region 零售产品代码
                case VersionEnum.DRP:
                    filePos = 0;
                    text = "V633DRP";
                    break;
                case VersionEnum.DRP_BP:
                    filePos = 0;
                    text = "V633DRP-BP";
                    break;
                case VersionEnum.DRP_PMC:
                    filePos = 0;
                    text = "V633DRP-P";
                    break;
                case VersionEnum.DRP_PMC_GMM:
                    filePos = 0;
                    text = "V633DRP-PG";
                    break;
                case VersionEnum.DRP_FGS:
                    filePos = 32;
                    text = "AGENT-MCSDRP";
                    break;
                case VersionEnum.DRP_FGS_BP:
                    filePos = 32;
                    text = "V633DRPFGSB";
                    break;
                case VersionEnum.DRP_FGS_PMC:
                    filePos = 32;
                    text = "V633DRPFGSC";
                    break;
                case VersionEnum.DRP_FGS_PMC_GMM:
                    filePos = 32;
                    text = "V633DRPFGSPG";
                    break;
                case VersionEnum.DRP_AGENT:
                    filePos = 32;
                    text = "AGENT-MCSDRP";
                    break;
                case VersionEnum.DRP_OUT:
                    filePos = 0;
                    text = "REGENT-MCSOUT";
                    break;
                #endregion
                #region 批发产品代码
                case VersionEnum.GRP:
                    filePos = 0;
                    text = "V633GRP";
                    break;
                case VersionEnum.GRP_BP:
                    filePos = 0;
                    text = "V633GRP-BP";
                    break;
                case VersionEnum.GRP_PMC:
                    filePos = 0;
                    text = "V633GRP-P";
                    break;
                case VersionEnum.GRP_PMC_GMM:
                    filePos = 0;
                    text = "V633GRP-PG";
                    break;
                case VersionEnum.GRP_FGS:
                    filePos = 32;
                    text = "AGENT-MCSGROUP";
                    break;
                case VersionEnum.GRP_FGS_BP:
                    filePos = 32;
                    text = "REGENT-MCSGROUPA";
                    break;
                case VersionEnum.GRP_FGS_PMC:
                    filePos = 32;
                    text = "REGENT-MCSGROUPB";
                    break;
                case VersionEnum.GRP_FGS_PMC_GMM:
                    filePos = 32;
                    text = "REGENT-MCSGRPPG";
                    break;
                case VersionEnum.GRP_AGENT:
                    filePos = 32;
                    text = "AGENT-MCSGROUP";
                    break;
                case VersionEnum.GRP_OUT:
                    filePos = 0;
                    text = "REGENT-MCSOUT";
                    break;
                #endregion
                #region 进销存产品代码
                case VersionEnum.ENT:
                    filePos = 0;
                    text = "V633ENT";
                    break;
                case VersionEnum.ENT_BP:
                    filePos = 0;
                    text = "V633ENT-BP";
                    break;
                case VersionEnum.ENT_PMC:
                    filePos = 0;
                    text = "V633ENT-P";
                    break;
                case VersionEnum.ENT_PMC_GMM:
                    filePos = 0;
                    text = "V633ENT-PG";
                    break;
                case VersionEnum.ENT_FGS:
                    filePos = 32;
                    text = "AGENT-MCSENT";
                    break;
                case VersionEnum.ENT_FGS_BP:
                    filePos = 32;
                    text = "REGENT-MCSENTB";
                    break;
                case VersionEnum.ENT_FGS_PMC:
                    filePos = 32;
                    text = "REGENT-MCSENTC";
                    break;
                case VersionEnum.ENT_FGS_PMC_GMM:
                    filePos = 32;
                    text = "REGENT-MCSENTPG";
                    break;
                case VersionEnum.ENT_AGENT:
                    filePos = 32;
                    text = "AGENT-MCSENT";
                    break;
                case VersionEnum.ENT_OUT:
                    filePos = 0;
                    text = "REGENT-MCSOUT";
                    break;
                #endregion
                #region 标准版产品代码
                case VersionEnum.STD:
                    filePos = 0;
                    text = "V633STD";
                    break;
                case VersionEnum.STD_BP:
                    filePos = 0;
                    text = "V633STD-BP";
                    break;
                case VersionEnum.STD_PMC:
                    filePos = 0;
                    text = "V633STD-P";
                    break;
                case VersionEnum.STD_PMC_GMM:
                    filePos = 0;
                    text = "V633STD-PG";
                    break;
                case VersionEnum.STD_FGS:
                    filePos = 32;
                    text = "AGSTD-MCSSTD";
                    break;
                case VersionEnum.STD_FGS_BP:
                    filePos = 32;
                    text = "REGSTD-MCSSTDB";
                    break;
                case VersionEnum.STD_FGS_PMC:
                    filePos = 32;
                    text = "REGSTD-MCSSTDC";
                    break;
                case VersionEnum.STD_FGS_PMC_GMM:
                    filePos = 32;
                    text = "REGSTD-MCSSTDPG";
                    break;
                case VersionEnum.STD_AGENT:
                    filePos = 32;
                    text = "AGENT-MCSSTD";
                    break;
                case VersionEnum.STD_OUT:
                    filePos = 0;
                    text = "AGENT-MCSOUT";
                    break;
                #endregion
                #region 收银机产品代码
                case VersionEnum.POS:
                    filePos = 16;
                    text = "REGENT-MCSPOS";
                    break;
                #endregion
                #region 零售期货产品代码
                case VersionEnum.FTRADE:
                    filePos = 0;
                    text = "V633-FTRADE";
                    break;
                #endregion
                #region 制造MRP产品代码
                case VersionEnum.PMC_BASE:
                    filePos = 0;
                    text = "V633PMCB";
                    break;
                case VersionEnum.PMC_FULL:
                    filePos = 0;
                    text = "V633PMC";
                    break;
                #endregion
                #region 制造生产产品代码
                case VersionEnum.GMM:
                    filePos = 0;
                    text = "V633GMM";
                    break;
                #endregion
                #region 制造MRPII产品代码
                case VersionEnum.MRPII:
                    filePos = 0;
                    text = "V633MRPII";
                    break;
                #endregion
                #region 零售RETAIL产品代码
                case VersionEnum.RETAIL:
                    filePos = 0;
                    text = "V633RETAIL";
                    break;
                #endregion
                #region 批量犀利批量产品代码
                case VersionEnum.BATCH:
                    filePos = 0;
                    text = "V633BATCH";
                    break;
                #endregion
                // With no matching product the read still runs, with filePos -1 passed on as
                // given.
                default:
                    text = "";
                    filePos = -1;
                    break;
            }

            // isVersion is computed from memoryText whatever status comes back, so callers should
            // trust it only when Success is returned. A null memoryText would make the Replace
            // below throw.
            HaspStatus status = hasp.GetMemoryText(this.LoginInfo.ClientID,filePos,fileLength,out memoryText);

            // NUL padding is stripped and case is ignored. For DRP, a returned "v633drp" followed
            // by nine NUL characters becomes "v633drp" and matches "V633DRP". Any extra visible
            // character, such as a trailing space, makes the result false.
            isVersion = memoryText.Replace("\0", "").Equals(text, StringComparison.OrdinalIgnoreCase);

            return status;
        }

        /// <summary>
        /// 验证是否为某个功能版本
        /// </summary>
        /// <param name="version"></param>
        /// <param name="isVersion"></param>
        /// <returns></returns>
        public HaspStatus IsVersion(VersionEnum version, ExtVersionEnum extVersion,out bool isVersion)
        {
            //common version
            HaspStatus status = this.IsVersion(version, out isVersion);

            // The base check runs first. If it fails, its status is returned at once, isVersion
            // keeps the value that call set, and no second remote read is made.
            if (status != HaspStatus.Success)
            {
                return status;
            }

            //extra version
            bool haveExtVersion;

            // This is a second remote read. If it fails, its status is returned while isVersion
            // still holds the base result.
            status = this.HaveExtVersion(extVersion, out haveExtVersion);

            if (status != HaspStatus.Success)
            {
                return status;
            }

            // Same as isVersion && haveExtVersion. For example, a matching base code whose
            // extension letter is absent gives false.
            isVersion = isVersion ? haveExtVersion : false;

            // Success is returned directly, since both reads are known to have succeeded at this
            // point.
            return HaspStatus.Success;
        }

        /// <summary>
        /// 验证是否含有某个扩展功能代码
        /// </summary>
        /// <param name="version"></param>
        /// <param name="haveExtVersion"></param>
        /// <returns></returns>
        public HaspStatus HaveExtVersion(ExtVersionEnum version, out bool haveExtVersion)
        {
            string text;

            // The code letter is resolved locally before the remote read.
            string extVersion = this.GetExtVersionCode(version);

            HaspStatus status = this.GetMemoryTextByExtVersion(out text);

            // string.Contains is ordinal and case-sensitive, and it matches anywhere in the 32
            // characters. For Vip, text holding "B" at any position gives true, but a lowercase
            // "b" does not. haveExtVersion is set whatever the status, and a null text would throw
            // here.
            haveExtVersion = text.Contains(extVersion);
            
            return status;
        }

        /// <summary>
        /// 读取加密锁数据
        /// </summary>
        /// <returns></returns>
        public HaspStatus GetMemoryText(int filePos, int fileLength,out string text)
        {
            // Exposes the raw read with a position and length chosen by the caller. IsVersion and
            // GetMemoryTextByExtVersion call the proxy with fixed values instead.
            return hasp.GetMemoryText(this.LoginInfo.ClientID,filePos,fileLength,out text);
        }

        /// <summary>
        /// 获取加密锁扩展版本信息
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public HaspStatus GetMemoryTextByExtVersion(out string text)
        {
            // Reads 32 characters starting at 3840. This is the fixed window that HaveExtVersion
            // searches for extension letters.
            return hasp.GetMemoryText(this.LoginInfo.ClientID, 3840, 32, out text);
        }

        /// <summary>
        /// 获取扩展版本号
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        private string GetExtVersionCode(ExtVersionEnum version)
        {
            // Each extension maps to a single letter, which is the form HaveExtVersion searches
            // for. Values outside the two named members fall to default.
            switch (version)
            {
                case ExtVersionEnum.SmartPos:
                    return "A";
                case ExtVersionEnum.Vip:
                    return "B";
                default:
                    return "";
            }
        }

        /// <summary>
        /// IP地址
        /// </summary>
        public string ServiceURL
        {
            get;
            set;
        }
        
        /// <summary>
        /// 客户端信息
        /// </summary>
        public LoginInfo LoginInfo
        {
            // The parameterless constructor leaves this null. Assigning it directly skips the
            // ClientID and FeatureDescription derivation that the other constructor performs, so
            // the caller must fill those fields first.
            get;
            set;
        }

        /// <summary>
        /// 远程服务器的刷新时间
        /// </summary>
        public int RefreshTime
        {
            get
            {
                // Not cached: each read of RefreshTime is forwarded through the remote proxy.
                return hasp.RefreshTime;
            }
        }

        #region Field
        /// <summary>
        /// 功能接口
        /// </summary>
        private IHasp hasp;
        #endregion
    }

    public enum FeatureEnum
    {
        None = 0,
        /// <summary>
        /// 后台服务
        /// </summary>
        Background = 1,
        /// <summary>
        /// POS功能
        /// </summary>
        Pos = 2,
        /// <summary>
        /// 管理维护功能
        /// </summary>
        Agent = 3
    }

    /// <summary>
    /// Values 0 to 39 form four families of ten, each family listing its variants in the same
    /// order. Single products follow, from 40 to 47.
    /// </summary>
    public enum VersionEnum
    {
        #region 零售系统

        /// <summary>
        /// 零售系统
        /// </summary>
        DRP = 0,
        /// <summary>
        /// 门店 + BP 系统
        /// </summary>
        DRP_BP = 1,
        /// <summary>
        /// 门店 + BP + MRP 系统
        /// </summary>
        DRP_PMC = 2,
        /// <summary>
        /// 门店 + BP + MES 系统
        /// </summary>
        DRP_PMC_GMM = 3,
        /// <summary>
        /// 门店 + MCS远程管理
        /// </summary>
        DRP_FGS = 4,
        /// <summary>
        /// 门店 + BP + MCS远程管理
        /// </summary>
        DRP_FGS_BP = 5,
        /// <summary>
        /// 门店 + BP + MRP + MCS远程管理
        /// </summary>
        DRP_FGS_PMC = 6,
        /// <summary>
        /// 门店 + BP + MES + MCS远程管理
        /// </summary>
        DRP_FGS_PMC_GMM = 7,
        /// <summary>
        /// 门店 + 门店MCS代理
        /// </summary>
        DRP_AGENT = 8,
        /// <summary>
        /// IsVersion reads this member's code from position 0, unlike the FGS and AGENT members
        /// above, which read from 32.
        /// </summary>
        DRP_OUT = 9,
        #endregion

        #region 批发系统

        /// <summary>
        /// 批发系统
        /// </summary>
        GRP = 10,
        /// <summary>
        /// 门店 + BP系统
        /// </summary>
        GRP_BP = 11,
        /// <summary>
        /// 门店 + BP + MRP系统
        /// </summary>
        GRP_PMC = 12,
        /// <summary>
        /// 门店 + BP + MRP + MES系统
        /// </summary>
        GRP_PMC_GMM = 13,
        /// <summary>
        /// 门店 + MCS远程管理
        /// </summary>
        GRP_FGS = 14,
        /// <summary>
        /// 门店 + BP  + MCS远程管理
        /// </summary>
        GRP_FGS_BP = 15,
        /// <summary>
        /// 门店 + BP  + MRP + MCS远程管理
        /// </summary>
        GRP_FGS_PMC = 16,
        /// <summary>
        /// 门店 + BP  + MRP + MES + MCS远程管理
        /// </summary>
        GRP_FGS_PMC_GMM = 17,
        /// <summary>
        /// 门店 + 门店MCS代理
        /// </summary>
        GRP_AGENT = 18,
        GRP_OUT = 19,
        #endregion

        #region 进销存系统
        /// <summary>
        /// 进销存系统
        /// </summary>
        ENT = 20,
        /// <summary>
        /// 门店 + BP 系统
        /// </summary>
        ENT_BP = 21,
        /// <summary>
        /// 门店 + BP + MRP   系统
        /// </summary>
        ENT_PMC = 22,
        /// <summary>
        /// 门店 + BP + MRP + MES  系统
        /// </summary>
        ENT_PMC_GMM = 23,
        /// <summary>
        /// 门店 + MCS远程管理
        /// </summary>
        ENT_FGS = 24,
        /// <summary>
        /// 门店 + BP + MCS远程管理
        /// </summary>
        ENT_FGS_BP = 25,
        /// <summary>
        /// 门店 + BP + MRP + MCS远程管理
        /// </summary>
        ENT_FGS_PMC = 26,
        /// <summary>
        /// 门店 + BP + MRP + MES + MCS远程管理
        /// </summary>
        ENT_FGS_PMC_GMM = 27,
        /// <summary>
        /// 门店 + 门店MCS代理
        /// </summary>
        ENT_AGENT = 28,
        ENT_OUT = 29,
        #endregion

        #region 标准版系统
        /// <summary>
        /// 标准版系统
        /// </summary>
        STD = 30,
        /// <summary>
        /// 门店 + BP系统
        /// </summary>
        STD_BP = 31,
        /// <summary>
        /// 门店 + BP + MRP   系统
        /// </summary>
        STD_PMC = 32,
        /// <summary>
        /// 门店+ BP + MRP + MES  系统
        /// </summary>
        STD_PMC_GMM = 33,
        /// <summary>
        /// 门店 + MCS远程管理
        /// </summary>
        STD_FGS = 34,
        /// <summary>
        /// 门店+ BP  + MCS远程管理
        /// </summary>
        STD_FGS_BP = 35,
        /// <summary>
        /// 门店 + BP  + MRP + MCS远程管理
        /// </summary>
        STD_FGS_PMC = 36,
        /// <summary>
        /// 门店+ BP  + MRP + MES + MCS远程管理
        /// </summary>
        STD_FGS_PMC_GMM = 37,
        /// <summary>
        /// 门店 + 门店MCS代理
        /// </summary>
        STD_AGENT = 38,
        /// <summary>
        /// This ends the last family of ten. POS follows at 40 and is the only version whose code
        /// IsVersion reads from position 16.
        /// </summary>
        STD_OUT = 39,
        #endregion

        #region 收银机系统
        /// <summary>
        /// 收银机系统
        /// </summary>
        POS = 40,
        #endregion

        #region 零售期货系统
        /// <summary>
        /// 零售期货系统
        /// </summary>
        FTRADE = 41,
        #endregion

        #region 复合式 MRP 系统

        /// <summary>
        /// 复合式 MRP 系统
        /// </summary>
        PMC_BASE = 42,
        /// <summary>
        /// 复合式 MRP 系统 + BP
        /// </summary>
        PMC_FULL = 43,
        /// <summary>
        /// MES 系统
        /// </summary>
        GMM = 44,
        #endregion

        #region MRPII
        /// <summary>
        /// MRPII系统
        /// </summary>
        MRPII = 45,
        #endregion

        #region RETAIL
        /// <summary>
        /// RETAIL系统
        /// </summary>
        RETAIL = 46,
        #endregion

        #region 多点远程销售系统
        /// <summary>
        /// 多点远程销售系统
        /// </summary>
        BATCH = 47
        #endregion
    }

    /// <summary>
    /// 可选的扩展功能版本
    /// </summary>
    public enum ExtVersionEnum
    {
        /// <summary>
        /// 掌上征途模式
        /// </summary>
        SmartPos = 1,
        /// <summary>
        /// VIP管理
        /// </summary>
        Vip = 2
    }
}
