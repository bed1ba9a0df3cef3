/*
 * Shows a caller's use of the package from the command line. It parses the feature, edition and
 * add-on names from args, checks the user and password, then builds one HaspPackage from a
 * LoginInfo and runs login, access, edition and add-on checks, refresh time and logout in turn. It
 * prints each returned status and any out flag.
 */
using System;

using Torvoza.Authorization.Interface;
using Torvoza.Authorization.Package;

namespace Torvoza.Authorization.Example
{
    /// <summary>
    /// 示例：按调用方的方式使用加密锁验证程序包
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Example.exe USERID PASSWORD FEATURE EDITION ADDON
        /// </summary>
        public static void Main(string[] args)
        {
            // Enum.Parse is case-sensitive here and throws ArgumentException for a name the enum
            // lacks. Fewer than five args throws IndexOutOfRangeException before any call is made.
            FeatureEnum feature = (FeatureEnum)Enum.Parse(typeof(FeatureEnum), args[2]);
            VersionEnum edition = (VersionEnum)Enum.Parse(typeof(VersionEnum), args[3]);
            ExtVersionEnum addOn = (ExtVersionEnum)Enum.Parse(typeof(ExtVersionEnum), args[4]);
            bool result;

            // The user check uses a package built without LoginInfo, so it works before any login.
            Console.WriteLine("CheckUser: " + new HaspPackage().CheckUser(args[0], args[1]));

            LoginInfo loginInfo = new LoginInfo { ID = args[0], FeatureID = (int)feature };
            // The constructor writes ClientID and FeatureDescription back into this same LoginInfo
            // object, which is why the next line can print them.
            HaspPackage package = new HaspPackage(loginInfo);
            Console.WriteLine("ClientID: " + loginInfo.ClientID + ", FeatureDescription: " + loginInfo.FeatureDescription);

            Console.WriteLine("Login: " + package.Login());
            Console.WriteLine("Accessing: " + package.Accessing());
            // String concatenation evaluates left to right, so result is read only after IsVersion
            // has set it in this same expression.
            Console.WriteLine("IsVersion(" + edition + "): " + package.IsVersion(edition, out result) + ", " + result);
            Console.WriteLine("IsVersion(" + edition + ", " + addOn + "): " + package.IsVersion(edition, addOn, out result) + ", " + result);
            Console.WriteLine("HaveExtVersion(" + addOn + "): " + package.HaveExtVersion(addOn, out result) + ", " + result);
            Console.WriteLine("RefreshTime: " + package.RefreshTime);
            Console.WriteLine("Logout: " + package.Logout());
        }
    }
}
