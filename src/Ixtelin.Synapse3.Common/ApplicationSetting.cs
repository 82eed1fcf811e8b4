namespace Ixtelin.Synapse3.Common
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The application's settings, shared by all pages.
    /// </summary>
    public class ApplicationSetting
    {
        /// <summary>
        /// Built eagerly once; with the private constructor, GetApplicationSettingInstance is the
        /// only way to reach it.
        /// </summary>
        private static readonly ApplicationSetting Instance = new ApplicationSetting();

        private ApplicationSetting()
        {
        }

        /// <summary>
        /// Gets or sets the device the application works on; the host sets it.
        /// </summary>
        public DeviceInfo CurrentDevice { get; set; }

        /// <summary>
        /// Gets or sets the culture of the strings.
        /// </summary>
        public string CurrentCulture { get; set; } = "en-US";

        /// <summary>
        /// Gets the English strings.
        /// </summary>
        public Dictionary<string, string> EnglishDictionary
        {
            get
            {
                // Rereads the file on every get; nothing is cached.
                return ReadStrings("en-US");
            }
        }

        /// <summary>
        /// Gets the strings of the current culture.
        /// </summary>
        public Dictionary<string, string> OthersDictionary
        {
            get
            {
                // Reads the file of CurrentCulture at the time of the get, so a culture change
                // takes effect on the next read.
                return ReadStrings(this.CurrentCulture);
            }
        }

        /// <summary>
        /// Gets the shared instance.
        /// </summary>
        /// <returns>The settings.</returns>
        public static ApplicationSetting GetApplicationSettingInstance()
        {
            return Instance;
        }

        /// <summary>
        /// Reads the Key=Value lines of the culture's string file beside the application.
        /// </summary>
        private static Dictionary<string, string> ReadStrings(string culture)
        {
            // Split with count 2 keeps later '=' in the value ("a=b=c" gives key "a", value
            // "b=c"). A line without '=', even an empty one, throws IndexOutOfRangeException; a
            // repeated key throws ArgumentException; a missing file throws.
            return File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Strings", culture + ".txt"))
                .Select(line => line.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair[1]);
        }
    }
}
