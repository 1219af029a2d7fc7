/*
 * Wraps an ISoftwareLicensingSecureDelegator behind the SoftwareLicensing base type, forwarding
 * each title, license, publisher, lookup, search and handler operation to it with the
 * SecurityCredentials captured in OnInit added as the first argument. Results, out values and
 * exceptions from the delegator reach the caller unchanged, since the forwarders add no checks of
 * their own. The lifecycle methods pass OnRegister, OnReinit, OnRelease and OnDispose through to
 * the delegator, and Dispose then drops the delegator, credentials and observer. SecureDelegator
 * must be assigned, and OnInit called, before any forwarding method is used; otherwise the call
 * either throws or passes null credentials along.
 */
namespace BrariVan.Business.SoftwareLicensing
{
	using System;
	using System.Data;
	using System.Diagnostics;

	using BrariVan.Core.BOM;
	using BrariVan.Core.BOM.SoftwareLicensing;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;
	using BrariVan.Core.Search;
	using BrariVan.Framework.Component;
	using BrariVan.Utility.Common.Logging;

	/// <summary>
	/// DebuggerNonUserCode tells debuggers to treat the class as non-user code, so stepping into
	/// one of these one-line forwarders normally goes on into the delegator instead of stopping
	/// here.
	/// </summary>
	[DebuggerNonUserCode]
	public class SoftwareLicensingInterceptor : SoftwareLicensing
	{
		#region Member Variables

		/// <summary>
		/// Static, so all instances share it: while true, the next release failure is logged and
		/// the flag is cleared. A successful release sets it again. For example, three failed
		/// releases in a row, from any instances, give one warning; after a success, the next
		/// failure is logged again.
		/// </summary>
		private static Boolean _logOnReleaseError = true;
		/// <summary>
		/// Shared the same way for dispose failures; it is set again only when a non-null
		/// delegator's OnDispose returns normally, so disposing with no delegator leaves it as it
		/// was.
		/// </summary>
		private static Boolean _logOnDisposeError = true;
		/// <summary>
		/// Set by OnInit and cleared by Dispose; every delegator call receives this value, so
		/// before OnInit or after Dispose the delegator is handed null credentials.
		/// </summary>
		private SecurityCredentials _credentials = null;
		/// <summary>
		/// None of the forwarding methods test this for null, so calling one before a delegator is
		/// assigned, or after Dispose, throws a NullReferenceException.
		/// </summary>
		private ISoftwareLicensingSecureDelegator _secureDelegator = null;
		private AbstractSoftwareLicensingObserver _observer = null;

		/// <summary>
		/// Dispose clears the delegator through this setter; assigning a new delegator afterwards
		/// makes the forwarding methods usable again, though the credentials stay null until OnInit
		/// runs again.
		/// </summary>
		public ISoftwareLicensingSecureDelegator SecureDelegator
		{
			get { return this._secureDelegator; }
			set { this._secureDelegator = value; }
		}

		#endregion Member Variables

		/// <summary>
		/// Always reads as the fixed text "N/A"; the setter discards the value, so a caller that
		/// assigns a host and reads it back still gets "N/A".
		/// </summary>
		public override string Host
		{
			get { return "N/A"; }
			set { }
		}

		/// <summary>
		/// Always -1, with writes ignored like Host, so code that reads it must not treat the value
		/// as a usable port number.
		/// </summary>
		public override int Port
		{
			get { return -1; }
			set { }
		}

		#region SoftwareTitles

		/// <summary>
		/// Forwarding pattern used throughout: the arguments pass through unchanged, preceded by
		/// _credentials, and the delegator's return value comes back as is, including null if that
		/// is what it returns.
		/// </summary>
		public override SoftwareTitle GetSoftwareTitle(DBSession session, int id, bool lockSoftwareTitle)
		{
			return this.SecureDelegator.GetSoftwareTitle(_credentials, session, id, lockSoftwareTitle);
		}

		public override void DeleteSoftwareTitle(DBSession session, int softwareTitleId)
		{
			this.SecureDelegator.DeleteSoftwareTitle(_credentials, session, softwareTitleId);
		}

		/// <summary>
		/// The out collection is assigned directly by the delegator's call, so whatever the
		/// delegator puts there, including null, is what the caller receives.
		/// </summary>
		public override void BatchLockSoftwareTitles(DBSession session, IdCollection softwareTitleIds, out IdCollection failedToLockIds)
		{
			this.SecureDelegator.BatchLockSoftwareTitles(_credentials, session, softwareTitleIds, out failedToLockIds);
		}

		/// <summary>
		/// Mirrors the batch lock: the ids the delegator reports as not unlocked come back through
		/// the out parameter without any filtering here.
		/// </summary>
		public override void BatchUnLockSoftwareTitles(DBSession session, IdCollection softwareTitleIds, out IdCollection failedToUnlockIds)
		{
			this.SecureDelegator.BatchUnLockSoftwareTitles(_credentials, session, softwareTitleIds, out failedToUnlockIds);
		}

		/// <summary>
		/// The title goes to the delegator as given; this class neither locks it nor checks whether
		/// it is locked.
		/// </summary>
		public override void PersistSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle)
		{
			this.SecureDelegator.PersistSoftwareTitle(_credentials, session, lockedSoftwareTitle);
		}

		public override void RetireSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle)
		{
			this.SecureDelegator.RetireSoftwareTitle(_credentials, session, lockedSoftwareTitle);
		}

		/// <summary>
		/// The overloads taking an int id and those taking a SoftwareTitle are chosen by the static
		/// type of the second argument, and each forwards to the delegator overload with the same
		/// parameter types.
		/// </summary>
		public override void RetireSoftwareTitle(DBSession session, int softwareTitleId)
		{
			this.SecureDelegator.RetireSoftwareTitle(_credentials, session, softwareTitleId);
		}

		public override void AddMasterItemsToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection productIds)
		{
			this.SecureDelegator.AddMasterItemsToSoftwareTitle(_credentials, session, lockedSoftwareTitle, productIds);
		}

		public override void AddMasterItemsToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection productIds)
		{
			this.SecureDelegator.AddMasterItemsToSoftwareTitle(_credentials, session, softwareTitleId, productIds);
		}

		public override void RemoveMasterItemsFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, ProductRelationshipCollection products)
		{
			this.SecureDelegator.RemoveMasterItemsFromSoftwareTitle(_credentials, session, lockedSoftwareTitle, products);
		}

		public override void RemoveMasterItemsFromSoftwareTitle(DBSession session, int softwareTitleId, ProductRelationshipCollection products)
		{
			this.SecureDelegator.RemoveMasterItemsFromSoftwareTitle(_credentials, session, softwareTitleId, products);
		}

		public override void AddFilesToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection fileIds)
		{
			this.SecureDelegator.AddFilesToSoftwareTitle(_credentials, session, lockedSoftwareTitle, fileIds);
		}

		public override void AddFilesToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection fileIds)
		{
			this.SecureDelegator.AddFilesToSoftwareTitle(_credentials, session, softwareTitleId, fileIds);
		}

		public override void RemoveFilesFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, FileRelationshipCollection files)
		{
			this.SecureDelegator.RemoveFilesFromSoftwareTitle(_credentials, session, lockedSoftwareTitle, files);
		}

		public override void AddProgramsToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection programIds)
		{
			this.SecureDelegator.AddProgramsToSoftwareTitle(_credentials, session, lockedSoftwareTitle, programIds);
		}

		public override void AddProgramsToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection programIds)
		{
			this.SecureDelegator.AddProgramsToSoftwareTitle(_credentials, session, softwareTitleId, programIds);
		}

		public override void RemoveProgramsFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, ProgramRelationshipCollection programs)
		{
			this.SecureDelegator.RemoveProgramsFromSoftwareTitle(_credentials, session, lockedSoftwareTitle, programs);
		}

		/// <summary>
		/// Reads like this one return the delegator's collection object directly rather than a copy
		/// made here.
		/// </summary>
		public override SoftwareTitleCollection FindSoftwareTitlesAssociatedWithMasterItem(DBSession session, int masterItemId)
		{
			return this.SecureDelegator.FindSoftwareTitlesAssociatedWithMasterItem(_credentials, session, masterItemId);
		}

		public override SoftwareTitleCollection GetAllActiveSoftwareTitles(DBSession session)
		{
			return this.SecureDelegator.GetAllActiveSoftwareTitles(_credentials, session);
		}

		/// <summary>
		/// The two id-mapping queries here and below differ only in direction: one maps asset ids
		/// to title ids, the other title ids to asset ids; both pass the input IdCollection
		/// straight through.
		/// </summary>
		public override IdCollection GetSoftwareTitleIdsAssociatedWithAssets(DBSession session, IdCollection assetIds)
		{
			return this.SecureDelegator.GetSoftwareTitleIdsAssociatedWithAssets(_credentials, session, assetIds);
		}

		public override IdCollection GetAssetIdsAssociatedWithSoftwareTitles(DBSession session, IdCollection softwareTitleIds)
		{
			return this.SecureDelegator.GetAssetIdsAssociatedWithSoftwareTitles(_credentials, session, softwareTitleIds);
		}

		#endregion SoftwareTitles

		#region SoftwareLicenses

		/// <summary>
		/// The title and the licenses to delete travel together, so any check that the licenses
		/// belong to that title is left to the delegator.
		/// </summary>
		public override void DeleteSoftwareLicenses(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicenseCollection softwareLicensesToDelete)
		{
			this.SecureDelegator.DeleteSoftwareLicenses(_credentials, session, lockedSoftwareTitle, softwareLicensesToDelete);
		}

		public override void AddSoftwareLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToAdd)
		{
			this.SecureDelegator.AddSoftwareLicense(_credentials, session, lockedSoftwareTitle, softwareLicenseToAdd);
		}

		public override void RetireLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRetire)
		{
			this.SecureDelegator.RetireLicense(_credentials, session, lockedSoftwareTitle, softwareLicenseToRetire);
		}

		/// <summary>
		/// Count and reassociation collection are passed through with no range or null check here,
		/// so a zero or negative count is handled, or rejected, by the delegator alone; the
		/// returned license is the delegator's result.
		/// </summary>
		public override SoftwareLicense RenewLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRenew, String newLicenseDescription, int licenseCountToRenew, AssociatedAssetCollection assetsToReassociate)
		{
			return this.SecureDelegator.RenewLicense(_credentials, session, lockedSoftwareTitle, softwareLicenseToRenew, newLicenseDescription, licenseCountToRenew, assetsToReassociate);
		}

		public override SoftwareLicense UpgradeLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToUpgrade, String newLicenseDescription, int licenseCountToUpgrade, AssociatedAssetCollection assetsToReassociate)
		{
			return this.SecureDelegator.UpgradeLicense(_credentials, session, lockedSoftwareTitle, softwareLicenseToUpgrade, newLicenseDescription, licenseCountToUpgrade, assetsToReassociate);
		}

		/// <summary>
		/// Both the original license and its edited form are handed over, so the delegator can
		/// compare them; nothing is compared here.
		/// </summary>
		public override void HandleLicenseChanged(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToEdit, SoftwareLicense editedSoftwareLicense)
		{
			this.SecureDelegator.HandleLicenseChanged(_credentials, session, lockedSoftwareTitle, softwareLicenseToEdit, editedSoftwareLicense);
		}

		public override void RevokeLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentations)
		{
			this.SecureDelegator.RevokeLicense(_credentials, session, lockedSoftwareTitle, assetRepresentations);
		}

		/// <summary>
		/// This overload names the title and asset by id instead of by object and forwards to the
		/// delegator's matching id overload.
		/// </summary>
		public override void RevokeLicense(DBSession session, int softwareTitleId, int assetId)
		{
			this.SecureDelegator.RevokeLicense(_credentials, session, softwareTitleId, assetId);
		}

		/// <summary>
		/// The asset representations and the license are passed as given; assignment rules such as
		/// available seat counts are not applied here.
		/// </summary>
		public override void AssignLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentationCollection, SoftwareLicense softwareLicense)
		{
			this.SecureDelegator.AssignLicense(_credentials, session, lockedSoftwareTitle, assetRepresentationCollection, softwareLicense);
		}

		/// <summary>
		/// Unlike most license methods, the license comes before the title here, and the delegator
		/// is called with the same order.
		/// </summary>
		public override void AddAssetsToLicense(DBSession session, SoftwareLicense license, SoftwareTitle softwareTitle, IdCollection assetIds)
		{
			this.SecureDelegator.AddAssetsToLicense(_credentials, session, license, softwareTitle, assetIds);
		}

		public override DataSet GetAvailableAssetsSearchResults(DBSession session, SoftwareTitle softwareTitle, SoftwareLicense softwareLicense, SearchHandler searchHandler)
		{
			return this.SecureDelegator.GetAvailableAssetsSearchResults(_credentials, session, softwareTitle, softwareLicense, searchHandler);
		}

		/// <summary>
		/// The SearchHandler returned by the Search methods is the type that the matching
		/// GetAvailable and Get search-result methods take back to produce a DataSet; both steps go
		/// through the delegator with the same credentials.
		/// </summary>
		public override SearchHandler SearchSoftwareFiles(DBSession session, String searchTerms)
		{
			return this.SecureDelegator.SearchSoftwareFiles(_credentials, session, searchTerms);
		}

		public override DataSet GetAvailableSoftwareFilesSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler)
		{
			return this.SecureDelegator.GetAvailableSoftwareFilesSearchResults(_credentials, session, softwareTitle, searchHandler);
		}

		public override SearchHandler SearchPrograms(DBSession session, String searchTerms)
		{
			return this.SecureDelegator.SearchPrograms(_credentials, session, searchTerms);
		}

		public override DataSet GetAvailableProgramsSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler)
		{
			return this.SecureDelegator.GetAvailableProgramsSearchResults(_credentials, session, softwareTitle, searchHandler);
		}

		public override DataSet GetAvailableMasterItemsSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler)
		{
			return this.SecureDelegator.GetAvailableMasterItemsSearchResults(_credentials, session, softwareTitle, searchHandler);
		}

		public override SearchHandler SearchSoftwareLicenses(DBSession session, String searchTerms)
		{
			return this.SecureDelegator.SearchSoftwareLicenses(_credentials, session, searchTerms);
		}

		public override DataSet GetSoftwareLicenseSearchResults(DBSession session, SearchHandler searchHandler)
		{
			return this.SecureDelegator.GetSoftwareLicenseSearchResults(_credentials, session, searchHandler);
		}

		public override SearchHandler SearchSoftwareTitles(DBSession session, String searchTerms)
		{
			return this.SecureDelegator.SearchSoftwareTitles(_credentials, session, searchTerms);
		}

		public override DataSet GetSoftwareTitleSearchResults(DBSession session, SearchHandler searchHandler)
		{
			return this.SecureDelegator.GetSoftwareTitleSearchResults(_credentials, session, searchHandler);
		}

		#endregion SoftwareLicenses

		#region Delete

		/// <summary>
		/// The five Delete overloads are selected by the static type of the object to delete; each
		/// reaches the delegator overload for that same type.
		/// </summary>
		public override void Delete(DBSession session, Publisher publisherToDelete)
		{
			this.SecureDelegator.Delete(_credentials, session, publisherToDelete);
		}

		public override void Delete(DBSession session, SoftwareLicenseStatus softwareLicenseStatusToDelete)
		{
			this.SecureDelegator.Delete(_credentials, session, softwareLicenseStatusToDelete);
		}

		public override void Delete(DBSession session, SoftwareLicenseType softwareLicenseTypeToDelete)
		{
			this.SecureDelegator.Delete(_credentials, session, softwareLicenseTypeToDelete);
		}

		public override void Delete(DBSession session, SoftwareLicenseSourceType softwareLicenseSourceTypeToDelete)
		{
			this.SecureDelegator.Delete(_credentials, session, softwareLicenseSourceTypeToDelete);
		}

		public override void Delete(DBSession session, SoftwareLicenseOrigin softwareLicenseOriginToDelete)
		{
			this.SecureDelegator.Delete(_credentials, session, softwareLicenseOriginToDelete);
		}

		#endregion Delete

		#region Handlers

		public override void HandlePurchaseOrderNumberChange(DBSession session, SoftwareLicense license)
		{
			this.SecureDelegator.HandlePurchaseOrderNumberChange(_credentials, session, license);
		}

		/// <summary>
		/// The int result of this and the other Handle methods that return one comes straight from
		/// the delegator; this class gives it no further meaning.
		/// </summary>
		public override int HandleLicenseExpiration(DBSession session)
		{
			return this.SecureDelegator.HandleLicenseExpiration(_credentials, session);
		}

		public override int HandleLicensePendingExpiration(DBSession session)
		{
			return this.SecureDelegator.HandleLicensePendingExpiration(_credentials, session);
		}

		public override int HandleTitleOverUsed(DBSession session)
		{
			return this.SecureDelegator.HandleTitleOverUsed(_credentials, session);
		}

		public override int HandleTitleApproachingCriticalUsageLevel(DBSession session)
		{
			return this.SecureDelegator.HandleTitleApproachingCriticalUsageLevel(_credentials, session);
		}

		public override void HandleLicenseRevoked(DBSession session, SoftwareLicense license, AssociatedAsset asset)
		{
			this.SecureDelegator.HandleLicenseRevoked(_credentials, session, license, asset);
		}

		public override void HandleLicenseRetired(DBSession session, SoftwareLicense license)
		{
			this.SecureDelegator.HandleLicenseRetired(_credentials, session, license);
		}

		public override void HandleLicenseDeleted(DBSession session, SoftwareLicense license)
		{
			this.SecureDelegator.HandleLicenseDeleted(_credentials, session, license);
		}

		#endregion

		/// <summary>
		/// The object the delegator returns is passed back to the caller; the argument object is
		/// not touched here.
		/// </summary>
		public override SoftwareTitle CreateSoftwareTitle(DBSession session, SoftwareTitle o)
		{
			return this.SecureDelegator.CreateSoftwareTitle(_credentials, session, o);
		}

		/// <summary>
		/// Lock and unlock pass through the delegator's Boolean result unchanged, with no retry or
		/// logging here when it is false.
		/// </summary>
		public override Boolean LockSoftwareTitle(DBSession session, SoftwareTitle lockableObject)
		{
			return this.SecureDelegator.LockSoftwareTitle(_credentials, session, lockableObject);
		}

		/// <summary>
		/// The id is typed as Object and forwarded without a cast, so any check of its type or
		/// value happens in the delegator.
		/// </summary>
		public override SoftwareTitleInfo GetSoftwareTitleInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareTitleInfo(_credentials, session, id);
		}

		/// <summary>
		/// Convert is overloaded on the info type (title, license, publisher, status, license type,
		/// source type, origin), and each overload forwards to the delegator's Convert for the same
		/// type.
		/// </summary>
		public override SoftwareTitle Convert(DBSession session, SoftwareTitleInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override SoftwareTitleCollection GetAllSoftwareTitlesByName(DBSession session, String titleName)
		{
			return this.SecureDelegator.GetAllSoftwareTitlesByName(_credentials, session, titleName);
		}

		public override Boolean UnlockSoftwareTitle(DBSession session, SoftwareTitle lockableObject)
		{
			return this.SecureDelegator.UnlockSoftwareTitle(_credentials, session, lockableObject);
		}

		public override SoftwareTitleInfoCollection GetSoftwareTitleInfosForIds(DBSession session, IdCollection ids)
		{
			return this.SecureDelegator.GetSoftwareTitleInfosForIds(_credentials, session, ids);
		}

		public override SoftwareTitlePermissionCollection GetSoftwareTitlePermissions(DBSession session, IdCollection ids)
		{
			return this.SecureDelegator.GetSoftwareTitlePermissions(_credentials, session, ids);
		}

		public override SoftwareLicense GetSoftwareLicense(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicense(_credentials, session, id);
		}

		public override SoftwareLicenseInfo GetSoftwareLicenseInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseInfo(_credentials, session, id);
		}

		public override SoftwareLicense Convert(DBSession session, SoftwareLicenseInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override void PersistSoftwareLicense(DBSession session, SoftwareLicense o)
		{
			this.SecureDelegator.PersistSoftwareLicense(_credentials, session, o);
		}

		public override Publisher CreatePublisher(DBSession session, Publisher o)
		{
			return this.SecureDelegator.CreatePublisher(_credentials, session, o);
		}

		public override Publisher GetPublisher(DBSession session, Object id)
		{
			return this.SecureDelegator.GetPublisher(_credentials, session, id);
		}

		public override void PersistPublisher(DBSession session, Publisher o)
		{
			this.SecureDelegator.PersistPublisher(_credentials, session, o);
		}

		public override Publisher Convert(DBSession session, PublisherInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override PublisherInfo GetPublisherInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetPublisherInfo(_credentials, session, id);
		}

		public override PublisherInfoCollection GetAllPublisherInfos(DBSession session)
		{
			return this.SecureDelegator.GetAllPublisherInfos(_credentials, session);
		}

		public override PublisherCollection GetAllPublishers(DBSession session)
		{
			return this.SecureDelegator.GetAllPublishers(_credentials, session);
		}

		public override PublisherCollection FindPublishersByName(DBSession session, String name)
		{
			return this.SecureDelegator.FindPublishersByName(_credentials, session, name);
		}

		public override void DeletePublisher(DBSession session, Publisher o)
		{
			this.SecureDelegator.DeletePublisher(_credentials, session, o);
		}

		public override SoftwareLicenseStatus CreateSoftwareLicenseStatus(DBSession session, SoftwareLicenseStatus o)
		{
			return this.SecureDelegator.CreateSoftwareLicenseStatus(_credentials, session, o);
		}

		public override SoftwareLicenseStatus GetSoftwareLicenseStatus(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseStatus(_credentials, session, id);
		}

		public override SoftwareLicenseStatus Convert(DBSession session, SoftwareLicenseStatusInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override SoftwareLicenseStatusInfo GetSoftwareLicenseStatusInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseStatusInfo(_credentials, session, id);
		}

		public override SoftwareLicenseStatusInfoCollection GetAllSoftwareLicenseStatusInfos(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseStatusInfos(_credentials, session);
		}

		public override SoftwareLicenseStatusCollection GetAllSoftwareLicenseStatus(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseStatus(_credentials, session);
		}

		public override SoftwareLicenseType CreateSoftwareLicenseType(DBSession session, SoftwareLicenseType o)
		{
			return this.SecureDelegator.CreateSoftwareLicenseType(_credentials, session, o);
		}

		/// <summary>
		/// Returns a single SoftwareLicenseType for one id and forwards to the delegator method of
		/// the same name.
		/// </summary>
		public override SoftwareLicenseType GetSoftwareLicenseTypes(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseTypes(_credentials, session, id);
		}

		public override SoftwareLicenseType Convert(DBSession session, SoftwareLicenseTypeInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override void PersistSoftwareLicenseType(DBSession session, SoftwareLicenseType o)
		{
			this.SecureDelegator.PersistSoftwareLicenseType(_credentials, session, o);
		}

		public override SoftwareLicenseTypeInfo GetSoftwareLicenseTypeInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseTypeInfo(_credentials, session, id);
		}

		public override SoftwareLicenseTypeInfoCollection GetAllSoftwareLicenseTypeInfos(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseTypeInfos(_credentials, session);
		}

		public override SoftwareLicenseTypeCollection GetAllSoftwareLicenseTypes(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseTypes(_credentials, session);
		}

		public override SoftwareLicenseTypeCollection FindSoftwareLicenseTypesByName(DBSession session, String name)
		{
			return this.SecureDelegator.FindSoftwareLicenseTypesByName(_credentials, session, name);
		}

		public override void DeleteSoftwareLicenseType(DBSession session, SoftwareLicenseType o)
		{
			this.SecureDelegator.DeleteSoftwareLicenseType(_credentials, session, o);
		}

		public override SoftwareLicensePermissionCollection GetSoftwareLicensePermissions(DBSession session, IdCollection ids)
		{
			return this.SecureDelegator.GetSoftwareLicensePermissions(_credentials, session, ids);
		}

		public override SoftwareLicenseSourceType CreateSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o)
		{
			return this.SecureDelegator.CreateSoftwareLicenseSourceType(_credentials, session, o);
		}

		public override SoftwareLicenseSourceType GetSoftwareLicenseSourceTypes(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseSourceTypes(_credentials, session, id);
		}

		public override SoftwareLicenseSourceType Convert(DBSession session, SoftwareLicenseSourceTypeInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override void PersistSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o)
		{
			this.SecureDelegator.PersistSoftwareLicenseSourceType(_credentials, session, o);
		}

		public override SoftwareLicenseSourceTypeInfo GetSoftwareLicenseSourceTypeInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseSourceTypeInfo(_credentials, session, id);
		}

		public override SoftwareLicenseSourceTypeInfoCollection GetAllSoftwareLicenseSourceTypeInfos(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseSourceTypeInfos(_credentials, session);
		}

		public override SoftwareLicenseSourceTypeCollection GetAllSoftwareLicenseSourceTypes(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseSourceTypes(_credentials, session);
		}

		public override SoftwareLicenseSourceTypeCollection FindSoftwareLicenseSourceTypesByName(DBSession session, String name)
		{
			return this.SecureDelegator.FindSoftwareLicenseSourceTypesByName(_credentials, session, name);
		}

		public override void DeleteSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o)
		{
			this.SecureDelegator.DeleteSoftwareLicenseSourceType(_credentials, session, o);
		}

		/// <summary>
		/// Like GetSoftwareLicenseSourceTypes above, this takes an Object id and returns one
		/// SoftwareLicenseSourceType, but it calls a different delegator method.
		/// </summary>
		public override SoftwareLicenseSourceType GetSoftwareLicenseSourceType(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseSourceType(_credentials, session, id);
		}

		public override SoftwareLicenseOrigin CreateSoftwareLicenseOrigin(DBSession session, SoftwareLicenseOrigin o)
		{
			return this.SecureDelegator.CreateSoftwareLicenseOrigin(_credentials, session, o);
		}

		public override SoftwareLicenseOrigin GetSoftwareLicenseOrigins(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseOrigins(_credentials, session, id);
		}

		public override SoftwareLicenseOrigin Convert(DBSession session, SoftwareLicenseOriginInfo info)
		{
			return this.SecureDelegator.Convert(_credentials, session, info);
		}

		public override SoftwareLicenseOriginInfo GetSoftwareLicenseOriginInfo(DBSession session, Object id)
		{
			return this.SecureDelegator.GetSoftwareLicenseOriginInfo(_credentials, session, id);
		}

		public override SoftwareLicenseOriginInfoCollection GetAllSoftwareLicenseOriginInfos(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseOriginInfos(_credentials, session);
		}

		public override SoftwareLicenseOriginCollection GetAllSoftwareLicenseOrigins(DBSession session)
		{
			return this.SecureDelegator.GetAllSoftwareLicenseOrigins(_credentials, session);
		}

		/// <summary>
		/// The four relationship lookups below each take an Object id and return the delegator's
		/// single relationship object for it.
		/// </summary>
		public override ProductRelationship GetProductRelationship(DBSession session, Object id)
		{
			return this.SecureDelegator.GetProductRelationship(_credentials, session, id);
		}

		public override FileRelationship GetFileRelationship(DBSession session, Object id)
		{
			return this.SecureDelegator.GetFileRelationship(_credentials, session, id);
		}

		public override ProgramRelationship GetProgramRelationship(DBSession session, Object id)
		{
			return this.SecureDelegator.GetProgramRelationship(_credentials, session, id);
		}

		public override AssetRelationship GetAssetRelationship(DBSession session, Object id)
		{
			return this.SecureDelegator.GetAssetRelationship(_credentials, session, id);
		}

		/// <summary>
		/// The cast throws InvalidCastException when initData is some other type; a null initData
		/// leaves credentials null. Calling it again replaces the stored credentials, and it does
		/// nothing to the delegator.
		/// </summary>
		public override void OnInit(Object initData)
		{
			this._credentials = (SecurityCredentials)initData;
		}

		/// <summary>
		/// Only the delegator is reinitialised; _credentials keeps the value from OnInit, and when
		/// no delegator is assigned the call does nothing.
		/// </summary>
		public override void OnReinit(Object initData)
		{
			if (this.SecureDelegator != null)
			{
				this.SecureDelegator.OnReinit(initData);
			}
		}

		/// <summary>
		/// Sends the framework's dispose notification through Dispose, so both paths share the same
		/// cleanup.
		/// </summary>
		public override void OnDispose()
		{
			this.Dispose();
		}

		/// <summary>
		/// Skipped without error when no delegator is assigned, unlike OnRelease below.
		/// </summary>
		public override void OnRegister()
		{
			if (this.SecureDelegator != null)
			{
				this.SecureDelegator.OnRegister();
			}
		}

		/// <summary>
		/// Any exception, including the NullReferenceException thrown when no delegator is
		/// assigned, is caught here, so OnRelease never throws to its caller.
		/// </summary>
		public override void OnRelease()
		{
			try
			{
				this.SecureDelegator.OnRelease();
				// A successful release sets the shared flag again so that the next failure is
				// reported.
				_logOnReleaseError = true;
			}
			catch (Exception ex)
			{
				// Only the first failure in a run is logged, which keeps repeated release failures
				// from filling the log.
				if (_logOnReleaseError)
				{
					// Only the exception message is written, not the stack trace or inner
					// exception.
					Log.Warn(ServiceLoggingCategory, "Problems releasing Secure Delegator. Details: " + ex.Message);
					_logOnReleaseError = false;
				}
			}
		}

		/// <summary>
		/// Calls OnDispose on the delegator when one is assigned, swallows and logs failures under
		/// the shared flag, and then clears its references. A second call finds the delegator null,
		/// skips the call and clears again without throwing.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (this.SecureDelegator != null)
				{
					this.SecureDelegator.OnDispose();
					_logOnDisposeError = true;
				}
			}
			catch(Exception ex)
			{
				// Same log-once rule as OnRelease, using the separate dispose flag.
				if (_logOnDisposeError)
				{
					Log.Warn(ServiceLoggingCategory, "Problems disposing Secure Delegator. Details: " + ex.Message);
					_logOnDisposeError = false;
				}
			}
			finally
			{
				// Runs whether OnDispose succeeded, threw, or was skipped, so the references are
				// always dropped; afterwards the forwarding methods throw until a new delegator is
				// assigned.
				this.SecureDelegator = null;
				this._credentials = null;
				this._observer = null;
			}
		}

		/// <summary>
		/// Unlike the other forwarders, this call passes no credentials, and it has no null check,
		/// so it throws once the delegator is cleared.
		/// </summary>
		public override InstanceInformation GetInstanceInformation()
		{
			return this.SecureDelegator.GetInstanceInformation();
		}

		/// <summary>
		/// Only stored and returned here; nothing else in this class reads the observer, and
		/// Dispose resets it to null.
		/// </summary>
		public override AbstractSoftwareLicensingObserver Observer
		{
			get { return this._observer; }
			set { this._observer = value; }
		}
	}

}
