/*
 * Checks whether a file's SHA-1 digest matches an expected hex string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WelvoNia.Common.Utils
{
    public class HashUtil
    {
        public static bool CheckFileSha1(string dest, string sha1)
        {
            // Empty strings count as null and throw NullReferenceException; a missing file throws
            // before any hashing.
            if (dest == null ||
                0 >= dest.Length)
            {
                throw new NullReferenceException("file dest is null");
            }
            if (!File.Exists(dest))
            {
                throw new FileNotFoundException();
            }
            if (sha1 == null ||
                0 >= sha1.Length)
            {
                throw new NullReferenceException("sha1 is null");
            }
            using var fs = new FileStream(dest, FileMode.Open, FileAccess.Read);
            using var sha1Obj = SHA1.Create();
            var hashBytes = sha1Obj.ComputeHash(fs);
            var builder = new StringBuilder();
            foreach (var t in hashBytes)
            {
                // Each byte becomes two lowercase hex digits, so the 20-byte digest gives 40
                // characters.
                builder.Append(t.ToString("x2"));
            }
            // Both sides are trimmed and lowercased, so uppercase or space-padded expected values
            // still match.
            var targetSHA1 = sha1.Trim().ToLower();
            var fileSHA1 = builder.ToString().Trim().ToLower();
            return string.Compare(targetSHA1, fileSHA1) == 0;
        }
    }
}
