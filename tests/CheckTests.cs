/*
 * Tests the component's periodic checks, each expected to count what it marks and leave one work
 * order per hit in the session. Each test builds titles and licenses through the base class, runs
 * one Handle method on the shared session, then checks the returned count, the record flags and
 * the work order summaries.
 */
using System;

using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Configuration;
using BrariVan.Framework.ErrorHandling;
using Xunit;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	public class CheckTests : ComponentTestBase
	{
		/// <summary>
		/// Builds a one-seat license that expires the given number of days from now; a negative
		/// count gives a date already past.
		/// </summary>
		private SoftwareLicense NewLicenseExpiringIn(SoftwareTitle softwareTitle, string description, int days)
		{
			SoftwareLicense license = this.NewLicense(softwareTitle, description, 1);
			license.ExpirationDate = DateTime.Now.AddDays(days);
			return license;
		}

		[Fact]
		public void ExpirationMarksEachLicensePastItsDateOnce()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicense expired = this.NewLicenseExpiringIn(softwareTitle, "Old", -1);
			SoftwareLicense current = this.NewLicenseExpiringIn(softwareTitle, "Current", 5);

			// The second run finds nothing new, so a license already marked expired is not counted
			// or reported again.
			Assert.Equal(1, this.Component.HandleLicenseExpiration(this.Session));
			Assert.Equal(0, this.Component.HandleLicenseExpiration(this.Session));

			Assert.True(expired.Expired);
			Assert.False(current.Expired);
			Assert.Equal("License 'Old' of software title 'Office' has expired.", Assert.Single(this.Session.LoadAll<WorkOrder>()).Summary);
		}

		[Fact]
		public void PendingExpirationMarksLicensesExpiringWithinTheConfiguredDays()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			// With the default setting, a license 20 days out is pending and one 40 days out is
			// not; the one already expired is not counted as pending.
			SoftwareLicense soon = this.NewLicenseExpiringIn(softwareTitle, "Soon", 20);
			SoftwareLicense later = this.NewLicenseExpiringIn(softwareTitle, "Later", 40);
			this.NewLicenseExpiringIn(softwareTitle, "Gone", -1);

			Assert.Equal(1, this.Component.HandleLicensePendingExpiration(this.Session));
			Assert.True(soon.PendingExpiration);
			Assert.False(later.PendingExpiration);
			try
			{
				ConfigurationSection configuration = new ConfigurationSection();
				configuration["PendingExpirationDays"] = "45";
				SoftwareLicensing.SaveConfiguration(configuration);

				// A 45-day window catches Later, while Soon, already marked, is not counted again,
				// so there are two work orders in all.
				Assert.Equal(1, this.Component.HandleLicensePendingExpiration(this.Session));
				Assert.True(later.PendingExpiration);
				Assert.Equal(2, this.Session.LoadAll<WorkOrder>().Count);
			}
			finally
			{
				// Puts the default section back so the 45-day window does not stay in force for
				// other tests.
				SoftwareLicensing.SaveConfiguration(SoftwareLicensing.ConfigurationDefault);
			}
		}

		[Fact]
		public void OverUsedCountsTheActiveTitlesOverUsedNow()
		{
			// Office has two assets on one license, Editor the same but retired, and Viewer one
			// asset on one license; only Office is expected to count.
			this.NewLicense(this.NewTitleOnAssets("Office", 2), "Site", 1);
			SoftwareTitle retired = this.NewTitleOnAssets("Editor", 2);
			this.NewLicense(retired, "Site", 1);
			this.Component.RetireSoftwareTitle(this.Session, retired);
			this.NewLicense(this.NewTitleOnAssets("Viewer", 1), "Site", 1);

			Assert.Equal(1, this.Component.HandleTitleOverUsed(this.Session));
			Assert.Equal("Software title 'Office' is over used.", Assert.Single(this.Session.LoadAll<WorkOrder>()).Summary);
		}

		[Fact]
		public void CriticalUsageCountsActiveTitlesAtTheirCriticalPercentThatAreNotOverUsed()
		{
			// Office has four assets on five licenses at an 80 percent critical level, Editor one
			// on five, and over-used Viewer two on one; only Office is expected to count.
			SoftwareTitle critical = this.NewTitleOnAssets("Office", 4);
			critical.CriticalUsagePercent = 80;
			this.NewLicense(critical, "Site", 5);
			SoftwareTitle calm = this.NewTitleOnAssets("Editor", 1);
			calm.CriticalUsagePercent = 80;
			this.NewLicense(calm, "Site", 5);
			SoftwareTitle overUsed = this.NewTitleOnAssets("Viewer", 2);
			overUsed.CriticalUsagePercent = 80;
			this.NewLicense(overUsed, "Site", 1);
			this.NewTitle("Unlicensed");

			Assert.Equal(1, this.Component.HandleTitleApproachingCriticalUsageLevel(this.Session));
			Assert.Equal("Software title 'Office' is approaching its critical usage level.", Assert.Single(this.Session.LoadAll<WorkOrder>()).Summary);
		}

		[Fact]
		public void AFailureWhileGeneratingAWorkOrderRaisesTheMatchingCode()
		{
			// A license saved straight to the session with no title; the failure while generating
			// its work order is expected to come back wrapped in the matching error code.
			SoftwareLicense orphan = new SoftwareLicense();
			orphan.ExpirationDate = DateTime.Now.AddDays(-1);
			this.Session.Save(orphan);

			ErrorCodeException exception = Assert.Throws<ErrorCodeException>(() => this.Component.HandleLicenseExpiration(this.Session));

			Assert.Same(SoftwareLicensingErrorCode.GenerateLicenseExpiredWorkOrderError, exception.ErrorCode);
			Assert.IsType<NullReferenceException>(exception.InnerException);
		}
	}
}
