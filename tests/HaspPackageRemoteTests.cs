using System;
using System.Collections;
using System.Configuration;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

using Torvoza.Authorization.Interface;
using Torvoza.Authorization.Package;
using Torvoza.Authorization.Stubs;
using Xunit;

namespace Torvoza.Authorization.Tests
{
    /// <summary>
    /// Runs HaspPackage against the stand-in service, hosted in this process once for the whole
    /// run on the loopback port of ServiceURL.
    /// </summary>
    public class HaspPackageRemoteTests
    {
        /// <summary>
        /// A static constructor runs once per AppDomain, so the channel and the service type are
        /// registered a single time. Registering a second channel with the same name would throw.
        /// </summary>
        static HaspPackageRemoteTests()
        {
            Uri url = new Uri(ConfigurationManager.AppSettings["ServiceURL"]);
            IDictionary properties = new Hashtable { { "name", "HaspService" }, { "port", url.Port }, { "bindTo", "127.0.0.1" } };
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
            // The object URI is the URL path without its leading slash, so /Hasp becomes Hasp.
            // Singleton mode makes one HaspService instance answer every call.
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(HaspService), url.AbsolutePath.TrimStart('/'), WellKnownObjectMode.Singleton);
        }

        private static HaspPackage PosPackage()
        {
            return new HaspPackage(new LoginInfo { ID = "u01", FeatureID = (int)FeatureEnum.Pos });
        }

        [Fact]
        public void SessionCallsComeBackRefused()
        {
            HaspPackage package = PosPackage();

            Assert.Equal(HaspStatus.HaspNotFound, package.Login());
            Assert.Equal(HaspStatus.HaspNotFound, package.Accessing());
            Assert.Equal(HaspStatus.HaspNotFound, package.Logout());
        }

        [Fact]
        public void IsVersionReportsTheEditionReadsStatusAndFalse()
        {
            HaspPackage package = PosPackage();
            bool isVersion;

            Assert.Equal(HaspStatus.HaspNotFound, package.IsVersion(VersionEnum.DRP, out isVersion));
            Assert.False(isVersion);
            Assert.Equal(HaspStatus.HaspNotFound, package.IsVersion(VersionEnum.DRP, ExtVersionEnum.Vip, out isVersion));
            Assert.False(isVersion);
        }

        [Fact]
        public void AddOnAndMemoryReadsComeBackRefusedAndEmpty()
        {
            HaspPackage package = PosPackage();
            bool haveExtVersion;
            string text;

            Assert.Equal(HaspStatus.HaspNotFound, package.HaveExtVersion(ExtVersionEnum.SmartPos, out haveExtVersion));
            Assert.False(haveExtVersion);
            Assert.Equal(HaspStatus.HaspNotFound, package.GetMemoryText(0, 16, out text));
            Assert.Equal("", text);
        }

        [Fact]
        public void CheckUserIsRefused()
        {
            Assert.False(new HaspPackage().CheckUser("admin", "secret"));
        }

        [Fact]
        public void RefreshTimeIsTheServicesSetting()
        {
            // The service object lives in this process, so its ConfigurationManager lookup reads
            // this test run's RefreshTime setting, which the assertion expects to be 45.
            Assert.Equal(45, PosPackage().RefreshTime);
        }
    }
}
