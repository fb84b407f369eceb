using System.Runtime.Serialization;

namespace Lorvator.ActionPoint.Forms {

	/// <summary>
	/// Configurations for use in PresentationSetup form
	/// </summary>
	[DataContract]
	public class PresentationSetupConfiguration {
		/// <summary>
		/// Constructor with setting the hidden tabs white list to none
		/// </summary>
		public PresentationSetupConfiguration() {
			// DataContract deserialization does not run constructors, so this default applies only
			// to instances created in code, not to deserialized ones.
			HiddenTabs = PresentationSetupTabs.None;
		}
		/// <summary>
		/// White list hidden tabs property
		/// </summary>
		[DataMember]
		public PresentationSetupTabs HiddenTabs { get; set; }
	}
}
