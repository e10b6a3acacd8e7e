/*
 * Tests three general extensions: byte-size formatting, the JSON minimum date and deep cloning by
 * serialization. The byte cases run under the invariant culture so the thousands separator is a
 * comma. The finally block restores the thread's culture for later tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using CSharp.Library.Extensions;
using Xunit;

namespace CSharp.Library.Tests
{
    public class ExtensionTests
    {
        /// <summary>
        /// Marked Serializable so the whole Node graph, including Children, can go through the
        /// serializer.
        /// </summary>
        [Serializable]
        private class Node
        {
            public string Name;
            public List<Node> Children = new List<Node>();
        }

        /// <summary>
        /// Each band rounds up: 1 byte shows as 1 KB, exactly 1024 KB stays in KB, and one byte
        /// more, 1,048,577 bytes, moves to MB and rounds up to 2. Likewise 3 TB plus 1 byte shows 4
        /// TB. A negative size is expected to yield an empty result.
        /// </summary>
        [Theory]
        [InlineData(0L, "0 B")]
        [InlineData(1L, "1 KB")]
        [InlineData(1024L * 1024L, "1,024 KB")]
        [InlineData(1024L * 1024L + 1L, "2 MB")]
        [InlineData(5L * 1024L * 1024L * 1024L, "5 GB")]
        [InlineData(3L * 1024L * 1024L * 1024L * 1024L + 1L, "4 TB")]
        [InlineData(-1L, "")]
        public void FormatBytesToHumanReadableRoundsUpWithinItsBand(long bytes, string expected)
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal(expected, bytes.FormatBytesToHumanReadable());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void JsonMinValueIsTheUnixEpoch()
        {
            // The receiver's own value is expected not to matter; the result is fixed at midnight
            // on 1 January 1970.
            Assert.Equal(new DateTime(1970, 1, 1), DateTime.Now.JsonMinValue());
        }

        [Fact]
        public void CloneBySerializeCopiesTheWholeGraph()
        {
            var root = new Node { Name = "root" };
            root.Children.Add(new Node { Name = "child" });

            var clone = root.CloneBySerialize();

            Assert.NotSame(root, clone);
            // The child must be a new object too, which shows the copy is deep rather than
            // member-wise.
            Assert.NotSame(root.Children[0], clone.Children[0]);
            Assert.Equal("root", clone.Name);
            Assert.Equal("child", clone.Children[0].Name);
        }
    }
}
