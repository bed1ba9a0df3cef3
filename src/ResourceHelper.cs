using System.Resources;

namespace Torvoza.Authorization.Package
{
    /// <summary>
    /// 读取程序包的字符串资源
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// 获取功能描述
        /// </summary>
        /// <param name="featureID">功能编号</param>
        /// <returns>功能描述，没有该功能时为null</returns>
        public static string GetFeatureDescription(int featureID)
        {
            // Entries are keyed by the FeatureEnum name; a number outside the enum gives its digits,
            // which have no entry.
            return ResourceHelper.resourceManager.GetString(((FeatureEnum)featureID).ToString());
        }

        #region Field
        /// <summary>
        /// 资源管理器
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("Torvoza.Authorization.Package.Resources", typeof(ResourceHelper).Assembly);
        #endregion
    }
}
