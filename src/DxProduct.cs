/*
 * Holds one product entry for the installer UI. Name, display name, image name, registration
 * state, disabled state and message are fixed at construction. Description, includes, size,
 * install state, sort order, suite flags, children and tag can be set later.
 */
using System.Windows;
using WPF = InstallerWPFUI;

namespace InstallerWPFUI
{
	public class DxProduct
	{
		private string name;
		private string displayName;
		private bool? isRegistered;
		private bool isDisabled;
		private bool? isInstalled;
		private string disabledMessage;
		private string description;
		private string[] includes;
		private string size;
		private object tag;

		private string imageName;
		private bool update;

		public int SortIndex { get; set; }
		public bool IsSuite { get; set; }
		public bool IsPhantom { get; set; }

		public string[] Childs { get; set; }
		public bool Update
		{
			get { return update; }
			set { update = value; }
		}
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}
		public string Name
		{
			get { return name; }
		}
		public string DisplayName
		{
			get { return displayName; }
		}
		public string Description
		{
			get { return description; }
			set { description = value; }
		}
		public string[] Includes
		{
			get { return includes; }
			set { includes = value; }
		}
		public string Size
		{
			get { return size; }
			set { size = value; }
		}
		public string ImageName
		{
			get { return imageName; }
		}
		public bool IsDisabled
		{
			get { return isDisabled; }
		}
		public string DisabledMessage
		{
			get
			{
				return disabledMessage;
			}
		}
		public bool? IsRegistered
		{
			get { return isRegistered; }
		}
		public bool? IsInstalled
		{
			get
			{
				return isInstalled;
			}
			set
			{
				isInstalled = value;
			}
		}

        /// <summary>
        /// Set only by the constructor; false unless the caller passes true.
        /// </summary>
        public bool UncheckedByDefault
        {
            get;
            private set;
        }

		/// <summary>
		/// Properties not taken here keep their defaults: null strings, arrays and tag, false flags
		/// and SortIndex 0.
		/// </summary>
		public DxProduct(string name, string displayName, string imageName, bool? isRegistered, bool isDisabled, string disabledMessage, bool uncheckedByDefault=false)
		{
			this.name = name;
			this.displayName = displayName;
			this.imageName = imageName;
			this.isDisabled = isDisabled;
			this.isRegistered = isRegistered;
			// Install state stays null until a caller sets IsInstalled.
			this.isInstalled = null;
			this.disabledMessage = disabledMessage;
            this.UncheckedByDefault = uncheckedByDefault;
		}
	}
}
