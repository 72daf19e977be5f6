/*
 * Reads the uninstall string from the current user's registry once, at type initialization, and
 * strips the uninstaller file name to get the install folder.
 */
using WelvoNia.Common.Utils;
using System.IO;

namespace WelvoNia.Common.Models
{
    public static class GameInfoModel
    {
        private static readonly string GamePathReg =
            (string)RegeditUtil.GetData(@"Microsoft\Windows\CurrentVersion\Uninstall\DG0-PlanetSide 2",
                "UninstallString");

        /// <summary>
        /// This relies on GamePathReg being declared above it, because static fields initialize in
        /// textual order.
        /// </summary>
        public static readonly string GameLocation = GamePathReg?.Replace("Uninstaller.exe", "");

        public static bool IsInstalled()
        {
            if (GamePathReg == null)
            {
                return false;
            }

            return Directory.Exists(GamePathReg.Replace("Uninstaller.exe", ""));
        }
    }
}
