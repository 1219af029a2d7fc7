/*
 * Manages licenses on a software title: loading, adding, editing, retiring, deleting, renewing and
 * upgrading them, and giving assets seats on them or taking seats away. The same file also loads
 * relationship records by id. Public methods follow the shared pattern of Demand, the optional
 * _observer's Pre hook, work in a try whose exceptions go to Fail, then the Post hook. Most
 * methods that change a title call CheckLocked first and save it with PersistSoftwareTitle, but
 * AddAssetsToLicense saves nothing. Renew and upgrade both go through ReplaceLicense, which chains
 * RetireLicense, AddSoftwareLicense and AssignLicense; the seat rules live in AddAssetToLicense.
 */
namespace BrariVan.Business.SoftwareLicensing
{
	using System;

	using BrariVan.Core.BOM;
	using BrariVan.Core.BOM.SoftwareLicensing;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;
	using BrariVan.Framework.ErrorHandling;

	public partial class SoftwareLicensingSecureDelegator
	{
		#region SoftwareLicenses

		public SoftwareLicense GetSoftwareLicense(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicense(session, id);
			SoftwareLicense license = Load<SoftwareLicense>(session, id);
			if (this._observer != null) this._observer.PostGetSoftwareLicense(session, id);
			return license;
		}

		/// <summary>
		/// When Load returns null, the result is null. Otherwise the info carries only the
		/// license's Id and Description.
		/// </summary>
		public SoftwareLicenseInfo GetSoftwareLicenseInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseInfo(session, id);
			SoftwareLicense license = Load<SoftwareLicense>(session, id);
			SoftwareLicenseInfo info = license == null ? null : ToInfo<SoftwareLicenseInfo>(license.Id, license.Description);
			if (this._observer != null) this._observer.PostGetSoftwareLicenseInfo(session, id);
			return info;
		}

		/// <summary>
		/// Reloads the full license from the session by info.Id. No other field of the info is
		/// read.
		/// </summary>
		public SoftwareLicense Convert(SecurityCredentials credentials, DBSession session, SoftwareLicenseInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			SoftwareLicense license = session.Load<SoftwareLicense>(info.Id);
			if (this._observer != null) this._observer.PostConvert(session, info);
			return license;
		}

		/// <summary>
		/// Saves the license on its own through the session, without calling CheckLocked or
		/// PersistSoftwareTitle.
		/// </summary>
		public void PersistSoftwareLicense(SecurityCredentials credentials, DBSession session, SoftwareLicense o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PrePersistSoftwareLicense(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostPersistSoftwareLicense(session, o);
		}

		public SoftwareLicensePermissionCollection GetSoftwareLicensePermissions(SecurityCredentials credentials, DBSession session, IdCollection ids)
		{
			if (this._observer != null) this._observer.PreGetSoftwareLicensePermissions(session, ids);
			SoftwareLicensePermissionCollection permissions = GetPermissions<SoftwareLicense, SoftwareLicensePermission, SoftwareLicensePermissionCollection>(credentials, session, ids);
			if (this._observer != null) this._observer.PostGetSoftwareLicensePermissions(session, ids);
			return permissions;
		}

		/// <summary>
		/// SoftwareTitleId is set before the license goes into the title's Licenses, so the record
		/// points at its title when PersistSoftwareTitle saves it. Failures name both the license
		/// description and the title.
		/// </summary>
		public void AddSoftwareLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToAdd)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddSoftwareLicense(session, lockedSoftwareTitle, softwareLicenseToAdd);
			try
			{
				CheckActive(lockedSoftwareTitle);
				CheckLocked(lockedSoftwareTitle, credentials);
				softwareLicenseToAdd.SoftwareTitleId = lockedSoftwareTitle.Id;
				lockedSoftwareTitle.Licenses.Add(softwareLicenseToAdd);
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.AddSoftwareLicenseError, ex, softwareLicenseToAdd.Description, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostAddSoftwareLicense(session, lockedSoftwareTitle, softwareLicenseToAdd);
		}

		/// <summary>
		/// Takes the licenses off the title, frees their assets and reports each deleted license.
		/// </summary>
		public void DeleteSoftwareLicenses(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicenseCollection softwareLicensesToDelete)
		{
			// Deleting demands DeleteTitle, whereas the other license changes demand ModifyTitle.
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDeleteSoftwareLicenses(session, lockedSoftwareTitle, softwareLicensesToDelete);
			try
			{
				CheckLocked(lockedSoftwareTitle, credentials);
				// For each license, in order: take it off the title, clear its associated assets,
				// delete it from the session, then pass it to HandleLicenseDeleted. The loop runs
				// over the result of ToArray rather than the collection itself, and the title is
				// saved once after all of them.
				foreach (SoftwareLicense license in softwareLicensesToDelete.ToArray())
				{
					lockedSoftwareTitle.Licenses.Remove(license);
					license.AssociatedAssets.Clear();
					session.Delete(license);
					this.HandleLicenseDeleted(credentials, session, license);
				}
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.DeleteSoftwareLicensesError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostDeleteSoftwareLicenses(session, lockedSoftwareTitle, softwareLicensesToDelete);
		}

		/// <summary>
		/// Marks the license retired, frees its assets and reports it.
		/// </summary>
		public void RetireLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRetire)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRetireLicense(session, lockedSoftwareTitle, softwareLicenseToRetire);
			try
			{
				// An Id of 0 is rejected with SoftwareTitleNotSaveError before any other check. An
				// already retired license is rejected next, with its description in the error.
				if (lockedSoftwareTitle.Id == 0)
				{
					throw new ErrorCodeException(SoftwareLicensingErrorCode.SoftwareTitleNotSaveError, null);
				}
				if (softwareLicenseToRetire.Retired)
				{
					throw new ErrorCodeException(SoftwareLicensingErrorCode.LicenseAlreadyRetiredError, null, softwareLicenseToRetire.Description);
				}
				CheckLocked(lockedSoftwareTitle, credentials);
				// The license stays in the title's Licenses, flagged Retired and with no
				// associated assets. Clearing the assets lets them be seated on another license of
				// this title, which ReplaceLicense relies on.
				softwareLicenseToRetire.Retired = true;
				softwareLicenseToRetire.AssociatedAssets.Clear();
				this.HandleLicenseRetired(credentials, session, softwareLicenseToRetire);
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RetireLicenseError, ex, softwareLicenseToRetire.Description, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRetireLicense(session, lockedSoftwareTitle, softwareLicenseToRetire);
		}

		/// <summary>
		/// Passes 0 as parentLicenseId, where UpgradeLicense passes the old license's Id.
		/// ReplaceLicense calls the public Retire, Add and Assign methods, so each runs its own
		/// Demand, hooks and Fail inside this method's hooks. A failure there is then passed to
		/// Fail a second time, with RenewLicenseError.
		/// </summary>
		public SoftwareLicense RenewLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToRenew, string newLicenseDescription, int licenseCountToRenew, AssociatedAssetCollection assetsToReassociate)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRenewLicense(session, lockedSoftwareTitle, softwareLicenseToRenew, newLicenseDescription, licenseCountToRenew, assetsToReassociate);
			SoftwareLicense renewedLicense;
			try
			{
				renewedLicense = this.ReplaceLicense(credentials, session, lockedSoftwareTitle, softwareLicenseToRenew, newLicenseDescription, licenseCountToRenew, assetsToReassociate, 0);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RenewLicenseError, ex, softwareLicenseToRenew.Description, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRenewLicense(session, lockedSoftwareTitle, softwareLicenseToRenew, newLicenseDescription, licenseCountToRenew, assetsToReassociate);
			return renewedLicense;
		}

		/// <summary>
		/// As renew, and the upgraded license's parent is the old one.
		/// </summary>
		public SoftwareLicense UpgradeLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToUpgrade, string newLicenseDescription, int licenseCountToUpgrade, AssociatedAssetCollection assetsToReassociate)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreUpgradeLicense(session, lockedSoftwareTitle, softwareLicenseToUpgrade, newLicenseDescription, licenseCountToUpgrade, assetsToReassociate);
			SoftwareLicense upgradedLicense;
			try
			{
				// The old license's Id becomes the new license's ParentLicenseId; otherwise this
				// is the same path as RenewLicense.
				upgradedLicense = this.ReplaceLicense(credentials, session, lockedSoftwareTitle, softwareLicenseToUpgrade, newLicenseDescription, licenseCountToUpgrade, assetsToReassociate, softwareLicenseToUpgrade.Id);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.UpgradeLicenseError, ex, softwareLicenseToUpgrade.Description, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostUpgradeLicense(session, lockedSoftwareTitle, softwareLicenseToUpgrade, newLicenseDescription, licenseCountToUpgrade, assetsToReassociate);
			return upgradedLicense;
		}

		/// <summary>
		/// Copies the edited license onto the stored one and handles a changed purchase order
		/// number.
		/// </summary>
		public void HandleLicenseChanged(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense softwareLicenseToEdit, SoftwareLicense editedSoftwareLicense)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleLicenseChanged(session, lockedSoftwareTitle, softwareLicenseToEdit, editedSoftwareLicense);
			try
			{
				// A retired license cannot be edited, and this check comes before CheckLocked.
				if (softwareLicenseToEdit.Retired)
				{
					throw new ErrorCodeException(SoftwareLicensingErrorCode.CannotEditARetiredLicenseError, null, softwareLicenseToEdit.Description);
				}
				CheckLocked(lockedSoftwareTitle, credentials);
				// The purchase order numbers are compared before the copy, because afterwards they
				// would always match and the change would go unseen.
				bool purchaseOrderNumberChanged = softwareLicenseToEdit.PurchaseOrderNumber != editedSoftwareLicense.PurchaseOrderNumber;
				// Copies the description, count, purchase order number, expiration date and four
				// lookup ids. Id, Retired, SoftwareTitleId, ParentLicenseId and the associated
				// assets are not copied by this method.
				softwareLicenseToEdit.Description = editedSoftwareLicense.Description;
				softwareLicenseToEdit.LicenseCount = editedSoftwareLicense.LicenseCount;
				softwareLicenseToEdit.PurchaseOrderNumber = editedSoftwareLicense.PurchaseOrderNumber;
				softwareLicenseToEdit.ExpirationDate = editedSoftwareLicense.ExpirationDate;
				softwareLicenseToEdit.StatusId = editedSoftwareLicense.StatusId;
				softwareLicenseToEdit.TypeId = editedSoftwareLicense.TypeId;
				softwareLicenseToEdit.SourceTypeId = editedSoftwareLicense.SourceTypeId;
				softwareLicenseToEdit.OriginId = editedSoftwareLicense.OriginId;
				if (purchaseOrderNumberChanged)
				{
					this.HandlePurchaseOrderNumberChange(credentials, session, softwareLicenseToEdit);
				}
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.HandleLicenseChangedError, ex, lockedSoftwareTitle.Name, softwareLicenseToEdit.Description);
			}
			if (this._observer != null) this._observer.PostHandleLicenseChanged(session, lockedSoftwareTitle, softwareLicenseToEdit, editedSoftwareLicense);
		}

		/// <summary>
		/// Each asset must be associated with the title and hold no license of it yet, and the
		/// license must have a free seat; the asset representation then names the license.
		/// </summary>
		public void AssignLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentationCollection, SoftwareLicense softwareLicense)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAssignLicense(session, lockedSoftwareTitle, assetRepresentationCollection, softwareLicense);
			// assetId lives outside the try so the Fail message names the asset being handled when
			// the error arose. It is 0 if the error came before the loop.
			int assetId = 0;
			try
			{
				CheckActive(lockedSoftwareTitle);
				CheckLocked(lockedSoftwareTitle, credentials);
				// The associated ids are read once, before any seat is given. Every asset must be
				// in that set, and AddAssetToLicense then enforces one license per title per asset
				// and the seat count.
				IdCollection associatedAssetIds = GetAssociatedAssetIds(session, lockedSoftwareTitle);
				foreach (AssetRepresentation assetRepresentation in assetRepresentationCollection)
				{
					assetId = assetRepresentation.AssetId;
					if (!associatedAssetIds.Contains(assetId))
					{
						throw new ErrorCodeException(SoftwareLicensingErrorCode.AssetIsNotAssociatedWithTitleError, null);
					}
					AddAssetToLicense(lockedSoftwareTitle, softwareLicense, assetId);
					// The representation names the license only after the seat is taken. The title
					// is saved once, after every asset has passed.
					assetRepresentation.SoftwareLicenseId = softwareLicense.Id;
				}
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.AssignLicenseError, ex, softwareLicense.Description, assetId, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostAssignLicense(session, lockedSoftwareTitle, assetRepresentationCollection, softwareLicense);
		}

		/// <summary>
		/// Frees each asset from the title's license that holds it, clears the representation and
		/// reports the revocation.
		/// </summary>
		public void RevokeLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, AssetRepresentationCollection assetRepresentations)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRevokeLicense(session, lockedSoftwareTitle, assetRepresentations);
			// As in AssignLicense, assetId sits outside the try so Fail can name the asset in
			// hand.
			int assetId = 0;
			try
			{
				CheckLocked(lockedSoftwareTitle, credentials);
				foreach (AssetRepresentation assetRepresentation in assetRepresentations)
				{
					assetId = assetRepresentation.AssetId;
					// AddAssetToLicense allows at most one license per title to seat an asset, so
					// the first match is the only one. An asset with no license is skipped, but
					// its representation is still reset to 0.
					SoftwareLicense license = FindLicenseHolding(lockedSoftwareTitle, assetId);
					if (license != null)
					{
						AssociatedAsset associatedAsset = FindAssociatedAsset(license, assetId);
						license.AssociatedAssets.Remove(associatedAsset);
						// HandleLicenseRevoked receives the removed AssociatedAsset as well as its
						// license.
						this.HandleLicenseRevoked(credentials, session, license, associatedAsset);
					}
					assetRepresentation.SoftwareLicenseId = 0;
				}
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RevokeLicenseError, ex, assetId, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRevokeLicense(session, lockedSoftwareTitle, assetRepresentations);
		}

		public void RevokeLicense(SecurityCredentials credentials, DBSession session, int softwareTitleId, int assetId)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRevokeLicense(session, softwareTitleId, assetId);
			// Wraps the single asset in a one-item representation collection and runs the
			// title-object overload on the locked title. Demand and the hooks therefore run here
			// with ids and again inside with the title. assetId is passed after the error code as
			// an extra argument.
			this.WorkOnLockedSoftwareTitle(credentials, session, softwareTitleId, delegate(SoftwareTitle softwareTitle)
			{
				AssetRepresentation assetRepresentation = new AssetRepresentation();
				assetRepresentation.AssetId = assetId;
				AssetRepresentationCollection assetRepresentations = new AssetRepresentationCollection();
				assetRepresentations.Add(assetRepresentation);
				this.RevokeLicense(credentials, session, softwareTitle, assetRepresentations);
			}, SoftwareLicensingErrorCode.RevokeLicenseError, assetId);
			if (this._observer != null) this._observer.PostRevokeLicense(session, softwareTitleId, assetId);
		}

		/// <summary>
		/// Adds the assets to the license under the seat and one-license rules, and gives the title
		/// an asset relationship for each asset it does not yet associate; saves neither.
		/// </summary>
		public void AddAssetsToLicense(SecurityCredentials credentials, DBSession session, SoftwareLicense license, SoftwareTitle softwareTitle, IdCollection assetIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddAssetsToLicense(session, license, softwareTitle, assetIds);
			try
			{
				// No CheckActive or CheckLocked call is made here. An empty or null list is
				// rejected with the license description in the error.
				if (assetIds == null || assetIds.Count == 0)
				{
					throw new ErrorCodeException(SoftwareLicensingErrorCode.ListOfAssetsToAddIsEmptyError, null, license.Description);
				}
				// The title's associated ids are read once, before the loop. Each asset gets its
				// seat first; then, if the title has no link to it yet, an AssetRelationship is
				// added to the title's Assets. A repeated id fails on its second pass: the first
				// pass seated it, so AddAssetToLicense raises
				// AssetIsAlreadyAssociatedWithALicenseOfThisTitle.
				IdCollection associatedAssetIds = GetAssociatedAssetIds(session, softwareTitle);
				foreach (int assetId in assetIds)
				{
					AddAssetToLicense(softwareTitle, license, assetId);
					if (!associatedAssetIds.Contains(assetId))
					{
						AssetRelationship assetRelationship = new AssetRelationship();
						assetRelationship.SoftwareTitleId = softwareTitle.Id;
						assetRelationship.AssetId = assetId;
						softwareTitle.Assets.Add(assetRelationship);
					}
				}
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.AddAssetsToLicenseError, ex, license.Description);
			}
			if (this._observer != null) this._observer.PostAddAssetsToLicense(session, license, softwareTitle, assetIds);
		}

		/// <summary>
		/// Retires the old license and adds a new one with its lookups, purchase order number and
		/// expiration date, the new description and count, and the assets to reassociate; a count
		/// too small for those assets raises InsufficientLicenseCountError before either is done.
		/// </summary>
		private SoftwareLicense ReplaceLicense(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, SoftwareLicense oldLicense, string newLicenseDescription, int licenseCount, AssociatedAssetCollection assetsToReassociate, int parentLicenseId)
		{
			// Asset ids are copied into new representations before RetireLicense runs.
			// RetireLicense clears the old license's associated assets, so this copy keeps the ids
			// even when assetsToReassociate is that same collection. A null assetsToReassociate
			// means no assets.
			AssetRepresentationCollection assetRepresentations = new AssetRepresentationCollection();
			if (assetsToReassociate != null)
			{
				foreach (AssociatedAsset associatedAsset in assetsToReassociate)
				{
					AssetRepresentation assetRepresentation = new AssetRepresentation();
					assetRepresentation.AssetId = associatedAsset.AssetId;
					assetRepresentations.Add(assetRepresentation);
				}
			}
			// The count is checked before anything changes. Three assets with licenseCount 2 fail
			// here and the old license is left unretired; two assets with licenseCount 2 pass and
			// fill every seat.
			if (assetRepresentations.Count > licenseCount)
			{
				throw new ErrorCodeException(SoftwareLicensingErrorCode.InsufficientLicenseCountError, null);
			}
			// Retiring first frees the assets from the old license. Otherwise AddAssetToLicense
			// would find them still held by a license of this title when AssignLicense seats them
			// on the new one.
			this.RetireLicense(credentials, session, lockedSoftwareTitle, oldLicense);
			SoftwareLicense newLicense = new SoftwareLicense();
			newLicense.Description = newLicenseDescription;
			newLicense.LicenseCount = licenseCount;
			// The purchase order number, expiration date and four lookup ids come from the old
			// license. SoftwareTitleId is set later, by AddSoftwareLicense.
			newLicense.PurchaseOrderNumber = oldLicense.PurchaseOrderNumber;
			newLicense.ExpirationDate = oldLicense.ExpirationDate;
			newLicense.StatusId = oldLicense.StatusId;
			newLicense.TypeId = oldLicense.TypeId;
			newLicense.SourceTypeId = oldLicense.SourceTypeId;
			newLicense.OriginId = oldLicense.OriginId;
			newLicense.ParentLicenseId = parentLicenseId;
			this.AddSoftwareLicense(credentials, session, lockedSoftwareTitle, newLicense);
			// AssignLicense is called only when there is at least one asset to seat.
			if (assetRepresentations.Count > 0)
			{
				this.AssignLicense(credentials, session, lockedSoftwareTitle, assetRepresentations, newLicense);
			}
			return newLicense;
		}

		/// <summary>
		/// Gives the asset a seat of the license: it must hold no license of the title yet, and
		/// the license must have a free seat.
		/// </summary>
		private static void AddAssetToLicense(SoftwareTitle softwareTitle, SoftwareLicense license, int assetId)
		{
			// Two tests apply: whether any license in the title's Licenses already seats the
			// asset, and whether the target license itself does. The second also covers a license
			// not yet in Licenses. Either failure raises the error naming the asset and the title.
			if (FindLicenseHolding(softwareTitle, assetId) != null || FindAssociatedAsset(license, assetId) != null)
			{
				throw new ErrorCodeException(SoftwareLicensingErrorCode.AssetIsAlreadyAssociatedWithALicenseOfThisTitle, null, assetId, softwareTitle.Name);
			}
			// Seats are full once the count reaches LicenseCount. With LicenseCount 2 and two
			// assets seated, a third raises InsufficientLicenseCountError; with LicenseCount 0,
			// every assignment fails.
			if (license.AssociatedAssets.Count >= license.LicenseCount)
			{
				throw new ErrorCodeException(SoftwareLicensingErrorCode.InsufficientLicenseCountError, null);
			}
			AssociatedAsset associatedAsset = new AssociatedAsset();
			associatedAsset.AssetId = assetId;
			license.AssociatedAssets.Add(associatedAsset);
		}

		/// <summary>
		/// Returns the first license in the title's Licenses, retired ones included, whose
		/// associated assets contain the asset, or null if none does.
		/// </summary>
		private static SoftwareLicense FindLicenseHolding(SoftwareTitle softwareTitle, int assetId)
		{
			return softwareTitle.Licenses.Find(delegate(SoftwareLicense license) { return FindAssociatedAsset(license, assetId) != null; });
		}

		private static AssociatedAsset FindAssociatedAsset(SoftwareLicense license, int assetId)
		{
			return license.AssociatedAssets.Find(delegate(AssociatedAsset associatedAsset) { return associatedAsset.AssetId == assetId; });
		}

		#endregion SoftwareLicenses

		#region Relationships

		/// <summary>
		/// Each relationship getter checks ViewTitle, then loads one record of its type by an
		/// untyped id through the Load helper, between the observer hooks.
		/// </summary>
		public ProductRelationship GetProductRelationship(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetProductRelationship(session, id);
			ProductRelationship relationship = Load<ProductRelationship>(session, id);
			if (this._observer != null) this._observer.PostGetProductRelationship(session, id);
			return relationship;
		}

		public FileRelationship GetFileRelationship(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetFileRelationship(session, id);
			FileRelationship relationship = Load<FileRelationship>(session, id);
			if (this._observer != null) this._observer.PostGetFileRelationship(session, id);
			return relationship;
		}

		public ProgramRelationship GetProgramRelationship(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetProgramRelationship(session, id);
			ProgramRelationship relationship = Load<ProgramRelationship>(session, id);
			if (this._observer != null) this._observer.PostGetProgramRelationship(session, id);
			return relationship;
		}

		public AssetRelationship GetAssetRelationship(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAssetRelationship(session, id);
			AssetRelationship relationship = Load<AssetRelationship>(session, id);
			if (this._observer != null) this._observer.PostGetAssetRelationship(session, id);
			return relationship;
		}

		#endregion Relationships
	}
}
