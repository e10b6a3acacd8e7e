/*
 * Formats a byte count in the largest unit it strictly exceeds, from KB up to TB, rounded up;
 * negative counts give an empty string.
 */
using System;

namespace CSharp.Library.Extensions
{
    public static class LongExtension
    {
        public static string FormatBytesToHumanReadable(this long bytes)
        {
            if (bytes > (1024L * 1024L * 1024L* 1024L))
            {
                decimal number = Math.Ceiling((decimal)bytes / (1024L * 1024L * 1024L * 1024L));
                return number.ToString("#,### TB");
            }
            if (bytes > (1024L * 1024L * 1024L))
            {
                decimal number = Math.Ceiling((decimal)bytes / (1024L * 1024L * 1024L));
                return number.ToString("#,### GB");
            }
            if (bytes > (1024L * 1024L))
            {
                decimal number = Math.Ceiling((decimal)bytes / (1024L * 1024L));
                return number.ToString("#,### MB");
            }
            // Counts from 1 byte up to exactly 1 MB are shown in KB: 1536 gives "2 KB", 1 gives "1
            // KB", and 1048576 gives "1,024 KB".
            if (bytes >= 1)
            {
                return Math.Ceiling((decimal)bytes / 1024L).ToString("#,### KB");
            }
            if (bytes < 0)
            {
                return "";
            }
            // Only zero reaches here, giving "0 B", because "#,##0" keeps the zero digit.
            return bytes.ToString("#,##0 B");
        }
    }
}
