// Stand-in for the Synapse service, which commands the devices and can't be had here: a profile as the service hands it out.
namespace Contract.Common
{
    using System.Collections.Generic;

    /// <summary>
    /// A device profile.
    /// </summary>
    public class Profile
    {
        /// <summary>
        /// Gets or sets the id of the profile.
        /// </summary>
        public int ProfileId { get; set; }

        /// <summary>
        /// Gets or sets the name of the profile; string.Empty when there is no profile.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the sensitivity (DPI) stages of the profile.
        /// </summary>
        public List<int> SensitivityStages { get; set; } = new List<int>();
    }
}
