/*
 * Bundles a database session, a set of asset ids and a software title into one mutable object,
 * filled through plain get/set properties; no property checks or copies the value it is given.
 */
using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM.SoftwareLicensing;

namespace BrariVan.Business.SoftwareLicensing
{
	/// <summary>
	/// Command arguments for CommandAssignLicense and CommandRevokeLicense
	/// </summary>
	public class AssignRevokeLicenseCommandArgs
	{
		#region private fields
		private DBSession _dbSession;
		private int[] _assetIds;
		private SoftwareTitle _title;
		#endregion

		#region Getter/Setter
		/// <summary>
		/// DB Connection
		/// </summary>
		public DBSession DbSession
		{
			get { return _dbSession; }
			set { _dbSession = value; }
		}

		/// <summary>
		/// The setter keeps the array reference as given, so later changes the caller makes to it
		/// show through here; null and empty arrays are accepted.
		/// </summary>
		public int[] AssetIds
		{
			get { return _assetIds; }
			set { _assetIds = value; }
		}

		public SoftwareTitle Title
		{
			get { return _title; }
			set { _title = value; }
		}
		#endregion

	}
}
