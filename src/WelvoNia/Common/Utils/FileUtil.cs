/*
 * Copies file contents onto destination paths, and uses that to add or strip a file-name suffix
 * across one directory's files. The originals stay in place.
 */
using System.IO;
using System.Threading.Tasks;

namespace WelvoNia.Common.Utils
{
    public class FileUtil
    {
        public static async Task ReplaceFileAsync(string source, string destination)
        {
            try
            {
                // FileMode.Create truncates an existing destination. A missing source or folder is
                // swallowed and leaves nothing written; other I/O errors propagate.
                using var readFileStream = new FileStream(source, FileMode.Open, FileAccess.Read);
                using var writeFileStream = new FileStream(destination, FileMode.Create);
                await readFileStream.CopyToAsync(writeFileStream);
            }
            catch (FileNotFoundException)
            {
                // just ignored source file not found
            }
            catch (DirectoryNotFoundException)
            {
                // file folder not found
            }
        }

        public static async Task AddSuffixToFilesAsync(string path, string suffix)
        {
            // Only top-level files are visited. With suffix bak, a.dat gets a copy named
            // a.dat.bak.
            foreach (var filePath in Directory.GetFiles(path))
            {
                if (!filePath.EndsWith("." + suffix))
                {
                    await ReplaceFileAsync(filePath, filePath + "." + suffix);
                }
            }
        }

        public static async Task RemoveSuffixFromFilesAsync(string path, string suffix)
        {
            foreach (var filePath in Directory.GetFiles(path))
            {
                if (filePath.EndsWith("." + suffix))
                {
                    // This drops the suffix and its dot: for a.dat.bak with suffix bak, 9 - 3 - 1
                    // leaves 5 characters, a.dat.
                    var sourcePath = filePath.Remove(filePath.Length - suffix.Length - 1);
                    await ReplaceFileAsync(filePath, sourcePath);
                }
            }
        }
    }
}
