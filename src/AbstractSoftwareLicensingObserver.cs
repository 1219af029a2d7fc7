/*
 * Declares a fixed set of paired extension points around software-licensing operations, grouped by
 * region under the name of a service, manager or DAO, with one Pre and one Post method for each
 * operation. The class holds no fields and no method bodies, so all behaviour comes from a derived
 * class, and a concrete subclass must override every member, each overload included, before it
 * will compile. Every hook takes a DBSession first, and within each pair the Pre and Post members
 * have identical parameter lists. All hooks return void, so apart from the out parameters of the
 * batch lock hooks, an override can only act through the objects it is handed or through the
 * session.
 */
using System.Diagnostics;

using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Search;
using BrariVan.Utility.Common;

namespace BrariVan.Business.SoftwareLicensing
{
	/// <summary>
	/// The attribute marks the type as non-user code, so a debugger with Just My Code enabled steps
	/// over its members instead of stopping in them.
	/// </summary>
	[DebuggerNonUserCode]
	public abstract class AbstractSoftwareLicensingObserver
	{
		#region SoftwareTitleService
		/// <summary>
		/// The id and the lock flag are passed by value, so an override can read them but cannot
		/// change which title is fetched or whether it gets locked through these parameters.
		/// </summary>
		public abstract void PreGetSoftwareTitle(DBSession session, int id, bool lockSoftwareTitle);
		public abstract void PostGetSoftwareTitle(DBSession session, int id, bool lockSoftwareTitle);
		
		/// <summary>
		/// Deletion is keyed only by the integer id, so the hook gets no title object and must load
		/// one through the session if it needs field values.
		/// </summary>
		public abstract void PreDeleteSoftwareTitle(DBSession session, int softwareTitleId);
		public abstract void PostDeleteSoftwareTitle(DBSession session, int softwareTitleId);
		
		/// <summary>
		/// C# requires every override to assign failedToLockIds on every return path, even when it
		/// has nothing to report. If a caller passes the same variable to both the Pre and Post
		/// hook, only the later assignment survives.
		/// </summary>
		public abstract void PreBatchLockSoftwareTitles(DBSession session, IdCollection softwareTitleIds, out IdCollection failedToLockIds);
		public abstract void PostBatchLockSoftwareTitles(DBSession session, IdCollection softwareTitleIds, out IdCollection failedToLockIds);
		
		/// <summary>
		/// The unlock pair follows the same out-parameter rule as the lock pair: each override must
		/// assign failedToUnlockIds before returning, even if only to an empty or null value.
		/// </summary>
		public abstract void PreBatchUnLockSoftwareTitles(DBSession session, IdCollection softwareTitleIds, out IdCollection failedToUnlockIds);
		public abstract void PostBatchUnLockSoftwareTitles(DBSession session, IdCollection softwareTitleIds, out IdCollection failedToUnlockIds);		
		
		/// <summary>
		/// Unlike the get and delete hooks, the persist pair receives the title object itself
		/// rather than an id, so an override sees the values about to be written.
		/// </summary>
		public abstract void PrePersistSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle);
		public abstract void PostPersistSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle);
		
		/// <summary>
		/// Retire is overloaded on SoftwareTitle and on an int id. The compiler picks the overload
		/// from the static type of the second argument, and the two are separate members that must
		/// each be overridden.
		/// </summary>
		public abstract void PreRetireSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle);
		public abstract void PostRetireSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle);
		public abstract void PreRetireSoftwareTitle(DBSession session, int softwareTitleId);
		public abstract void PostRetireSoftwareTitle(DBSession session, int softwareTitleId);
		
		/// <summary>
		/// Adding master items takes the new product ids as an IdCollection, while removing them
		/// (below) takes a ProductRelationshipCollection, so add and remove hooks see different
		/// shapes of data.
		/// </summary>
		public abstract void PreAddMasterItemsToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection productIds);
		public abstract void PostAddMasterItemsToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection productIds);
		/// <summary>
		/// This int overload serves callers that have only the title id. An override that needs the
		/// title's state must fetch it itself, since no object is passed.
		/// </summary>
		public abstract void PreAddMasterItemsToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection productIds);
		public abstract void PostAddMasterItemsToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection productIds);
		
		/// <summary>
		/// Both remove overloads receive relationship objects rather than bare ids, so an override
		/// can inspect each existing link being removed.
		/// </summary>
		public abstract void PreRemoveMasterItemsFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, ProductRelationshipCollection products);
		public abstract void PostRemoveMasterItemsFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, ProductRelationshipCollection products);
		public abstract void PreRemoveMasterItemsFromSoftwareTitle(DBSession session, int softwareTitleId, ProductRelationshipCollection products);
		public abstract void PostRemoveMasterItemsFromSoftwareTitle(DBSession session, int softwareTitleId, ProductRelationshipCollection products);
		
		/// <summary>
		/// File additions are given as file ids, with both a locked-title and an int-id overload,
		/// like the master-item hooks above.
		/// </summary>
		public abstract void PreAddFilesToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection fileIds);
		public abstract void PostAddFilesToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection fileIds);
		public abstract void PreAddFilesToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection fileIds);
		public abstract void PostAddFilesToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection fileIds);
		
		/// <summary>
		/// Removing files has only the locked-title overload; there is no int-id form here, unlike
		/// removing master items.
		/// </summary>
		public abstract void PreRemoveFilesFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, FileRelationshipCollection files);
		public abstract void PostRemoveFilesFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, FileRelationshipCollection files);
		
		/// <summary>
		/// Program additions mirror file additions: ids in, with both a title-object overload and
		/// an int-id overload.
		/// </summary>
		public abstract void PreAddProgramsToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection programIds);
		public abstract void PostAddProgramsToSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection programIds);
		public abstract void PreAddProgramsToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection programIds);
		public abstract void PostAddProgramsToSoftwareTitle(DBSession session, int softwareTitleId, IdCollection programIds);
		
		/// <summary>
		/// Like file removal, program removal exists only in the locked-title form and receives
		/// ProgramRelationshipCollection entries rather than ids.
		/// </summary>
		public abstract void PreRemoveProgramsFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, ProgramRelationshipCollection programs);
		public abstract void PostRemoveProgramsFromSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle, ProgramRelationshipCollection programs);
		
		/// <summary>
		/// The lookup is keyed by a single master item id passed by value, and the hook receives no
		/// result collection.
		/// </summary>
		public abstract void PreFindSoftwareTitlesAssociatedWithMasterItem(DBSession session, int masterItemId);
		public abstract void PostFindSoftwareTitlesAssociatedWithMasterItem(DBSession session, int masterItemId);
		
		/// <summary>
		/// This pair receives nothing beyond the session, so any context an override needs has to
		/// come from the session.
		/// </summary>
		public abstract void PreGetAllActiveSoftwareTitles(DBSession session);
		public abstract void PostGetAllActiveSoftwareTitles(DBSession session);
		
		/// <summary>
		/// This pair and the next run in opposite directions: this one receives asset ids, and the
		/// next one receives software title ids, as IdCollection in both cases.
		/// </summary>
		public abstract void PreGetSoftwareTitleIdsAssociatedWithAssets(DBSession session, IdCollection assetIds);
		public abstract void PostGetSoftwareTitleIdsAssociatedWithAssets(DBSession session, IdCollection assetIds);
		
		public abstract void PreGetAssetIdsAssociatedWithSoftwareTitles(DBSession session, IdCollection softwareTitleIds);
		public abstract void PostGetAssetIdsAssociatedWithSoftwareTitles(DBSession session, IdCollection softwareTitleIds);
		#endregion
		
		#region SoftwareLicenseService
		/// <summary>
		/// From here on, most license hooks receive the locked parent title alongside the license
		/// or licenses, so an override can read title-level values in the same call.
		/// </summary>
		public abstract void PreDeleteSoftwareLicenses(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicenseCollection softwareLicensesToDelete);
		public abstract void PostDeleteSoftwareLicenses(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicenseCollection softwareLicensesToDelete);

		/// <summary>
		/// The add pair receives the license about to be attached, along with the title it is added
		/// to.
		/// </summary>
		public abstract void PreAddSoftwareLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToAdd);
		public abstract void PostAddSoftwareLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToAdd);
		
		/// <summary>
		/// Retiring a single license passes both the license and its title, unlike the title-level
		/// retire hooks above, which take only the title or its id.
		/// </summary>
		public abstract void PreRetireLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRetire);
		public abstract void PostRetireLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRetire);

		/// <summary>
		/// The renewal count and description arrive as separate arguments next to the license.
		/// Because the int is passed by value, an override cannot alter the count the caller goes
		/// on to use.
		/// </summary>
		public abstract void PreRenewLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRenew, string newLicenseDescription, int licenseCountToRenew, AssociatedAssetCollection assetsToReassociate);
		public abstract void PostRenewLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRenew, string newLicenseDescription, int licenseCountToRenew, AssociatedAssetCollection assetsToReassociate);
		
		/// <summary>
		/// The upgrade pair takes exactly the same argument list as the renew pair, so each
		/// override must rely on which member was called, not on the argument shape, to tell the
		/// two apart.
		/// </summary>
		public abstract void PreUpgradeLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToUpgrade, string newLicenseDescription, int licenseCountToUpgrade, AssociatedAssetCollection assetsToReassociate);
		public abstract void PostUpgradeLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToUpgrade, string newLicenseDescription, int licenseCountToUpgrade, AssociatedAssetCollection assetsToReassociate);
		
		/// <summary>
		/// Both the license being edited and the edited copy are passed, so an override can compare
		/// them field by field to see what changed.
		/// </summary>
		public abstract void PreHandleLicenseChanged(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToEdit, SoftwareLicense editedSoftwareLicense);
		public abstract void PostHandleLicenseChanged(DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToEdit, SoftwareLicense editedSoftwareLicense);
		
		/// <summary>
		/// Revoke is overloaded on a collection of asset representations under a locked title, or
		/// on a single title id and asset id pair. These are two unrelated members, each needing
		/// its own override.
		/// </summary>
		public abstract void PreRevokeLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentations);
		public abstract void PostRevokeLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentations);
		public abstract void PreRevokeLicense(DBSession session, int softwareTitleId, int assetId);
		public abstract void PostRevokeLicense(DBSession session, int softwareTitleId, int assetId);
		
		/// <summary>
		/// Assignment passes the target assets and the license being assigned, under the locked
		/// title.
		/// </summary>
		public abstract void PreAssignLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentationCollection, SoftwareLicense softwareLicense);
		public abstract void PostAssignLicense(DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentationCollection, SoftwareLicense softwareLicense);
		
		/// <summary>
		/// The parameter order here is license first, then title, which is the reverse of the
		/// surrounding hooks. Positional callers and overrides must keep this order, because
		/// swapping the two would not compile.
		/// </summary>
		public abstract void PreAddAssetsToLicense(DBSession session, SoftwareLicense license, SoftwareTitle softwareTitle, IdCollection assetIds);
		public abstract void PostAddAssetsToLicense(DBSession session, SoftwareLicense license, SoftwareTitle softwareTitle, IdCollection assetIds);
		
		/// <summary>
		/// The SearchHandler itself is passed in, so an override can read or adjust the search it
		/// carries, within whatever that type exposes.
		/// </summary>
		public abstract void PreGetAvailableAssetsSearchResults(DBSession session, SoftwareTitle softwareTitle, SoftwareLicense softwareLicense, SearchHandler searchHandler);
		public abstract void PostGetAvailableAssetsSearchResults(DBSession session, SoftwareTitle softwareTitle, SoftwareLicense softwareLicense, SearchHandler searchHandler);		
		#endregion

		#region SoftwareFileService
		/// <summary>
		/// File search hooks get only the raw search terms string, which is immutable, so an
		/// override cannot change the terms the caller searches with.
		/// </summary>
		public abstract void PreSearchSoftwareFiles(DBSession session, string searchTerms);
		public abstract void PostSearchSoftwareFiles(DBSession session, string searchTerms);
		
		/// <summary>
		/// Available-file results are scoped by the title and driven by the passed SearchHandler,
		/// following the pattern of the asset search hooks above.
		/// </summary>
		public abstract void PreGetAvailableSoftwareFilesSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler);
		public abstract void PostGetAvailableSoftwareFilesSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler);		
		#endregion
		
		#region SoftwareProgramService
		/// <summary>
		/// Program search mirrors file search: a string of terms and no result collection.
		/// </summary>
		public abstract void PreSearchPrograms(DBSession session, string searchTerms);
		public abstract void PostSearchPrograms(DBSession session, string searchTerms);
		
		/// <summary>
		/// This pair has the same title and SearchHandler signature as the available-files pair,
		/// differing only in name.
		/// </summary>
		public abstract void PreGetAvailableProgramsSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler);
		public abstract void PostGetAvailableProgramsSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler);		
		#endregion

		#region SoftwareProductService
		/// <summary>
		/// Master-item availability search uses the same title and SearchHandler shape as the file
		/// and program search hooks.
		/// </summary>
		public abstract void PreGetAvailableMasterItemsSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler);
		public abstract void PostGetAvailableMasterItemsSearchResults(DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler);
		#endregion
		
		#region SoftwareSearchService
		/// <summary>
		/// License search comes as a pair of terms-only hooks plus a results hook that takes a
		/// SearchHandler and no title.
		/// </summary>
		public abstract void PreSearchSoftwareLicenses(DBSession session, string searchTerms);
		public abstract void PostSearchSoftwareLicenses(DBSession session, string searchTerms);
		
		public abstract void PreGetSoftwareLicenseSearchResults(DBSession session, SearchHandler searchHandler);
		public abstract void PostGetSoftwareLicenseSearchResults(DBSession session, SearchHandler searchHandler);		
		
		/// <summary>
		/// Title search repeats the license search arrangement: a terms-only pair followed by a
		/// SearchHandler-only results pair.
		/// </summary>
		public abstract void PreSearchSoftwareTitles(DBSession session, string searchTerms);
		public abstract void PostSearchSoftwareTitles(DBSession session, string searchTerms);
		
		public abstract void PreGetSoftwareTitleSearchResults(DBSession session, SearchHandler searchHandler);
		public abstract void PostGetSoftwareTitleSearchResults(DBSession session, SearchHandler searchHandler);				
		#endregion
		
		#region SoftwareTitleManager
		/// <summary>
		/// PreDelete and PostDelete are each overloaded five times, on Publisher,
		/// SoftwareLicenseStatus, SoftwareLicenseType, SoftwareLicenseSourceType and
		/// SoftwareLicenseOrigin. The compiler picks the overload from the argument's static type,
		/// so every overload must be overridden separately.
		/// </summary>
		public abstract void PreDelete(DBSession session, Publisher publisherToDelete);
		public abstract void PostDelete(DBSession session, Publisher publisherToDelete);
		public abstract void PreDelete(DBSession session, SoftwareLicenseStatus softwareLicenseStatusToDelete);		
		public abstract void PostDelete(DBSession session, SoftwareLicenseStatus softwareLicenseStatusToDelete);		
		public abstract void PreDelete(DBSession session, SoftwareLicenseType softwareLicenseTypeToDelete);
		public abstract void PostDelete(DBSession session, SoftwareLicenseType softwareLicenseTypeToDelete);
		public abstract void PreDelete(DBSession session, SoftwareLicenseSourceType softwareLicenseSourceTypeToDelete);
		public abstract void PostDelete(DBSession session, SoftwareLicenseSourceType softwareLicenseSourceTypeToDelete);
		public abstract void PreDelete(DBSession session, SoftwareLicenseOrigin softwareLicenseOriginToDelete);
		public abstract void PostDelete(DBSession session, SoftwareLicenseOrigin softwareLicenseOriginToDelete);
		/// <summary>
		/// The purchase-order change hooks receive only the license, with no title, so an override
		/// that needs the title must reach it through the license or the session.
		/// </summary>
		public abstract void PreHandlePurchaseOrderNumberChange(DBSession session, SoftwareLicense license);
		public abstract void PostHandlePurchaseOrderNumberChange(DBSession session, SoftwareLicense license);
		/// <summary>
		/// This expiration pair and the three session-only pairs after it receive no license or
		/// title, so an override must find the affected records through the session.
		/// </summary>
		public abstract void PreHandleLicenseExpiration(DBSession session);
		public abstract void PostHandleLicenseExpiration(DBSession session);
		public abstract void PreHandleLicensePendingExpiration(DBSession session);
		public abstract void PostHandleLicensePendingExpiration(DBSession session);
		public abstract void PreHandleTitleOverUsed(DBSession session);
		public abstract void PostHandleTitleOverUsed(DBSession session);
		public abstract void PreHandleTitleApproachingCriticalUsageLevel(DBSession session);
		public abstract void PostHandleTitleApproachingCriticalUsageLevel(DBSession session);
		/// <summary>
		/// A revocation here names one license and one AssociatedAsset, unlike the RevokeLicense
		/// hooks above, which take a collection or a pair of ids.
		/// </summary>
		public abstract void PreHandleLicenseRevoked(DBSession session, SoftwareLicense license, AssociatedAsset asset);
		public abstract void PostHandleLicenseRevoked(DBSession session, SoftwareLicense license, AssociatedAsset asset);
		public abstract void PreHandleLicenseRetired(DBSession session, SoftwareLicense license);
		public abstract void PostHandleLicenseRetired(DBSession session, SoftwareLicense license);
		/// <summary>
		/// The deleted-license hooks take a single license, whereas the DeleteSoftwareLicenses
		/// hooks take a collection plus the locked title.
		/// </summary>
		public abstract void PreHandleLicenseDeleted(DBSession session, SoftwareLicense license);
		public abstract void PostHandleLicenseDeleted(DBSession session, SoftwareLicense license);
		#endregion
		
		#region SoftwareTitleDao
		/// <summary>
		/// In the DAO-level hooks, the entity parameter is called o and the lookup key is typed
		/// object.
		/// </summary>
		public abstract void PreCreateSoftwareTitle(DBSession session, SoftwareTitle o);
		public abstract void PostCreateSoftwareTitle(DBSession session, SoftwareTitle o);
		public abstract void PreLockSoftwareTitle(DBSession session, SoftwareTitle lockableObject);
		public abstract void PostLockSoftwareTitle(DBSession session, SoftwareTitle lockableObject);
		/// <summary>
		/// The id is typed object, so any value arrives boxed. An override that casts it to a
		/// specific type throws InvalidCastException when the caller passed a different one.
		/// </summary>
		public abstract void PreGetSoftwareTitleInfo(DBSession session, object id);
		public abstract void PostGetSoftwareTitleInfo(DBSession session, object id);
		/// <summary>
		/// PreConvert and PostConvert are overloaded seven times across the DAO regions, once for
		/// each Info type, and the compiler selects the overload from the static type of info.
		/// </summary>
		public abstract void PreConvert(DBSession session, SoftwareTitleInfo info);
		public abstract void PostConvert(DBSession session, SoftwareTitleInfo info);
		public abstract void PreGetAllSoftwareTitlesByName(DBSession session, string titleName);
		public abstract void PostGetAllSoftwareTitlesByName(DBSession session, string titleName);
		public abstract void PreUnlockSoftwareTitle(DBSession session, SoftwareTitle lockableObject);
		public abstract void PostUnlockSoftwareTitle(DBSession session, SoftwareTitle lockableObject);
		/// <summary>
		/// This pair receives the whole id batch at once rather than being called per id.
		/// </summary>
		public abstract void PreGetSoftwareTitleInfosForIds(DBSession session, IdCollection ids);
		public abstract void PostGetSoftwareTitleInfosForIds(DBSession session, IdCollection ids);
		/// <summary>
		/// Title permission hooks take an IdCollection, just as the license permission hooks do in
		/// the license type region below.
		/// </summary>
		public abstract void PreGetSoftwareTitlePermissions(DBSession session, IdCollection ids);
		public abstract void PostGetSoftwareTitlePermissions(DBSession session, IdCollection ids);
		#endregion
		
		#region SoftwareLicenseDao
		/// <summary>
		/// The license DAO hooks key lookups by an object id and persist the license object itself,
		/// just as the title DAO hooks do.
		/// </summary>
		public abstract void PreGetSoftwareLicense(DBSession session, object id);
		public abstract void PostGetSoftwareLicense(DBSession session, object id);
		public abstract void PreGetSoftwareLicenseInfo(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseInfo(DBSession session, object id);
		public abstract void PreConvert(DBSession session, SoftwareLicenseInfo info);
		public abstract void PostConvert(DBSession session, SoftwareLicenseInfo info);
		/// <summary>
		/// The persist pair receives the license entity itself, so an override sees the values
		/// about to be written.
		/// </summary>
		public abstract void PrePersistSoftwareLicense(DBSession session, SoftwareLicense o);
		public abstract void PostPersistSoftwareLicense(DBSession session, SoftwareLicense o);
		#endregion
		
		#region PublisherDao
		/// <summary>
		/// Publisher DAO hooks cover create, get, persist, convert, listing, name lookup and
		/// delete.
		/// </summary>
		public abstract void PreCreatePublisher(DBSession session, Publisher o);
		public abstract void PostCreatePublisher(DBSession session, Publisher o);
		public abstract void PreGetPublisher(DBSession session, object id);
		public abstract void PostGetPublisher(DBSession session, object id);
		public abstract void PrePersistPublisher(DBSession session, Publisher o);
		public abstract void PostPersistPublisher(DBSession session, Publisher o);
		public abstract void PreConvert(DBSession session, PublisherInfo info);
		public abstract void PostConvert(DBSession session, PublisherInfo info);
		public abstract void PreGetPublisherInfo(DBSession session, object id);
		public abstract void PostGetPublisherInfo(DBSession session, object id);
		public abstract void PreGetAllPublisherInfos(DBSession session);
		public abstract void PostGetAllPublisherInfos(DBSession session);
		public abstract void PreGetAllPublishers(DBSession session);
		public abstract void PostGetAllPublishers(DBSession session);
		/// <summary>
		/// The name is passed as a string, and nothing in the signature says whether matching is
		/// exact or partial.
		/// </summary>
		public abstract void PreFindPublishersByName(DBSession session, string name);
		public abstract void PostFindPublishersByName(DBSession session, string name);
		/// <summary>
		/// This delete pair is separate from PreDelete(DBSession, Publisher) in the manager region,
		/// so overriding one does not affect calls to the other.
		/// </summary>
		public abstract void PreDeletePublisher(DBSession session, Publisher o);
		public abstract void PostDeletePublisher(DBSession session, Publisher o);
		#endregion
		
		#region SoftwareLicenseStatusDao
		/// <summary>
		/// The status DAO region has no persist, find-by-name or delete hooks, unlike the type and
		/// source type regions.
		/// </summary>
		public abstract void PreCreateSoftwareLicenseStatus(DBSession session, SoftwareLicenseStatus o);
		public abstract void PostCreateSoftwareLicenseStatus(DBSession session, SoftwareLicenseStatus o);
		public abstract void PreGetSoftwareLicenseStatus(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseStatus(DBSession session, object id);
		public abstract void PreConvert(DBSession session, SoftwareLicenseStatusInfo info);
		public abstract void PostConvert(DBSession session, SoftwareLicenseStatusInfo info);
		public abstract void PreGetSoftwareLicenseStatusInfo(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseStatusInfo(DBSession session, object id);
		/// <summary>
		/// Two listing pairs exist, one for Info objects and one for full status objects, and each
		/// needs its own override.
		/// </summary>
		public abstract void PreGetAllSoftwareLicenseStatusInfos(DBSession session);
		public abstract void PostGetAllSoftwareLicenseStatusInfos(DBSession session);
		public abstract void PreGetAllSoftwareLicenseStatus(DBSession session);
		public abstract void PostGetAllSoftwareLicenseStatus(DBSession session);
		#endregion
		
		#region SoftwareLicenseTypeDao
		public abstract void PreCreateSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
		public abstract void PostCreateSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
		/// <summary>
		/// Despite the plural name, this pair takes a single object id.
		/// </summary>
		public abstract void PreGetSoftwareLicenseTypes(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseTypes(DBSession session, object id);
		public abstract void PreConvert(DBSession session, SoftwareLicenseTypeInfo info);
		public abstract void PostConvert(DBSession session, SoftwareLicenseTypeInfo info);
		public abstract void PrePersistSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
		public abstract void PostPersistSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
		public abstract void PreGetSoftwareLicenseTypeInfo(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseTypeInfo(DBSession session, object id);
		public abstract void PreGetAllSoftwareLicenseTypeInfos(DBSession session);
		public abstract void PostGetAllSoftwareLicenseTypeInfos(DBSession session);
		public abstract void PreGetAllSoftwareLicenseTypes(DBSession session);
		public abstract void PostGetAllSoftwareLicenseTypes(DBSession session);
		public abstract void PreFindSoftwareLicenseTypesByName(DBSession session, string name);
		public abstract void PostFindSoftwareLicenseTypesByName(DBSession session, string name);
		/// <summary>
		/// Type deletion at the DAO level is also separate from PreDelete(DBSession,
		/// SoftwareLicenseType) in the manager region.
		/// </summary>
		public abstract void PreDeleteSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
		public abstract void PostDeleteSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
		/// <summary>
		/// License permission hooks sit in this region but take a batch of ids, not a license type.
		/// </summary>
		public abstract void PreGetSoftwareLicensePermissions(DBSession session, IdCollection ids);
		public abstract void PostGetSoftwareLicensePermissions(DBSession session, IdCollection ids);
		#endregion
		
		#region SoftwareLicenseSourceTypeDao
		public abstract void PreCreateSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);
		public abstract void PostCreateSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);
		/// <summary>
		/// This plural-named pair and the singular pair at the end of the region take the same
		/// parameters, yet they are distinct members, each needing its own override.
		/// </summary>
		public abstract void PreGetSoftwareLicenseSourceTypes(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseSourceTypes(DBSession session, object id);
		public abstract void PreConvert(DBSession session, SoftwareLicenseSourceTypeInfo info);
		public abstract void PostConvert(DBSession session, SoftwareLicenseSourceTypeInfo info);
		public abstract void PrePersistSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);
		public abstract void PostPersistSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);
		public abstract void PreGetSoftwareLicenseSourceTypeInfo(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseSourceTypeInfo(DBSession session, object id);
		public abstract void PreGetAllSoftwareLicenseSourceTypeInfos(DBSession session);
		public abstract void PostGetAllSoftwareLicenseSourceTypeInfos(DBSession session);
		public abstract void PreGetAllSoftwareLicenseSourceTypes(DBSession session);
		public abstract void PostGetAllSoftwareLicenseSourceTypes(DBSession session);
		public abstract void PreFindSoftwareLicenseSourceTypesByName(DBSession session, string name);
		public abstract void PostFindSoftwareLicenseSourceTypesByName(DBSession session, string name);
		/// <summary>
		/// Source type deletion at the DAO level is separate from the manager-level PreDelete
		/// overload for SoftwareLicenseSourceType.
		/// </summary>
		public abstract void PreDeleteSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);
		public abstract void PostDeleteSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);
		public abstract void PreGetSoftwareLicenseSourceType(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseSourceType(DBSession session, object id);
		#endregion
		
		#region SoftwareLicenseOriginDao
		/// <summary>
		/// The origin DAO region offers create, get, convert and listing hooks, with no persist or
		/// delete pairs.
		/// </summary>
		public abstract void PreCreateSoftwareLicenseOrigin(DBSession session, SoftwareLicenseOrigin o);
		public abstract void PostCreateSoftwareLicenseOrigin(DBSession session, SoftwareLicenseOrigin o);
		public abstract void PreGetSoftwareLicenseOrigins(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseOrigins(DBSession session, object id);
		public abstract void PreConvert(DBSession session, SoftwareLicenseOriginInfo info);
		public abstract void PostConvert(DBSession session, SoftwareLicenseOriginInfo info);
		public abstract void PreGetSoftwareLicenseOriginInfo(DBSession session, object id);
		public abstract void PostGetSoftwareLicenseOriginInfo(DBSession session, object id);
		public abstract void PreGetAllSoftwareLicenseOriginInfos(DBSession session);
		public abstract void PostGetAllSoftwareLicenseOriginInfos(DBSession session);
		public abstract void PreGetAllSoftwareLicenseOrigins(DBSession session);
		public abstract void PostGetAllSoftwareLicenseOrigins(DBSession session);
		#endregion
		
		#region SoftwareLicensingRelationshipDao
		/// <summary>
		/// The four relationship kinds (product, file, program and asset) each get their own pair
		/// keyed by an object id, so each kind needs separate overrides.
		/// </summary>
		public abstract void PreGetProductRelationship(DBSession session, object id);
    	public abstract void PostGetProductRelationship(DBSession session, object id);
    	public abstract void PreGetFileRelationship(DBSession session, object id);
    	public abstract void PostGetFileRelationship(DBSession session, object id);
    	public abstract void PreGetProgramRelationship(DBSession session, object id);
    	public abstract void PostGetProgramRelationship(DBSession session, object id);
    	/// <summary>
    	/// Only the asset relationship has no matching add or remove hooks in the title region
    	/// above; assets are linked through the license hooks instead.
    	/// </summary>
    	public abstract void PreGetAssetRelationship(DBSession session, object id);
    	public abstract void PostGetAssetRelationship(DBSession session, object id);
		#endregion
	}
}
