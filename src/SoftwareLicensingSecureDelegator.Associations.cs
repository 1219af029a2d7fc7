/*
 * Links software titles to master items, files and programs, and answers which titles and assets
 * are linked to which. Each public method first calls Demand, then the optional _observer's Pre
 * hook, does its work and ends with the Post hook. An exception inside the try is passed to Fail
 * with an operation-specific error code, and the Post hook is then skipped. Overloads taking a
 * title id hand a delegate to WorkOnLockedSoftwareTitle, which calls the overload taking the title
 * object. Adding and removing both go through the generic AddRelationships and
 * RemoveRelationships, which end with a single PersistSoftwareTitle call.
 */
namespace BrariVan.Business.SoftwareLicensing
{
	using System;
	using System.Collections.Generic;

	using BrariVan.Core.BOM;
	using BrariVan.Core.BOM.SoftwareLicensing;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;
	using BrariVan.Framework.ErrorHandling;

	public partial class SoftwareLicensingSecureDelegator
	{
		#region Associations

		/// <summary>
		/// Products are ProductRelationship records keyed by MasterItemId. The two delegates tell
		/// AddRelationships how to read that id from a record and how to build a record from an id,
		/// so the same helper serves files and programs.
		/// </summary>
		public void AddMasterItemsToSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection productIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddMasterItemsToSoftwareTitle(session, lockedSoftwareTitle, productIds);
			try
			{
				// The empty-list and already-associated errors are raised inside this try. They
				// therefore reach Fail along with AddMasterItemsError and the title name.
				this.AddRelationships(credentials, session, lockedSoftwareTitle, lockedSoftwareTitle.Products, productIds,
					SoftwareLicensingErrorCode.ListOfProductsToAddIsEmptyError, SoftwareLicensingErrorCode.MasterItemsAlreadyAssociatedWithSoftwareTitle,
					delegate(ProductRelationship product) { return product.MasterItemId; },
					delegate(int productId) { ProductRelationship product = new ProductRelationship(); product.MasterItemId = productId; return product; });
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.AddMasterItemsError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostAddMasterItemsToSoftwareTitle(session, lockedSoftwareTitle, productIds);
		}

		/// <summary>
		/// Demand and the hooks run here with the id. The delegate then reaches the title overload,
		/// which runs them again with the title object, so an observer sees two Pre calls and two
		/// Post calls for one request.
		/// </summary>
		public void AddMasterItemsToSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId, IdCollection productIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddMasterItemsToSoftwareTitle(session, softwareTitleId, productIds);
			this.WorkOnLockedSoftwareTitle(credentials, session, softwareTitleId, delegate(SoftwareTitle softwareTitle)
			{
				this.AddMasterItemsToSoftwareTitle(credentials, session, softwareTitle, productIds);
			}, SoftwareLicensingErrorCode.AddMasterItemsError);
			if (this._observer != null) this._observer.PostAddMasterItemsToSoftwareTitle(session, softwareTitleId, productIds);
		}

		/// <summary>
		/// Records are matched against the title's Products by Id, so the collection may hold
		/// separately loaded copies rather than the title's own records.
		/// </summary>
		public void RemoveMasterItemsFromSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, ProductRelationshipCollection products)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRemoveMasterItemsFromSoftwareTitle(session, lockedSoftwareTitle, products);
			try
			{
				this.RemoveRelationships(credentials, session, lockedSoftwareTitle, lockedSoftwareTitle.Products, products);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RemoveMasterItemsError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRemoveMasterItemsFromSoftwareTitle(session, lockedSoftwareTitle, products);
		}

		/// <summary>
		/// Same two-level pattern as the id overload for adding: the hooks fire once with the id
		/// and once more with the title.
		/// </summary>
		public void RemoveMasterItemsFromSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId, ProductRelationshipCollection products)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRemoveMasterItemsFromSoftwareTitle(session, softwareTitleId, products);
			this.WorkOnLockedSoftwareTitle(credentials, session, softwareTitleId, delegate(SoftwareTitle softwareTitle)
			{
				this.RemoveMasterItemsFromSoftwareTitle(credentials, session, softwareTitle, products);
			}, SoftwareLicensingErrorCode.RemoveMasterItemsError);
			if (this._observer != null) this._observer.PostRemoveMasterItemsFromSoftwareTitle(session, softwareTitleId, products);
		}

		/// <summary>
		/// Files are FileRelationship records keyed by FileId. Apart from that, and the
		/// file-specific error codes, this follows the master-item overload.
		/// </summary>
		public void AddFilesToSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection fileIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddFilesToSoftwareTitle(session, lockedSoftwareTitle, fileIds);
			try
			{
				this.AddRelationships(credentials, session, lockedSoftwareTitle, lockedSoftwareTitle.Files, fileIds,
					SoftwareLicensingErrorCode.ListOfFilesToAddIsEmptyError, SoftwareLicensingErrorCode.FilesAlreadyAssociatedWithSoftwareTitle,
					delegate(FileRelationship file) { return file.FileId; },
					delegate(int fileId) { FileRelationship file = new FileRelationship(); file.FileId = fileId; return file; });
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.AddFilesError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostAddFilesToSoftwareTitle(session, lockedSoftwareTitle, fileIds);
		}

		/// <summary>
		/// The hooks fire with the id here and again with the title inside the delegate.
		/// </summary>
		public void AddFilesToSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId, IdCollection fileIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddFilesToSoftwareTitle(session, softwareTitleId, fileIds);
			this.WorkOnLockedSoftwareTitle(credentials, session, softwareTitleId, delegate(SoftwareTitle softwareTitle)
			{
				this.AddFilesToSoftwareTitle(credentials, session, softwareTitle, fileIds);
			}, SoftwareLicensingErrorCode.AddFilesError);
			if (this._observer != null) this._observer.PostAddFilesToSoftwareTitle(session, softwareTitleId, fileIds);
		}

		/// <summary>
		/// Records are matched against the title's Files by Id. Any failure is passed to Fail with
		/// RemoveFilesError and the title name.
		/// </summary>
		public void RemoveFilesFromSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, FileRelationshipCollection files)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRemoveFilesFromSoftwareTitle(session, lockedSoftwareTitle, files);
			try
			{
				this.RemoveRelationships(credentials, session, lockedSoftwareTitle, lockedSoftwareTitle.Files, files);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RemoveFilesError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRemoveFilesFromSoftwareTitle(session, lockedSoftwareTitle, files);
		}

		/// <summary>
		/// Programs are ProgramRelationship records keyed by ProgramId. Otherwise this follows the
		/// master-item overload, with the program-specific error codes.
		/// </summary>
		public void AddProgramsToSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, IdCollection programIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddProgramsToSoftwareTitle(session, lockedSoftwareTitle, programIds);
			try
			{
				this.AddRelationships(credentials, session, lockedSoftwareTitle, lockedSoftwareTitle.Programs, programIds,
					SoftwareLicensingErrorCode.ListOfProgramsToAddIsEmptyError, SoftwareLicensingErrorCode.ProgramsAlreadyAssociatedWithSoftwareTitle,
					delegate(ProgramRelationship program) { return program.ProgramId; },
					delegate(int programId) { ProgramRelationship program = new ProgramRelationship(); program.ProgramId = programId; return program; });
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.AddProgramsError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostAddProgramsToSoftwareTitle(session, lockedSoftwareTitle, programIds);
		}

		/// <summary>
		/// The hooks fire with the id here and again with the title inside the delegate.
		/// </summary>
		public void AddProgramsToSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId, IdCollection programIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreAddProgramsToSoftwareTitle(session, softwareTitleId, programIds);
			this.WorkOnLockedSoftwareTitle(credentials, session, softwareTitleId, delegate(SoftwareTitle softwareTitle)
			{
				this.AddProgramsToSoftwareTitle(credentials, session, softwareTitle, programIds);
			}, SoftwareLicensingErrorCode.AddProgramsError);
			if (this._observer != null) this._observer.PostAddProgramsToSoftwareTitle(session, softwareTitleId, programIds);
		}

		/// <summary>
		/// Records are matched against the title's Programs by Id.
		/// </summary>
		public void RemoveProgramsFromSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, ProgramRelationshipCollection programs)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRemoveProgramsFromSoftwareTitle(session, lockedSoftwareTitle, programs);
			try
			{
				this.RemoveRelationships(credentials, session, lockedSoftwareTitle, lockedSoftwareTitle.Programs, programs);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RemoveProgramsError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRemoveProgramsFromSoftwareTitle(session, lockedSoftwareTitle, programs);
		}

		/// <summary>
		/// Scans every stored title rather than querying by master item. A title qualifies when any
		/// of its Products has the given MasterItemId, and each match is passed through FillFigures
		/// before it is collected. Failures are reported with the master item id, because no single
		/// title is in hand.
		/// </summary>
		public SoftwareTitleCollection FindSoftwareTitlesAssociatedWithMasterItem(SecurityCredentials credentials, DBSession session, int masterItemId)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreFindSoftwareTitlesAssociatedWithMasterItem(session, masterItemId);
			SoftwareTitleCollection softwareTitles = new SoftwareTitleCollection();
			try
			{
				foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
				{
					if (softwareTitle.Products.Exists(delegate(ProductRelationship product) { return product.MasterItemId == masterItemId; }))
					{
						softwareTitles.Add(FillFigures(session, softwareTitle));
					}
				}
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.FindSoftwareTitleAssociatedWithMasteItemError, ex, masterItemId);
			}
			if (this._observer != null) this._observer.PostFindSoftwareTitlesAssociatedWithMasterItem(session, masterItemId);
			return softwareTitles;
		}

		/// <summary>
		/// A title is listed when any id from GetAssociatedAssetIds for it appears in assetIds. For
		/// example, with assetIds {3}, a title associated with {1, 3} is listed and one associated
		/// with {1, 2} is not. Each title is visited once, so it appears at most once. There is no
		/// try here, so exceptions propagate unchanged and the Post hook is skipped.
		/// </summary>
		public IdCollection GetSoftwareTitleIdsAssociatedWithAssets(SecurityCredentials credentials, DBSession session, IdCollection assetIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareTitleIdsAssociatedWithAssets(session, assetIds);
			IdCollection softwareTitleIds = new IdCollection();
			foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
			{
				if (GetAssociatedAssetIds(session, softwareTitle).Exists(delegate(int assetId) { return assetIds.Contains(assetId); }))
				{
					softwareTitleIds.Add(softwareTitle.Id);
				}
			}
			if (this._observer != null) this._observer.PostGetSoftwareTitleIdsAssociatedWithAssets(session, assetIds);
			return softwareTitleIds;
		}

		/// <summary>
		/// Builds the union of the listed titles' assets in first-seen order. For example, titles
		/// with assets {1, 2} and {2, 5} give {1, 2, 5}. An id for which session.Load returns null
		/// is skipped rather than raising an error.
		/// </summary>
		public IdCollection GetAssetIdsAssociatedWithSoftwareTitles(SecurityCredentials credentials, DBSession session, IdCollection softwareTitleIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAssetIdsAssociatedWithSoftwareTitles(session, softwareTitleIds);
			IdCollection assetIds = new IdCollection();
			foreach (int softwareTitleId in softwareTitleIds)
			{
				SoftwareTitle softwareTitle = session.Load<SoftwareTitle>(softwareTitleId);
				if (softwareTitle != null)
				{
					foreach (int assetId in GetAssociatedAssetIds(session, softwareTitle))
					{
						if (!assetIds.Contains(assetId))
						{
							assetIds.Add(assetId);
						}
					}
				}
			}
			if (this._observer != null) this._observer.PostGetAssetIdsAssociatedWithSoftwareTitles(session, softwareTitleIds);
			return assetIds;
		}

		/// <summary>
		/// Gives an active title a relationship record for each id and saves it. The list must not
		/// be empty, and no title may hold any of the ids already.
		/// </summary>
		private void AddRelationships<T>(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, List<T> relationships, IdCollection ids,
			SoftwareLicensingErrorCode emptyListErrorCode, SoftwareLicensingErrorCode alreadyAssociatedErrorCode, Converter<T, int> relatedIdOf, Converter<int, T> createRelationship)
			where T : SoftwareTitleRelationship
		{
			// Checks run in this order: CheckActive, the empty list, ids already held, then
			// CheckLocked. The first check to fail decides the error.
			CheckActive(lockedSoftwareTitle);
			if (ids == null || ids.Count == 0)
			{
				throw new ErrorCodeException(emptyListErrorCode, null, lockedSoftwareTitle.Name);
			}
			// The pool tested against is every stored record of this type across all titles, plus
			// the title's own list. The title's list also covers records added in memory but not
			// yet saved.
			List<T> heldRelationships = session.LoadAll<T>();
			heldRelationships.AddRange(relationships);
			// Held ids are kept as strings so they can go straight into string.Join for the error
			// text. The Contains test lists each id once even when ids repeats it: ids {4, 7, 4}
			// with 4 already held gives the argument "4".
			List<string> heldIds = new List<string>();
			foreach (int id in ids)
			{
				if (!heldIds.Contains(id.ToString()) && heldRelationships.Exists(delegate(T relationship) { return relatedIdOf(relationship) == id; }))
				{
					heldIds.Add(id.ToString());
				}
			}
			if (heldIds.Count > 0)
			{
				throw new ErrorCodeException(alreadyAssociatedErrorCode, null, string.Join(", ", heldIds.ToArray()));
			}
			// CheckLocked runs only once the request is known to be valid, just before the title's
			// list is changed.
			CheckLocked(lockedSoftwareTitle, credentials);
			// New records go into the title's own list and are saved together by one
			// PersistSoftwareTitle call, not one by one.
			foreach (int id in ids)
			{
				relationships.Add(createRelationship(id));
			}
			this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
		}

		/// <summary>
		/// Takes the title's relationship records of the given ids off it, and saves it.
		/// </summary>
		private void RemoveRelationships<T>(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle, List<T> relationships, List<T> relationshipsToRemove)
			where T : SoftwareTitleRelationship
		{
			// Removal calls only CheckLocked, with no CheckActive. An empty relationshipsToRemove
			// still leads to a PersistSoftwareTitle call.
			CheckLocked(lockedSoftwareTitle, credentials);
			foreach (T relationshipToRemove in relationshipsToRemove)
			{
				// Matching is by Id, not by reference. A record whose Id the title does not hold
				// is ignored.
				T relationship = relationships.Find(delegate(T held) { return held.Id == relationshipToRemove.Id; });
				if (relationship != null)
				{
					// Each match is taken off the title's list and deleted from the session. The
					// title itself is saved once, after the loop.
					relationships.Remove(relationship);
					session.Delete(relationship);
				}
			}
			this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
		}

		#endregion Associations
	}
}
