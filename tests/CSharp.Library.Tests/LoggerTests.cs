using System;
using System.IO;
using CSharp.Library.Enums;
using CSharp.Library.Log;
using Xunit;

namespace CSharp.Library.Tests
{
    // App.config: <log filter="Warning" name="tests" path="logs" />. The folder is made
    // here first, so that Logger does not reach its Windows-only ACL calls.
    public class LoggerTests
    {
        public LoggerTests()
        {
            Directory.CreateDirectory("logs");
        }

        [Fact]
        public void LoggerTakesItsSettingsFromTheConfigSection()
        {
            var logger = new Logger("x");

            Assert.Equal(LogFilter.Warning, logger.LogType);
            Assert.Equal("x", logger.Name);
            Assert.Equal("tests", Logger.Instance.Name);
        }

        [Fact]
        public void MessageAboveTheFilterWritesNothing()
        {
            new Logger("quiet").LogTrace(LogFilter.Debug, "not written {0}", 1);

            Assert.Empty(Directory.GetFiles("logs", "quiet_*"));
        }

        [Fact]
        public void EmptyNameIsRefused()
        {
            Assert.Throws<ArgumentException>(() => new Logger(""));
        }
    }
}
