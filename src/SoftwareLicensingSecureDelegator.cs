namespace BrariVan.Business.SoftwareLicensing
{
	using System;
	using System.Collections.Generic;
	using System.Security;

	using BrariVan.Core.BOM;
	using BrariVan.Core.BOM.SoftwareLicensing;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;
	using BrariVan.Core.Security;
	using BrariVan.Framework.Component;
	using BrariVan.Framework.ErrorHandling;

	/// <summary>
	/// Does the component's work behind the interceptor. Each member demands the securable
	/// operation of the call from the credentials, calls the observer's Pre hook, does the work on
	/// the records of the session and calls the observer's Post hook.
	/// </summary>
	public partial class SoftwareLicensingSecureDelegator : ISoftwareLicensingSecureDelegator
	{
		#region Member Variables

		/// <summary>
		/// Raised as they are by every job; a job's own error code wraps any other failure.
		/// </summary>
		private static readonly SoftwareLicensingErrorCode[] ValidationErrorCodes = new SoftwareLicensingErrorCode[]
		{
			SoftwareLicensingErrorCode.SoftwareTitleNotSaveError,
			SoftwareLicensingErrorCode.InsufficientLicenseCountError,
			SoftwareLicensingErrorCode.MasterItemsAlreadyAssociatedWithSoftwareTitle,
			SoftwareLicensingErrorCode.FilesAlreadyAssociatedWithSoftwareTitle,
			SoftwareLicensingErrorCode.SoftwareTitleNotActiveError,
			SoftwareLicensingErrorCode.ProgramsAlreadyAssociatedWithSoftwareTitle,
			SoftwareLicensingErrorCode.ListOfAssetsToAddIsEmptyError,
			SoftwareLicensingErrorCode.ListOfFilesToAddIsEmptyError,
			SoftwareLicensingErrorCode.ListOfProductsToAddIsEmptyError,
			SoftwareLicensingErrorCode.ListOfProgramsToAddIsEmptyError,
			SoftwareLicensingErrorCode.AssetIsNotAssociatedWithTitleError,
			SoftwareLicensingErrorCode.AssetIsAlreadyAssociatedWithALicenseOfThisTitle,
			SoftwareLicensingErrorCode.LicenseAlreadyRetiredError,
			SoftwareLicensingErrorCode.CannotEditARetiredLicenseError
		};

		/// <summary>
		/// Set by the host; null when no observer is to be told.
		/// </summary>
		private AbstractSoftwareLicensingObserver _observer = null;

		public AbstractSoftwareLicensingObserver Observer
		{
			get { return this._observer; }
			set { this._observer = value; }
		}

		#endregion Member Variables

		#region LifeCycle

		/// <summary>
		/// The delegator works on the session each call brings, so it has nothing to prepare or
		/// free in-process.
		/// </summary>
		public void OnInit(object initData)
		{
		}

		public void OnReinit(object initData)
		{
		}

		public void OnRegister()
		{
		}

		public void OnRelease()
		{
		}

		public void OnDispose()
		{
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Names the machine the delegator runs on; it listens on no port.
		/// </summary>
		public InstanceInformation GetInstanceInformation()
		{
			return new InstanceInformation(Environment.MachineName, -1);
		}

		#endregion LifeCycle

		#region Helpers

		/// <summary>
		/// Raises SecurityException unless the credentials hold the operation.
		/// </summary>
		private static void Demand(SecurityCredentials credentials, SecurableOperation operation)
		{
			if (credentials == null || !credentials.IsGranted(operation))
			{
				throw new SecurityException("The operation " + operation.Domain + "." + operation.Name + " is not granted.");
			}
		}

		/// <summary>
		/// The exception a job raises when it fails: a missing grant, a validation error, or the
		/// job's own error code already raised, as it is; any other failure inside the job's error
		/// code.
		/// </summary>
		private static Exception Fail(SoftwareLicensingErrorCode errorCode, Exception cause, params object[] arguments)
		{
			if (cause is SecurityException)
			{
				return cause;
			}
			ErrorCodeException errorCodeException = cause as ErrorCodeException;
			if (errorCodeException != null
				&& (errorCodeException.ErrorCode == errorCode || Array.IndexOf(ValidationErrorCodes, errorCodeException.ErrorCode) >= 0))
			{
				return errorCodeException;
			}
			return new ErrorCodeException(errorCode, cause, arguments);
		}

		private static void CheckActive(SoftwareTitle softwareTitle)
		{
			if (!softwareTitle.Active)
			{
				throw new ErrorCodeException(SoftwareLicensingErrorCode.SoftwareTitleNotActiveError, null, softwareTitle.Name);
			}
		}

		private static bool IsLockedBy(SoftwareTitle softwareTitle, SecurityCredentials credentials)
		{
			return softwareTitle.LockedBy != null && softwareTitle.LockedBy == credentials.UserName;
		}

		/// <summary>
		/// Raises PersistSoftwareTitleError unless the caller holds the title's lock; a job checks
		/// it before it changes the title, so a title it may not save is left as it was.
		/// </summary>
		private static void CheckLocked(SoftwareTitle softwareTitle, SecurityCredentials credentials)
		{
			if (!IsLockedBy(softwareTitle, credentials))
			{
				throw new ErrorCodeException(SoftwareLicensingErrorCode.PersistSoftwareTitleError, null, softwareTitle.Name);
			}
		}

		/// <summary>
		/// Loads a title, raising GetSoftwareTitleError when there is none.
		/// </summary>
		private static SoftwareTitle LoadSoftwareTitle(DBSession session, int softwareTitleId)
		{
			SoftwareTitle softwareTitle = session.Load<SoftwareTitle>(softwareTitleId);
			if (softwareTitle == null)
			{
				throw new ErrorCodeException(SoftwareLicensingErrorCode.GetSoftwareTitleError, null, softwareTitleId);
			}
			return softwareTitle;
		}

		private static T Load<T>(DBSession session, object id) where T : BusinessObject
		{
			return session.Load<T>(System.Convert.ToInt32(id));
		}

		/// <summary>
		/// Saves the title with its licenses and relationship records, and fills in its figures.
		/// </summary>
		private static void SaveSoftwareTitle(DBSession session, SoftwareTitle softwareTitle)
		{
			session.Save(softwareTitle);
			foreach (SoftwareLicense license in softwareTitle.Licenses)
			{
				license.SoftwareTitleId = softwareTitle.Id;
				session.Save(license);
			}
			SaveRelationships(session, softwareTitle, softwareTitle.Products);
			SaveRelationships(session, softwareTitle, softwareTitle.Files);
			SaveRelationships(session, softwareTitle, softwareTitle.Programs);
			SaveRelationships(session, softwareTitle, softwareTitle.Assets);
			FillFigures(session, softwareTitle);
		}

		private static void SaveRelationships<T>(DBSession session, SoftwareTitle softwareTitle, List<T> relationships) where T : SoftwareTitleRelationship
		{
			foreach (T relationship in relationships)
			{
				relationship.SoftwareTitleId = softwareTitle.Id;
				session.Save(relationship);
			}
		}

		/// <summary>
		/// Loads the title and locks it for the caller, does the work, and unlocks it; a title
		/// another user holds raises PersistSoftwareTitleError. Failures are raised in the job's
		/// error code, with the given arguments followed by the title's name (its id when it could
		/// not be loaded).
		/// </summary>
		private void WorkOnLockedSoftwareTitle(SecurityCredentials credentials, DBSession session, int softwareTitleId, Action<SoftwareTitle> work, SoftwareLicensingErrorCode errorCode, params object[] argumentsBeforeTitle)
		{
			object title = softwareTitleId;
			try
			{
				SoftwareTitle softwareTitle = LoadSoftwareTitle(session, softwareTitleId);
				title = softwareTitle.Name;
				if (!this.LockSoftwareTitle(credentials, session, softwareTitle))
				{
					throw new ErrorCodeException(SoftwareLicensingErrorCode.PersistSoftwareTitleError, null, softwareTitle.Name);
				}
				try
				{
					work(softwareTitle);
				}
				finally
				{
					this.UnlockSoftwareTitle(credentials, session, softwareTitle);
				}
			}
			catch (Exception ex)
			{
				List<object> arguments = new List<object>(argumentsBeforeTitle);
				arguments.Add(title);
				throw Fail(errorCode, ex, arguments.ToArray());
			}
		}

		/// <summary>
		/// An asset is associated with a title when it has one of the title's files or programs
		/// installed, when its master item is one of the title's, or when an asset relationship
		/// names it.
		/// </summary>
		private static bool IsAssociated(SoftwareTitle softwareTitle, Asset asset)
		{
			foreach (FileRelationship file in softwareTitle.Files)
			{
				if (asset.FileIds.Contains(file.FileId))
				{
					return true;
				}
			}
			foreach (ProgramRelationship program in softwareTitle.Programs)
			{
				if (asset.ProgramIds.Contains(program.ProgramId))
				{
					return true;
				}
			}
			foreach (ProductRelationship product in softwareTitle.Products)
			{
				if (asset.MasterItemId == product.MasterItemId)
				{
					return true;
				}
			}
			foreach (AssetRelationship relationship in softwareTitle.Assets)
			{
				if (asset.Id == relationship.AssetId)
				{
					return true;
				}
			}
			return false;
		}

		private static IdCollection GetAssociatedAssetIds(DBSession session, SoftwareTitle softwareTitle)
		{
			IdCollection assetIds = new IdCollection();
			foreach (Asset asset in session.LoadAll<Asset>())
			{
				if (IsAssociated(softwareTitle, asset))
				{
					assetIds.Add(asset.Id);
				}
			}
			return assetIds;
		}

		/// <summary>
		/// Fills in the title's figures: the count of its valid (not retired, not expired)
		/// licenses, its associated assets, its usage percent, and whether it is over used.
		/// </summary>
		private static SoftwareTitle FillFigures(DBSession session, SoftwareTitle softwareTitle)
		{
			if (softwareTitle == null)
			{
				return null;
			}
			int validLicenseCount = 0;
			foreach (SoftwareLicense license in softwareTitle.Licenses)
			{
				if (!license.Retired && !license.Expired)
				{
					validLicenseCount += license.LicenseCount;
				}
			}
			softwareTitle.ValidLicenseCount = validLicenseCount;
			softwareTitle.AssociatedAssetCount = GetAssociatedAssetIds(session, softwareTitle).Count;
			softwareTitle.UsagePercent = validLicenseCount == 0 ? 0 : softwareTitle.AssociatedAssetCount * 100 / validLicenseCount;
			softwareTitle.OverUsed = softwareTitle.Licenses.Count > 0 && softwareTitle.AssociatedAssetCount > validLicenseCount;
			return softwareTitle;
		}

		private static TInfo ToInfo<TInfo>(int id, string name) where TInfo : Info, new()
		{
			TInfo info = new TInfo();
			info.Id = id;
			info.Name = name;
			return info;
		}

		private static TInfo ToInfo<TInfo>(NamedObject record) where TInfo : Info, new()
		{
			return record == null ? null : ToInfo<TInfo>(record.Id, record.Name);
		}

		/// <summary>
		/// For each id of a record that exists, the View, Add, Modify and Delete flags the
		/// credentials hold.
		/// </summary>
		private static TCollection GetPermissions<T, TPermission, TCollection>(SecurityCredentials credentials, DBSession session, IdCollection ids)
			where T : BusinessObject
			where TPermission : DataPermission, new()
			where TCollection : List<TPermission>, new()
		{
			SecurableDataPermission granted = 0;
			if (credentials != null)
			{
				if (credentials.IsGranted(SoftwareLicensingSecurableOperations.ViewTitle)) granted |= SecurableDataPermission.View;
				if (credentials.IsGranted(SoftwareLicensingSecurableOperations.AddTitle)) granted |= SecurableDataPermission.Add;
				if (credentials.IsGranted(SoftwareLicensingSecurableOperations.ModifyTitle)) granted |= SecurableDataPermission.Modify;
				if (credentials.IsGranted(SoftwareLicensingSecurableOperations.DeleteTitle)) granted |= SecurableDataPermission.Delete;
			}
			TCollection permissions = new TCollection();
			foreach (int id in ids)
			{
				if (session.Load<T>(id) != null)
				{
					TPermission permission = new TPermission();
					permission.Id = id;
					permission.Permission = granted;
					permissions.Add(permission);
				}
			}
			return permissions;
		}

		private static void SaveWorkOrder(DBSession session, string summary)
		{
			WorkOrder workOrder = new WorkOrder();
			workOrder.Summary = summary;
			session.Save(workOrder);
		}

		#endregion Helpers
	}
}
