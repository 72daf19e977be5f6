/*
 * Checks that game detection finds the install folder through an uninstall registry entry, and how
 * registry reads report a missing node or value; each test's constructor seeds that entry first.
 */
using System.IO;
using WelvoNia.Common.Models;
using WelvoNia.Common.Utils;
using Xunit;

namespace WelvoNia.Tests
{
    public class GameDetectionTests
    {
        private const string UninstallNode = @"Microsoft\Windows\CurrentVersion\Uninstall\DG0-PlanetSide 2";

        /// <summary>
        /// The trailing separator makes this the exact string expected as the folder part of the
        /// uninstaller path.
        /// </summary>
        public static readonly string GameFolder =
            Path.Combine(Path.GetTempPath(), "WelvoNia.Tests.Game") + Path.DirectorySeparatorChar;

        /// <summary>
        /// GameInfoModel reads the registry once, when its type is initialised, so every test class
        /// that reaches it seeds the key first, in its constructor.
        /// </summary>
        internal static void SeedGame()
        {
            Directory.CreateDirectory(GameFolder);
            // The test expects GameLocation to be the folder part of this value, so GameFolder +
            // "Uninstaller.exe" should yield GameFolder.
            RegeditUtil.AddItem(UninstallNode, "UninstallString", GameFolder + "Uninstaller.exe");
        }

        public GameDetectionTests()
        {
            SeedGame();
        }

        [Fact]
        public void GameInfoModel_FindsTheFolderOfTheUninstaller()
        {
            Assert.Equal(GameFolder, GameInfoModel.GameLocation);
            Assert.True(GameInfoModel.IsInstalled());
        }

        [Fact]
        public void RegeditUtil_GivesNullForAMissingNodeAndEmptyForAMissingValue()
        {
            Assert.Null(RegeditUtil.GetData(@"WelvoNia.Tests\NoSuchNode", "UninstallString"));
            // The node exists here, so only the value is missing, which should give an empty
            // string rather than null.
            Assert.Equal("", RegeditUtil.GetData(UninstallNode, "NoSuchValue"));
        }
    }
}
