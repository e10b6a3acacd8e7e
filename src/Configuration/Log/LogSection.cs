using System.Configuration;
using CSharp.Library.Enums;

namespace CSharp.Library.Configuration.Log
{
    /// <summary>
    /// The <c>log</c> section of the application's config file.
    /// </summary>
    public class LogSection : ConfigurationSection
    {
        /// <summary>
        /// Gets the section from the application's config file, or null when it has none.
        /// </summary>
        public static LogSection Config
        {
            get { return ConfigurationManager.GetSection("log") as LogSection; }
        }

        [ConfigurationProperty("filter")]
        public LogFilter Filter
        {
            get { return (LogFilter)this["filter"]; }
        }

        [ConfigurationProperty("name")]
        public string Name
        {
            get { return (string)this["name"]; }
        }

        [ConfigurationProperty("path")]
        public string Path
        {
            get { return (string)this["path"]; }
        }
    }
}
