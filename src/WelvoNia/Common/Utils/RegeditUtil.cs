/*
 * Reads and writes values under the current user's SOFTWARE registry key, which is opened writable
 * once and shared by every call.
 */
using Microsoft.Win32;

namespace WelvoNia.Common.Utils
{
    public static class RegeditUtil
    {
        private const string SubKey = "SOFTWARE";
        private static readonly RegistryKey Software;

        static RegeditUtil()
        {
            Software = Registry.CurrentUser.OpenSubKey(SubKey, true);
        }

        public static object GetData(string node, string name)
        {
            using var nodeKey = Software.OpenSubKey(node, true);
            // Returns null when the subkey is missing, and an empty string when only the value is
            // missing.
            return nodeKey?.GetValue(name, "");
        }
        
        public static void AddItem(string node, string name, object value)
        {
            using var newNode = Software.CreateSubKey(node);
            newNode?.SetValue(name, value);
        }
    }
}
