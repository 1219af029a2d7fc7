/*
 * Creates, loads, locks, saves, retires and deletes software title records, and looks them up by
 * id or name. A lock is the caller's user name in the title's LockedBy. PersistSoftwareTitle and
 * RetireSoftwareTitle require the caller to hold it, and retiring by id takes and releases the
 * lock around the work through WorkOnLockedSoftwareTitle. Titles handed back mostly come through
 * FillFigures, so their license counts and usage are current. Failures pass through Fail, which
 * wraps them in the method's error code unless they are security errors, validation errors or
 * already carry that code.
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
		#region SoftwareTitles

		public SoftwareTitle CreateSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.AddTitle);
			if (this._observer != null) this._observer.PreCreateSoftwareTitle(session, o);
			// SaveSoftwareTitle stamps the title's new Id onto its licenses and relationship
			// records and fills in its figures, so the returned object carries both. Creating a
			// title needs no lock.
			SaveSoftwareTitle(session, o);
			if (this._observer != null) this._observer.PostCreateSoftwareTitle(session, o);
			return o;
		}

		/// <summary>
		/// Asked to lock, the title is locked for the caller when no other user holds it.
		/// </summary>
		public SoftwareTitle GetSoftwareTitle(SecurityCredentials credentials, DBSession session, int id, bool lockSoftwareTitle)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareTitle(session, id, lockSoftwareTitle);
			SoftwareTitle softwareTitle;
			try
			{
				// A missing id raises GetSoftwareTitleError. Because that matches this method's
				// code, Fail raises it unchanged rather than wrapping it.
				softwareTitle = LoadSoftwareTitle(session, id);
				if (lockSoftwareTitle)
				{
					// The lock result is ignored, and the title is returned either way. A caller
					// learns whether it holds the lock by reading LockedBy.
					this.LockSoftwareTitle(credentials, session, softwareTitle);
				}
				FillFigures(session, softwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.GetSoftwareTitleError, ex, id);
			}
			if (this._observer != null) this._observer.PostGetSoftwareTitle(session, id, lockSoftwareTitle);
			return softwareTitle;
		}

		/// <summary>
		/// True when the caller now holds the lock, false when another user does.
		/// </summary>
		public bool LockSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockableObject)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreLockSoftwareTitle(session, lockableObject);
			// The lock succeeds when the title is free or already held by the caller, so
			// re-locking your own title returns true. For example, if LockedBy is "userA" and the
			// caller is "userB", the result is false and LockedBy is unchanged.
			bool isLocked = lockableObject.LockedBy == null || IsLockedBy(lockableObject, credentials);
			if (isLocked)
			{
				// The lock lives in this object's LockedBy; this method makes no session call to
				// store it.
				lockableObject.LockedBy = credentials.UserName;
			}
			if (this._observer != null) this._observer.PostLockSoftwareTitle(session, lockableObject);
			return isLocked;
		}

		/// <summary>
		/// True when the caller's lock was removed, false otherwise.
		/// </summary>
		public bool UnlockSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockableObject)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreUnlockSoftwareTitle(session, lockableObject);
			// Only the caller's own lock can be removed, so a free title or one held by another
			// user gives false.
			bool isUnlocked = IsLockedBy(lockableObject, credentials);
			if (isUnlocked)
			{
				lockableObject.LockedBy = null;
			}
			if (this._observer != null) this._observer.PostUnlockSoftwareTitle(session, lockableObject);
			return isUnlocked;
		}

		public void BatchLockSoftwareTitles(SecurityCredentials credentials, DBSession session, IdCollection softwareTitleIds, out IdCollection failedToLockIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			IdCollection observedIds;
			if (this._observer != null) this._observer.PreBatchLockSoftwareTitles(session, softwareTitleIds, out observedIds);
			failedToLockIds = new IdCollection();
			// For example, with ids {1, 2, 3}, where 2 does not exist and 3 is held by another
			// user, failedToLockIds ends as {2, 3}.
			foreach (int softwareTitleId in softwareTitleIds)
			{
				SoftwareTitle softwareTitle = session.Load<SoftwareTitle>(softwareTitleId);
				// A missing title counts as a failure. LockSoftwareTitle demands ModifyTitle again
				// for each title.
				if (softwareTitle == null || !this.LockSoftwareTitle(credentials, session, softwareTitle))
				{
					failedToLockIds.Add(softwareTitleId);
				}
			}
			if (this._observer != null) this._observer.PostBatchLockSoftwareTitles(session, softwareTitleIds, out observedIds);
		}

		public void BatchUnLockSoftwareTitles(SecurityCredentials credentials, DBSession session, IdCollection softwareTitleIds, out IdCollection failedToUnlockIds)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			IdCollection observedIds;
			if (this._observer != null) this._observer.PreBatchUnLockSoftwareTitles(session, softwareTitleIds, out observedIds);
			failedToUnlockIds = new IdCollection();
			foreach (int softwareTitleId in softwareTitleIds)
			{
				SoftwareTitle softwareTitle = session.Load<SoftwareTitle>(softwareTitleId);
				// Missing titles and titles the caller does not hold are reported as failures.
				if (softwareTitle == null || !this.UnlockSoftwareTitle(credentials, session, softwareTitle))
				{
					failedToUnlockIds.Add(softwareTitleId);
				}
			}
			if (this._observer != null) this._observer.PostBatchUnLockSoftwareTitles(session, softwareTitleIds, out observedIds);
		}

		/// <summary>
		/// Saves a title the caller holds locked; any other raises PersistSoftwareTitleError.
		/// </summary>
		public void PersistSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PrePersistSoftwareTitle(session, lockedSoftwareTitle);
			try
			{
				// The lock is checked before anything is saved, so a title the caller does not
				// hold is not written. CheckLocked raises PersistSoftwareTitleError, which Fail
				// passes on unchanged.
				CheckLocked(lockedSoftwareTitle, credentials);
				SaveSoftwareTitle(session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.PersistSoftwareTitleError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostPersistSoftwareTitle(session, lockedSoftwareTitle);
		}

		/// <summary>
		/// Removes the title with its licenses and relationship records.
		/// </summary>
		public void DeleteSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDeleteSoftwareTitle(session, softwareTitleId);
			// An unknown id deletes nothing and raises no error.
			SoftwareTitle softwareTitle = session.Load<SoftwareTitle>(softwareTitleId);
			if (softwareTitle != null)
			{
				// Licenses and relationship records are deleted first, and the title itself last.
				DeleteAll(session, softwareTitle.Licenses);
				DeleteAll(session, softwareTitle.Products);
				DeleteAll(session, softwareTitle.Files);
				DeleteAll(session, softwareTitle.Programs);
				DeleteAll(session, softwareTitle.Assets);
				session.Delete(softwareTitle);
			}
			if (this._observer != null) this._observer.PostDeleteSoftwareTitle(session, softwareTitleId);
		}

		public void RetireSoftwareTitle(SecurityCredentials credentials, DBSession session, SoftwareTitle lockedSoftwareTitle)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRetireSoftwareTitle(session, lockedSoftwareTitle);
			try
			{
				// CheckActive runs first. SoftwareTitleNotActiveError is in ValidationErrorCodes,
				// so Fail raises it unchanged. The PersistSoftwareTitleError from CheckLocked is
				// not in that list, so it arrives wrapped in RetireSoftwareTitleError.
				CheckActive(lockedSoftwareTitle);
				CheckLocked(lockedSoftwareTitle, credentials);
				lockedSoftwareTitle.Active = false;
				// Active is cleared before the save, so PersistSoftwareTitle stores the retired
				// state. It checks the lock again and refills the figures.
				this.PersistSoftwareTitle(credentials, session, lockedSoftwareTitle);
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.RetireSoftwareTitleError, ex, lockedSoftwareTitle.Name);
			}
			if (this._observer != null) this._observer.PostRetireSoftwareTitle(session, lockedSoftwareTitle);
		}

		public void RetireSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreRetireSoftwareTitle(session, softwareTitleId);
			// The helper loads and locks the title, runs the delegate, and unlocks in a finally
			// block even when the work fails. A title held by another user raises
			// PersistSoftwareTitleError, wrapped in RetireSoftwareTitleError with the title's
			// name.
			this.WorkOnLockedSoftwareTitle(credentials, session, softwareTitleId, delegate(SoftwareTitle softwareTitle)
			{
				this.RetireSoftwareTitle(credentials, session, softwareTitle);
			}, SoftwareLicensingErrorCode.RetireSoftwareTitleError);
			if (this._observer != null) this._observer.PostRetireSoftwareTitle(session, softwareTitleId);
		}

		public SoftwareTitleInfo GetSoftwareTitleInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareTitleInfo(session, id);
			// The id goes through Convert.ToInt32, so a boxed int or a numeric string such as "12"
			// both work. A missing title gives a null info.
			SoftwareTitleInfo info = ToInfo<SoftwareTitleInfo>(Load<SoftwareTitle>(session, id));
			if (this._observer != null) this._observer.PostGetSoftwareTitleInfo(session, id);
			return info;
		}

		public SoftwareTitle Convert(SecurityCredentials credentials, DBSession session, SoftwareTitleInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			// FillFigures returns null for a null title, so an unknown id yields null rather than
			// an exception.
			SoftwareTitle softwareTitle = FillFigures(session, session.Load<SoftwareTitle>(info.Id));
			if (this._observer != null) this._observer.PostConvert(session, info);
			return softwareTitle;
		}

		public SoftwareTitleInfoCollection GetSoftwareTitleInfosForIds(SecurityCredentials credentials, DBSession session, IdCollection ids)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareTitleInfosForIds(session, ids);
			SoftwareTitleInfoCollection infos = new SoftwareTitleInfoCollection();
			foreach (int id in ids)
			{
				// Unknown ids are skipped, so the result can be shorter than ids.
				SoftwareTitle softwareTitle = session.Load<SoftwareTitle>(id);
				if (softwareTitle != null)
				{
					infos.Add(ToInfo<SoftwareTitleInfo>(softwareTitle));
				}
			}
			if (this._observer != null) this._observer.PostGetSoftwareTitleInfosForIds(session, ids);
			return infos;
		}

		/// <summary>
		/// The titles of the same name, ignoring case.
		/// </summary>
		public SoftwareTitleCollection GetAllSoftwareTitlesByName(SecurityCredentials credentials, DBSession session, string titleName)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareTitlesByName(session, titleName);
			SoftwareTitleCollection softwareTitles = new SoftwareTitleCollection();
			foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
			{
				// The comparison is ordinal and ignores case, so "Office" matches "OFFICE". Each
				// match gets FillFigures, which scans every asset.
				if (string.Equals(softwareTitle.Name, titleName, StringComparison.OrdinalIgnoreCase))
				{
					softwareTitles.Add(FillFigures(session, softwareTitle));
				}
			}
			if (this._observer != null) this._observer.PostGetAllSoftwareTitlesByName(session, titleName);
			return softwareTitles;
		}

		public SoftwareTitleCollection GetAllActiveSoftwareTitles(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllActiveSoftwareTitles(session);
			SoftwareTitleCollection softwareTitles = new SoftwareTitleCollection();
			try
			{
				foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
				{
					// Retired titles, those with Active false, are left out.
					if (softwareTitle.Active)
					{
						softwareTitles.Add(FillFigures(session, softwareTitle));
					}
				}
			}
			catch (Exception ex)
			{
				// Demand runs before the try block, so a missing grant surfaces as a plain
				// SecurityException rather than inside this error code.
				throw Fail(SoftwareLicensingErrorCode.GetAllActiveSoftwareTitlesError, ex);
			}
			if (this._observer != null) this._observer.PostGetAllActiveSoftwareTitles(session);
			return softwareTitles;
		}

		public SoftwareTitlePermissionCollection GetSoftwareTitlePermissions(SecurityCredentials credentials, DBSession session, IdCollection ids)
		{
			// There is no Demand here: the flags are read from the credentials, so a caller with
			// no grants gets zero flags for each existing id instead of an exception.
			if (this._observer != null) this._observer.PreGetSoftwareTitlePermissions(session, ids);
			SoftwareTitlePermissionCollection permissions = GetPermissions<SoftwareTitle, SoftwareTitlePermission, SoftwareTitlePermissionCollection>(credentials, session, ids);
			if (this._observer != null) this._observer.PostGetSoftwareTitlePermissions(session, ids);
			return permissions;
		}

		private static void DeleteAll<T>(DBSession session, List<T> records) where T : BusinessObject
		{
			// Records are deleted through the session in list order.
			foreach (T record in records)
			{
				session.Delete(record);
			}
		}

		#endregion SoftwareTitles
	}
}
