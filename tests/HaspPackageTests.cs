using Torvoza.Authorization.Interface;
using Torvoza.Authorization.Package;
using Xunit;

namespace Torvoza.Authorization.Tests
{
    /// <summary>
    /// Checks what the HaspPackage constructor writes into its LoginInfo: a ClientID made of the
    /// user ID followed by the feature number, and a feature description taken from resources, or
    /// null where there is no entry.
    /// </summary>
    public class HaspPackageTests
    {
        [Fact]
        public void ConstructorGivesEachFeatureItsOwnClientIDAndDescription()
        {
            LoginInfo pos = new LoginInfo { ID = "u01", FeatureID = (int)FeatureEnum.Pos };
            LoginInfo agent = new LoginInfo { ID = "u01", FeatureID = (int)FeatureEnum.Agent };

            HaspPackage package = new HaspPackage(pos);
            // This package is built only for its effect on agent.
            new HaspPackage(agent);

            Assert.Same(pos, package.LoginInfo);
            // For user u01 and feature number 2, the expected ClientID is "u01" + "2" = "u012".
            Assert.Equal("u012", pos.ClientID);
            Assert.Equal("POS功能", pos.FeatureDescription);
            Assert.Equal("u013", agent.ClientID);
            Assert.Equal("管理维护功能", agent.FeatureDescription);
            Assert.Equal("tcp://localhost:8086/Hasp", package.ServiceURL);
        }

        [Fact]
        public void ConstructorLeavesDescriptionNullForFeatureWithoutEntry()
        {
            LoginInfo none = new LoginInfo { ID = "u01", FeatureID = (int)FeatureEnum.None };

            new HaspPackage(none);

            // The None feature gives "u010", and because it has no resource entry the description
            // stays null.
            Assert.Equal("u010", none.ClientID);
            Assert.Null(none.FeatureDescription);
        }
    }
}
