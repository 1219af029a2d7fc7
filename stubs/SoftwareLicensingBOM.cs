// Stand-in for the product's software licensing business objects (BrariVan.Core.BOM.SoftwareLicensing),
// which can't be had here: plain data holders, each collection a list of its item type.
using System;
using System.Collections.Generic;

using BrariVan.Core.Security;

namespace BrariVan.Core.BOM.SoftwareLicensing
{
	#region Titles and licenses

	public class SoftwareTitle : NamedObject
	{
		private bool _active = true;
		private SoftwareLicenseCollection _licenses = new SoftwareLicenseCollection();
		private ProductRelationshipCollection _products = new ProductRelationshipCollection();
		private FileRelationshipCollection _files = new FileRelationshipCollection();
		private ProgramRelationshipCollection _programs = new ProgramRelationshipCollection();
		private AssetRelationshipCollection _assets = new AssetRelationshipCollection();

		public int PublisherId { get; set; }

		/// <summary>
		/// A retired title is not active.
		/// </summary>
		public bool Active
		{
			get { return this._active; }
			set { this._active = value; }
		}

		/// <summary>
		/// The name of the user holding the title's lock, or null.
		/// </summary>
		public string LockedBy { get; set; }

		public int CriticalUsagePercent { get; set; }

		public SoftwareLicenseCollection Licenses
		{
			get { return this._licenses; }
		}

		/// <summary>
		/// The title's master items.
		/// </summary>
		public ProductRelationshipCollection Products
		{
			get { return this._products; }
		}

		public FileRelationshipCollection Files
		{
			get { return this._files; }
		}

		public ProgramRelationshipCollection Programs
		{
			get { return this._programs; }
		}

		/// <summary>
		/// Assets added straight to a license of the title.
		/// </summary>
		public AssetRelationshipCollection Assets
		{
			get { return this._assets; }
		}

		public int ValidLicenseCount { get; set; }

		public int AssociatedAssetCount { get; set; }

		public int UsagePercent { get; set; }

		public bool OverUsed { get; set; }
	}

	public class SoftwareLicense : BusinessObject
	{
		private AssociatedAssetCollection _associatedAssets = new AssociatedAssetCollection();

		public int SoftwareTitleId { get; set; }
		public string Description { get; set; }
		public int LicenseCount { get; set; }
		public string PurchaseOrderNumber { get; set; }
		public DateTime? ExpirationDate { get; set; }
		public int StatusId { get; set; }
		public int TypeId { get; set; }
		public int SourceTypeId { get; set; }
		public int OriginId { get; set; }
		public bool Retired { get; set; }

		/// <summary>
		/// The license this one was upgraded from, or 0.
		/// </summary>
		public int ParentLicenseId { get; set; }
		public bool Expired { get; set; }
		public bool PendingExpiration { get; set; }

		public AssociatedAssetCollection AssociatedAssets
		{
			get { return this._associatedAssets; }
		}
	}

	public class AssociatedAsset
	{
		public int AssetId { get; set; }
	}

	/// <summary>
	/// An asset as a title sees it, and the id of the title's license it holds (0: none).
	/// </summary>
	public class AssetRepresentation
	{
		public int AssetId { get; set; }
		public int SoftwareLicenseId { get; set; }
	}

	public class SoftwareTitleCollection : List<SoftwareTitle> { }
	public class SoftwareLicenseCollection : List<SoftwareLicense> { }
	public class AssociatedAssetCollection : List<AssociatedAsset> { }
	public class AssetRepresentationCollection : List<AssetRepresentation> { }

	#endregion

	#region Relationships

	public abstract class SoftwareTitleRelationship : BusinessObject
	{
		public int SoftwareTitleId { get; set; }
	}

	public class ProductRelationship : SoftwareTitleRelationship
	{
		public int MasterItemId { get; set; }
	}

	public class FileRelationship : SoftwareTitleRelationship
	{
		public int FileId { get; set; }
	}

	public class ProgramRelationship : SoftwareTitleRelationship
	{
		public int ProgramId { get; set; }
	}

	public class AssetRelationship : SoftwareTitleRelationship
	{
		public int AssetId { get; set; }
	}

	public class ProductRelationshipCollection : List<ProductRelationship> { }
	public class FileRelationshipCollection : List<FileRelationship> { }
	public class ProgramRelationshipCollection : List<ProgramRelationship> { }
	public class AssetRelationshipCollection : List<AssetRelationship> { }

	#endregion

	#region Lookups

	public class Publisher : NamedObject { }
	public class SoftwareLicenseStatus : NamedObject { }
	public class SoftwareLicenseType : NamedObject { }
	public class SoftwareLicenseSourceType : NamedObject { }
	public class SoftwareLicenseOrigin : NamedObject { }

	public class PublisherCollection : List<Publisher> { }
	public class SoftwareLicenseStatusCollection : List<SoftwareLicenseStatus> { }
	public class SoftwareLicenseTypeCollection : List<SoftwareLicenseType> { }
	public class SoftwareLicenseSourceTypeCollection : List<SoftwareLicenseSourceType> { }
	public class SoftwareLicenseOriginCollection : List<SoftwareLicenseOrigin> { }

	#endregion

	#region Infos

	/// <summary>
	/// The id and name of a title, license or lookup, light enough for lists.
	/// </summary>
	public abstract class Info
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}

	public class SoftwareTitleInfo : Info { }
	public class SoftwareLicenseInfo : Info { }
	public class PublisherInfo : Info { }
	public class SoftwareLicenseStatusInfo : Info { }
	public class SoftwareLicenseTypeInfo : Info { }
	public class SoftwareLicenseSourceTypeInfo : Info { }
	public class SoftwareLicenseOriginInfo : Info { }

	public class SoftwareTitleInfoCollection : List<SoftwareTitleInfo> { }
	public class PublisherInfoCollection : List<PublisherInfo> { }
	public class SoftwareLicenseStatusInfoCollection : List<SoftwareLicenseStatusInfo> { }
	public class SoftwareLicenseTypeInfoCollection : List<SoftwareLicenseTypeInfo> { }
	public class SoftwareLicenseSourceTypeInfoCollection : List<SoftwareLicenseSourceTypeInfo> { }
	public class SoftwareLicenseOriginInfoCollection : List<SoftwareLicenseOriginInfo> { }

	#endregion

	#region Permissions

	/// <summary>
	/// The permission flags the credentials hold on one title or license.
	/// </summary>
	public abstract class DataPermission
	{
		public int Id { get; set; }
		public SecurableDataPermission Permission { get; set; }
	}

	public class SoftwareTitlePermission : DataPermission { }
	public class SoftwareLicensePermission : DataPermission { }

	public class SoftwareTitlePermissionCollection : List<SoftwareTitlePermission> { }
	public class SoftwareLicensePermissionCollection : List<SoftwareLicensePermission> { }

	#endregion
}
