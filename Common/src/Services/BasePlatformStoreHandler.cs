using System;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Services
{
	/// <summary>
	/// An abstract base for a mobile platform store handler.
	/// </summary>
	public abstract class BasePlatformStoreHandler : IPlatformStoreHandler
	{
		/// <summary>
		/// Gets a value indicating whether should override.
		/// </summary>
		/// <value>
		/// <c>true</c> if should override; otherwise, <c>false</c>.
		/// </value>
		public bool ShouldOverride { get; set; }

		/// <summary>
		/// Gets the look up URL string for the mobile platform.
		/// </summary>
		/// <value>
		/// The look up URL for the mobile platform.
		/// </value>
		public abstract string LookupStoreUrl { get; }

		/// <summary>
		/// Gets or sets the look up identifier for the mobile platform.
		/// </summary>
		/// <value>
		/// The look up identifier.
		/// </value>
		public string LookupIdentifier { get; set; }

		/// <summary>
		/// Gets the store link URL string for the mobile platform.
		/// </summary>
		/// <value>
		/// The store link URL for the mobile platform.
		/// </value>
		public abstract string StoreLinkUrl { get; }

		/// <summary>
		/// Gets or sets the store link identifier for the mobile platform.
		/// </summary>
		/// <value>
		/// The store link identifier.
		/// </value>
		public string StoreLinkIdentifier { get; set; }

		/// <summary>
		/// Gets a value indicating whether a new version of the app is available, comparing passed in current version
		/// with version in the store.
		/// </summary>
		/// <param name="currentVersion">The current version.</param>
		/// <returns><c>true</c> if store version is greater, <c>false</c> if current or higher.</returns>
		public abstract Task<bool> NewVersionAvailable(string currentVersion);

		/// <summary>
		/// Compares at most the first three numeric parts. For example, store "2.4.1" against
		/// current "2.3.9" gives true.
		/// </summary>
		protected bool StoreVersionIsNewer(string storeVersion, string currentVersion)
		{
			var currentAppVersionParts = VersionParts(currentVersion);
			var storeAppVersionParts = VersionParts(storeVersion);
			var numCurrentParts = currentAppVersionParts.Count();
			var numStoreParts = storeAppVersionParts.Count();
			int myVPIndex = 0;
			int appsVPIndex = 0;

			for(int i = 0; i < 3; i++)
			{
				// Stops at the shorter version, so "2.4" against "2.4.1" counts as not newer.
				if(numCurrentParts <= i || numStoreParts <= i)
				{
					break;
				}

				myVPIndex = currentAppVersionParts[i];
				appsVPIndex = storeAppVersionParts[i];

				if(myVPIndex != appsVPIndex)
				{
					if(myVPIndex < appsVPIndex)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
			}

			// Equal versions, or a version that could not be parsed, are treated as not newer.
			return false;
		}

		protected int[] VersionParts(string version)
		{
			try
			{
				// Only the text before the first space is read, so "1.2.3 (45)" gives [1, 2, 3].
				return version.Trim()
				.Split(' ').First()
				.Split('.')
				.Select(x => int.Parse(x))
				.ToArray();
			}
			catch { }
			
			// Any non-numeric part, or null input, gives an empty array.
			return new int[0];
		}
	}
}
