/*
 * Reports whether processes with fixed names are running on the local machine. Each check passes
 * when the name lookup finds at least one process; the names omit .exe, as GetProcessesByName
 * expects.
 */
using System.Diagnostics;

namespace WelvoNia.Common.Utils
{
    public static class ProcessUtil
    {
        public static bool IsPlanetsideLauncherExist()
        {
            return Process.GetProcessesByName("LaunchPad").Length != 0;
        }

        public static bool IsBattleEyeExist()
        {
            return Process.GetProcessesByName("PlanetSide2_x64_BE").Length != 0;
        }

        public static bool IsPlanetsideExist()
        {
            return Process.GetProcessesByName("PlanetSide2_x64").Length != 0;
        }

        public static bool IsSteamExist()
        {
            return Process.GetProcessesByName("steam").Length != 0;
        }
    }
}
