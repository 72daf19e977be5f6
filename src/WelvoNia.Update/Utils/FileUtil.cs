/*
 * Creates Windows .lnk shortcuts through the shell's COM link object, rejecting null or empty
 * source and destination paths.
 */
namespace WelvoNia.Update.Utils
{
    public static class FileUtil
    {
        public static void CreateShortcut(string sourceFile, string destinationFile, string description)
        {
            if (sourceFile == null || sourceFile.Length == 0)
            {
                throw new ArgumentNullException("source file path is null.");
            }
            if (destinationFile == null || destinationFile.Length == 0)
            {
                throw new ArgumentNullException("destination file path is null.");
            }

            // The shortcut's working directory is the folder of the target, and Save writes the
            // link file to destinationFile.
            var shortCut = (IShellLink)(new ShellLink());
            shortCut.SetDescription(description);
            shortCut.SetPath(sourceFile);
            shortCut.SetWorkingDirectory(Path.GetDirectoryName(sourceFile)!);
            ((System.Runtime.InteropServices.ComTypes.IPersistFile)shortCut).Save(destinationFile, false);
        }
    }
}
