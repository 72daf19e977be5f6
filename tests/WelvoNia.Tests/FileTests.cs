/*
 * Tests FileUtil's suffix backup and restore, its handling of a missing copy source, and
 * HashUtil's SHA-1 digest check. All of them run inside a fresh folder under the temp path.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using WelvoNia.Common.Utils;
using Xunit;

namespace WelvoNia.Tests
{
    public class FileTests : IDisposable
    {
        // The folder's own path holds the suffix, which must not count as a backed-up file.
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "bak", "Locale");

        public FileTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            // This goes up two levels to the GUID folder, so the bak and Locale folders are
            // removed as well.
            Directory.Delete(Path.GetDirectoryName(Path.GetDirectoryName(_folder)), true);
        }

        [Fact]
        public async Task Suffix_AddedThenRemoved_RestoresNamesAndContents()
        {
            var file = Path.Combine(_folder, "a.txt");
            File.WriteAllText(file, "original");

            // After this call, the original contents are in a.txt.bak.
            await FileUtil.AddSuffixToFilesAsync(_folder, "bak");
            Assert.Equal("original", File.ReadAllText(file + ".bak"));

            File.WriteAllText(file, "replaced");
            // Restoring overwrites the changed a.txt with the .bak contents. The final listing
            // shows that the .bak file is left in place.
            await FileUtil.RemoveSuffixFromFilesAsync(_folder, "bak");

            Assert.Equal("original", File.ReadAllText(file));
            // The names are sorted because Directory.GetFiles gives no guaranteed order, and a.txt
            // sorts before a.txt.bak.
            Assert.Equal(new[] { file, file + ".bak" }, Directory.GetFiles(_folder).OrderBy(name => name));
        }

        [Fact]
        public async Task ReplaceFile_SkipsAMissingSource()
        {
            await FileUtil.ReplaceFileAsync(Path.Combine(_folder, "missing"), Path.Combine(_folder, "copy"));

            // A missing source raises nothing and creates no target file.
            Assert.Empty(Directory.GetFiles(_folder));
        }

        [Fact]
        public void CheckFileSha1_ComparesTheDigestAndRefusesMissingInput()
        {
            var file = Path.Combine(_folder, "abc");
            File.WriteAllText(file, "abc", Encoding.ASCII);

            // Another reader holds the file and shares reading only, as with a read-only file.
            using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                // The expected digest is accepted with surrounding spaces and in upper case.
                Assert.True(HashUtil.CheckFileSha1(file, " A9993E364706816ABA3E25717850C26C9CD0D89D "));
            }
            Assert.False(HashUtil.CheckFileSha1(file, "0000000000000000000000000000000000000000"));
            // A missing file throws instead of returning false.
            Assert.Throws<FileNotFoundException>(() => HashUtil.CheckFileSha1(file + ".missing", "a9993e"));
            Assert.Throws<NullReferenceException>(() => HashUtil.CheckFileSha1(file, ""));
        }
    }
}
