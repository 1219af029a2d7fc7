/*
 * License and title events are turned into work orders. Single-license handlers cover revoke,
 * retire and delete, and batch scans over all licenses or titles cover expiry, pending expiry,
 * over use and critical usage. Each method demands the modify operation and is wrapped in the
 * optional observer hooks. Work order text comes from LicenseSummary or is built inline, then goes
 * to SaveWorkOrder; any exception is wrapped by Fail with a case-specific error code and thrown,
 * so the Post hook runs only on success. The expiry scans set a flag so a license is reported
 * once, while title scans store nothing and report again on each run.
 */
namespace BrariVan.Business.SoftwareLicensing
{
	using System;

	using BrariVan.Core.BOM;
	using BrariVan.Core.BOM.SoftwareLicensing;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;

	public partial class SoftwareLicensingSecureDelegator
	{
		#region Notifications

		public void HandlePurchaseOrderNumberChange(SecurityCredentials credentials, DBSession session, SoftwareLicense license)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandlePurchaseOrderNumberChange(session, license);
			// Only saves the license; unlike the other handlers, no work order is produced.
			session.Save(license);
			if (this._observer != null) this._observer.PostHandlePurchaseOrderNumberChange(session, license);
		}

		public void HandleLicenseRevoked(SecurityCredentials credentials, DBSession session, SoftwareLicense license, AssociatedAsset asset)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleLicenseRevoked(session, license, asset);
			try
			{
				// The asset name is loaded inside the try. Example text: "License 'Office' of
				// software title 'Suite' was revoked from asset 'PC-7'."
				SaveWorkOrder(session, LicenseSummary(session, license, "was revoked from asset '" + session.Load<Asset>(asset.AssetId).Name + "'"));
			}
			catch (Exception ex)
			{
				// Any failure, including loading the asset or title, is rethrown as the revoke
				// error code, and the Post hook is skipped.
				throw Fail(SoftwareLicensingErrorCode.GenerateLicenseRevokedWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleLicenseRevoked(session, license, asset);
		}

		public void HandleLicenseRetired(SecurityCredentials credentials, DBSession session, SoftwareLicense license)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleLicenseRetired(session, license);
			try
			{
				// Example text: "License 'Office' of software title 'Suite' was retired."
				SaveWorkOrder(session, LicenseSummary(session, license, "was retired"));
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.GenerateLicenseRetiredWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleLicenseRetired(session, license);
		}

		public void HandleLicenseDeleted(SecurityCredentials credentials, DBSession session, SoftwareLicense license)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleLicenseDeleted(session, license);
			try
			{
				SaveWorkOrder(session, LicenseSummary(session, license, "was deleted"));
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.GenerateLicenseDeletedWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleLicenseDeleted(session, license);
		}

		/// <summary>
		/// Marks each license past its expiration date as expired, once, with a work order for it.
		/// </summary>
		public int HandleLicenseExpiration(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleLicenseExpiration(session);
			int expiredCount = 0;
			try
			{
				foreach (SoftwareLicense license in session.LoadAll<SoftwareLicense>())
				{
					// Licenses already flagged Expired or without an expiration date are skipped.
					// The date must be strictly earlier than DateTime.Now, which is read again for
					// each license.
					if (!license.Expired && license.ExpirationDate.HasValue && license.ExpirationDate.Value < DateTime.Now)
					{
						// The license is marked and saved before its work order, so a rerun skips
						// it.
						license.Expired = true;
						session.Save(license);
						SaveWorkOrder(session, LicenseSummary(session, license, "has expired"));
						expiredCount++;
					}
				}
			}
			catch (Exception ex)
			{
				// A failure on one license ends the whole scan, and no count is returned.
				throw Fail(SoftwareLicensingErrorCode.GenerateLicenseExpiredWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleLicenseExpiration(session);
			return expiredCount;
		}

		/// <summary>
		/// Marks each license expiring within the configured PendingExpirationDays as pending,
		/// once, with a work order for it.
		/// </summary>
		public int HandleLicensePendingExpiration(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleLicensePendingExpiration(session);
			int pendingCount = 0;
			try
			{
				DateTime now = DateTime.Now;
				// A missing or non-numeric PendingExpirationDays makes int.Parse throw inside the
				// try, so it surfaces as the pending-expiry error. With 30, the window runs from
				// now to now plus 30 days.
				DateTime pendingUntil = now.AddDays(int.Parse(SoftwareLicensing.Configuration["PendingExpirationDays"]));
				foreach (SoftwareLicense license in session.LoadAll<SoftwareLicense>())
				{
					// Both ends of the window are inclusive, and dates already past are excluded.
					// A license is flagged once and never unflagged here.
					if (!license.PendingExpiration && license.ExpirationDate.HasValue && license.ExpirationDate.Value >= now && license.ExpirationDate.Value <= pendingUntil)
					{
						license.PendingExpiration = true;
						session.Save(license);
						// ToShortDateString formats the date with the current culture.
						SaveWorkOrder(session, LicenseSummary(session, license, "expires on " + license.ExpirationDate.Value.ToShortDateString()));
						pendingCount++;
					}
				}
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.GenerateLicensePendingExpiratinWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleLicensePendingExpiration(session);
			return pendingCount;
		}

		/// <summary>
		/// Saves a work order for each active title that is over used, and counts them.
		/// </summary>
		public int HandleTitleOverUsed(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleTitleOverUsed(session);
			int overUsedCount = 0;
			try
			{
				foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
				{
					// Because of the && order, FillFigures runs only for active titles. No flag is
					// stored, so a title stays reported on every run while it is over used.
					if (softwareTitle.Active && FillFigures(session, softwareTitle).OverUsed)
					{
						SaveWorkOrder(session, "Software title '" + softwareTitle.Name + "' is over used.");
						overUsedCount++;
					}
				}
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.GenerateTitleOverUsageWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleTitleOverUsed(session);
			return overUsedCount;
		}

		/// <summary>
		/// Saves a work order for each active title with valid licenses whose usage percent is at or
		/// above its critical usage percent but that is not over used, and counts them.
		/// </summary>
		public int HandleTitleApproachingCriticalUsageLevel(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PreHandleTitleApproachingCriticalUsageLevel(session);
			int criticalCount = 0;
			try
			{
				foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
				{
					// FillFigures is called before UsagePercent, CriticalUsagePercent and OverUsed
					// are read. Example: critical 80 and usage 85, not over used, is reported; a
					// title that is over used is skipped and left to HandleTitleOverUsed.
					if (softwareTitle.Active && FillFigures(session, softwareTitle).ValidLicenseCount > 0 && softwareTitle.UsagePercent >= softwareTitle.CriticalUsagePercent && !softwareTitle.OverUsed)
					{
						SaveWorkOrder(session, "Software title '" + softwareTitle.Name + "' is approaching its critical usage level.");
						criticalCount++;
					}
				}
			}
			catch (Exception ex)
			{
				throw Fail(SoftwareLicensingErrorCode.GenerateTitleCriticalUsageWorkOrderError, ex);
			}
			if (this._observer != null) this._observer.PostHandleTitleApproachingCriticalUsageLevel(session);
			return criticalCount;
		}

		private static string LicenseSummary(DBSession session, SoftwareLicense license, string happened)
		{
			// Loads the license's title on each call just to read its name for the message.
			return "License '" + license.Description + "' of software title '" + session.Load<SoftwareTitle>(license.SoftwareTitleId).Name + "' " + happened + ".";
		}

		#endregion Notifications
	}
}
