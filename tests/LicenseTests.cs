/*
 * Drives the component's license jobs against a test session: adding, persisting, deleting,
 * retiring, renewing, upgrading, editing, assigning and revoking licenses, followed by the rules
 * those jobs enforce. Each failure is expected as an ErrorCodeException whose code is the very
 * instance held in SoftwareLicensingErrorCode. Delete, retire and revoke are expected to save a
 * WorkOrder whose Summary names the license and the title, and for revokes the asset. The rules
 * tests also check that a refused job leaves licenses, assets and work orders as they were.
 */
using System;
using System.Collections.Generic;

using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using Moq;
using Xunit;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	public class LicenseTests : ComponentTestBase
	{
		/// <summary>
		/// Codes are compared with Assert.Same, so an equal code from another instance would fail.
		/// The call must throw ErrorCodeException itself, because Assert.Throws checks the exact
		/// type.
		/// </summary>
		private static void AssertError(SoftwareLicensingErrorCode errorCode, Action call)
		{
			ErrorCodeException exception = Assert.Throws<ErrorCodeException>(call);
			Assert.Same(errorCode, exception.ErrorCode);
		}

		/// <summary>
		/// Reads every WorkOrder in the session, in the order LoadAll returns them, so tests can
		/// compare the exact list of summaries the jobs saved.
		/// </summary>
		private List<string> WorkOrderSummaries()
		{
			return this.Session.LoadAll<WorkOrder>().ConvertAll(delegate(WorkOrder workOrder) { return workOrder.Summary; });
		}

		private static AssociatedAssetCollection Assets(params int[] assetIds)
		{
			AssociatedAssetCollection assets = new AssociatedAssetCollection();
			foreach (int assetId in assetIds)
			{
				AssociatedAsset asset = new AssociatedAsset();
				asset.AssetId = assetId;
				assets.Add(asset);
			}
			return assets;
		}

		#region Jobs

		[Fact]
		public void AddPutsTheLicenseOnTheTitleAndCountsIt()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 1);

			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 4);

			Assert.Same(license, Assert.Single(softwareTitle.Licenses));
			Assert.Equal(softwareTitle.Id, license.SoftwareTitleId);
			Assert.Same(license, this.Component.GetSoftwareLicense(this.Session, license.Id));
			// The expected 25 is one associated asset over four seats, times 100.
			Assert.Equal(4, this.Component.GetSoftwareTitle(this.Session, softwareTitle.Id, false).ValidLicenseCount);
			Assert.Equal(25, softwareTitle.UsagePercent);
		}

		[Fact]
		public void LicensesAreReadConvertedAndPersisted()
		{
			SoftwareLicense license = this.NewLicense(this.NewTitle("Office"), "Site", 4);
			license.LicenseCount = 6;

			this.Component.PersistSoftwareLicense(this.Session, license);
			SoftwareLicenseInfo info = this.Component.GetSoftwareLicenseInfo(this.Session, license.Id);

			Assert.Equal("Site", info.Name);
			// Convert builds a license from the info record, and the count of 6 shows that the
			// info reflects what PersistSoftwareLicense stored.
			Assert.Equal(6, this.Component.Convert(this.Session, info).LicenseCount);
		}

		[Fact]
		public void DeleteTakesLicensesOffTheTitleFreesAssetsAndReportsEach()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 1);
			SoftwareLicense site = this.NewLicense(softwareTitle, "Site", 4);
			SoftwareLicense spare = this.NewLicense(softwareTitle, "Spare", 1);
			this.Component.AssignLicense(this.Session, softwareTitle, Represent(1), site);

			// The title's own Licenses list is passed in. The assertions expect it to be empty
			// afterwards, with one work order per license in the list's order.
			this.Component.DeleteSoftwareLicenses(this.Session, softwareTitle, softwareTitle.Licenses);

			Assert.Empty(softwareTitle.Licenses);
			Assert.Empty(site.AssociatedAssets);
			Assert.Null(this.Component.GetSoftwareLicense(this.Session, spare.Id));
			Assert.Equal(new string[] { "License 'Site' of software title 'Office' was deleted.", "License 'Spare' of software title 'Office' was deleted." }, this.WorkOrderSummaries());
		}

		[Fact]
		public void RetireMarksTheLicenseRetiredFreesItsAssetsAndReportsIt()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 1);
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 4);
			this.Component.AssignLicense(this.Session, softwareTitle, Represent(1), license);

			this.Component.RetireLicense(this.Session, softwareTitle, license);

			Assert.True(license.Retired);
			Assert.Empty(license.AssociatedAssets);
			// Retiring the only license leaves no valid seats, so the count drops from 4 to 0.
			Assert.Equal(0, softwareTitle.ValidLicenseCount);
			Assert.Equal("License 'Site' of software title 'Office' was retired.", Assert.Single(this.WorkOrderSummaries()));
			// Retiring a license that is already retired is refused with its own code.
			AssertError(SoftwareLicensingErrorCode.LicenseAlreadyRetiredError, () => this.Component.RetireLicense(this.Session, softwareTitle, license));
		}

		[Fact]
		public void RenewRetiresTheOldLicenseAndReturnsANewOneWithTheReassociatedAssets()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 2);
			SoftwareLicense old = this.NewLicense(softwareTitle, "2025", 2);
			old.PurchaseOrderNumber = "PO-7";
			old.ExpirationDate = new DateTime(2027, 1, 31);
			old.TypeId = 3;
			this.Component.AssignLicense(this.Session, softwareTitle, Represent(1, 2), old);

			// The old license's assets are passed as the new set. The assertions expect them to
			// move, so old ends empty and renewed holds assets 1 and 2.
			SoftwareLicense renewed = this.Component.RenewLicense(this.Session, softwareTitle, old, "2026", 5, old.AssociatedAssets);

			Assert.True(old.Retired);
			Assert.Empty(old.AssociatedAssets);
			Assert.NotEqual(0, renewed.Id);
			// The purchase order, expiration date and type carry over from the old license, while
			// ParentLicenseId stays 0, unlike in an upgrade.
			Assert.Equal(new object[] { "2026", 5, "PO-7", new DateTime(2027, 1, 31), 3, 0 },
				new object[] { renewed.Description, renewed.LicenseCount, renewed.PurchaseOrderNumber, renewed.ExpirationDate, renewed.TypeId, renewed.ParentLicenseId });
			Assert.Equal(new int[] { 1, 2 }, renewed.AssociatedAssets.ConvertAll(delegate(AssociatedAsset asset) { return asset.AssetId; }));
			// Only the renewed license counts: the retired license's 2 seats drop out, leaving 5.
			Assert.Equal(5, softwareTitle.ValidLicenseCount);
			// Renewing to 1 seat while 2 assets move over is refused. The checks after it show
			// that renewed is neither retired nor stripped of its assets.
			AssertError(SoftwareLicensingErrorCode.InsufficientLicenseCountError, () => this.Component.RenewLicense(this.Session, softwareTitle, renewed, "2027", 1, renewed.AssociatedAssets));
			Assert.False(renewed.Retired);
			Assert.Equal(2, renewed.AssociatedAssets.Count);
		}

		[Fact]
		public void UpgradeMakesTheOldLicenseTheParentOfTheNewOne()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicense old = this.NewLicense(softwareTitle, "Standard", 2);

			SoftwareLicense upgraded = this.Component.UpgradeLicense(this.Session, softwareTitle, old, "Professional", 2, null);

			// An upgrade records the old license as parent and keeps both licenses on the title,
			// with the retired old one first.
			Assert.Equal(old.Id, upgraded.ParentLicenseId);
			Assert.True(old.Retired);
			Assert.Equal(new SoftwareLicense[] { old, upgraded }, softwareTitle.Licenses);
		}

		[Fact]
		public void AChangeIsCopiedOntoTheStoredLicenseAndAChangedPurchaseOrderNumberHandled()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 2);
			SoftwareLicense edited = new SoftwareLicense();
			edited.Description = "Site 2";
			edited.LicenseCount = 3;
			edited.PurchaseOrderNumber = "PO-8";
			List<SoftwareLicense> handled = new List<SoftwareLicense>();
			// The observer mock records each license passed to
			// PostHandlePurchaseOrderNumberChange, so the test can count the calls.
			Mock<AbstractSoftwareLicensingObserver> observer = new Mock<AbstractSoftwareLicensingObserver>();
			observer.Setup(o => o.PostHandlePurchaseOrderNumberChange(this.Session, It.IsAny<SoftwareLicense>())).Callback<DBSession, SoftwareLicense>((session, changed) => handled.Add(changed));
			// The edit runs on a component built by Start with these credentials and this
			// observer, not on the shared Component.
			SoftwareLicensingInterceptor component = Start(new SecurityCredentials("ann", AllOperations()), observer.Object);

			component.HandleLicenseChanged(this.Session, softwareTitle, license, edited);

			// The description, count and purchase order number are copied onto the stored license
			// rather than replacing it, which is why the same instance reaches the observer.
			Assert.Equal(new object[] { "Site 2", 3, "PO-8" }, new object[] { license.Description, license.LicenseCount, license.PurchaseOrderNumber });
			Assert.Same(license, Assert.Single(handled));
			Assert.Equal(3, softwareTitle.ValidLicenseCount);
			// Applying the same edit again leaves the purchase order number unchanged, so the
			// observer is not called a second time.
			component.HandleLicenseChanged(this.Session, softwareTitle, license, edited);
			Assert.Single(handled);
		}

		[Fact]
		public void AssignNamesTheLicenseInTheRepresentationOfEachAsset()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 2);
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 2);
			AssetRepresentationCollection assetRepresentations = Represent(1, 2);

			this.Component.AssignLicense(this.Session, softwareTitle, assetRepresentations, license);

			// The license id is written back into each asset's representation.
			Assert.Equal(license.Id, assetRepresentations[0].SoftwareLicenseId);
			Assert.Equal(license.Id, assetRepresentations[1].SoftwareLicenseId);
			Assert.Equal(2, license.AssociatedAssets.Count);
		}

		[Fact]
		public void RevokeFreesTheAssetInBothFormsAndSavesAWorkOrder()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 2);
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 2);
			AssetRepresentationCollection assetRepresentations = Represent(1, 2);
			this.Component.AssignLicense(this.Session, softwareTitle, assetRepresentations, license);

			// The first revoke works by representation. The second works by title id and asset id
			// after UnlockSoftwareTitle. Each saves a work order naming its asset, and the title
			// ends with no LockedBy.
			this.Component.RevokeLicense(this.Session, softwareTitle, Represent(1));
			this.Component.UnlockSoftwareTitle(this.Session, softwareTitle);
			this.Component.RevokeLicense(this.Session, softwareTitle.Id, 2);

			Assert.Empty(license.AssociatedAssets);
			Assert.Null(softwareTitle.LockedBy);
			Assert.Equal(new string[] { "License 'Site' of software title 'Office' was revoked from asset 'Office asset 1'.", "License 'Site' of software title 'Office' was revoked from asset 'Office asset 2'." }, this.WorkOrderSummaries());
		}

		[Fact]
		public void AddAssetsToLicenseGivesTheTitleAnAssetRelationshipForAnAssetItDoesNotAssociate()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 1);
			Asset loose = this.NewRecord<Asset>("Loose");
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 2);

			// Asset 1 is already associated with the title and the loose asset is not. Both join
			// the license.
			this.Component.AddAssetsToLicense(this.Session, license, softwareTitle, Ids(1, loose.Id));

			Assert.Equal(2, license.AssociatedAssets.Count);
			// The title's Assets are expected to hold a single relationship, the one for the loose
			// asset, and it still has Id 0.
			AssetRelationship assetRelationship = Assert.Single(softwareTitle.Assets);
			Assert.Equal(loose.Id, assetRelationship.AssetId);
			Assert.Equal(0, assetRelationship.Id);
			// An empty id list is refused with its own code.
			AssertError(SoftwareLicensingErrorCode.ListOfAssetsToAddIsEmptyError, () => this.Component.AddAssetsToLicense(this.Session, license, softwareTitle, Ids()));
		}

		#endregion

		#region Rules

		[Fact]
		public void RetireRenewAndUpgradeNeedASavedTitle()
		{
			SoftwareTitle unsaved = new SoftwareTitle();
			SoftwareLicense license = new SoftwareLicense();

			// An unsaved title is refused before the license is touched, so the license is not
			// marked retired.
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotSaveError, () => this.Component.RetireLicense(this.Session, unsaved, license));
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotSaveError, () => this.Component.RenewLicense(this.Session, unsaved, license, "New", 1, null));
			Assert.False(license.Retired);
		}

		[Fact]
		public void ARetiredLicenseCanNeitherBeRenewedNorEdited()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 2);
			this.Component.RetireLicense(this.Session, softwareTitle, license);

			// After retirement, both upgrade and edit are refused. The single license left on the
			// title shows that the upgrade added nothing.
			AssertError(SoftwareLicensingErrorCode.LicenseAlreadyRetiredError, () => this.Component.UpgradeLicense(this.Session, softwareTitle, license, "New", 1, null));
			ErrorCodeException exception = Assert.Throws<ErrorCodeException>(() => this.Component.HandleLicenseChanged(this.Session, softwareTitle, license, new SoftwareLicense()));
			Assert.Same(SoftwareLicensingErrorCode.CannotEditARetiredLicenseError, exception.ErrorCode);
			// The message is compared exactly, including the two spaces between its sentences, so
			// the wording must stay as it is.
			Assert.Equal("The license Site is retired.  A retired license cannot be edited.", exception.Message);
			Assert.Single(softwareTitle.Licenses);
		}

		[Fact]
		public void AssignRulesOnAssociationOneLicenseAndSeats()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 3);
			Asset unrelated = this.NewRecord<Asset>("Unrelated");
			// Site has a single seat, which assigning asset 1 fills. Spare has five seats and
			// stays empty through every refused call below.
			SoftwareLicense site = this.NewLicense(softwareTitle, "Site", 1);
			SoftwareLicense spare = this.NewLicense(softwareTitle, "Spare", 5);
			this.Component.AssignLicense(this.Session, softwareTitle, Represent(1), site);

			AssertError(SoftwareLicensingErrorCode.AssetIsNotAssociatedWithTitleError, () => this.Component.AssignLicense(this.Session, softwareTitle, Represent(unrelated.Id), spare));
			ErrorCodeException twice = Assert.Throws<ErrorCodeException>(() => this.Component.AssignLicense(this.Session, softwareTitle, Represent(1), spare));
			Assert.Same(SoftwareLicensingErrorCode.AssetIsAlreadyAssociatedWithALicenseOfThisTitle, twice.ErrorCode);
			// The error carries the asset id and the title name as its arguments, in that order.
			Assert.Equal(new object[] { 1, "Office" }, twice.Arguments);
			// Asset 2 would be a second asset on the one-seat Site, so AssignLicense is refused,
			// and so is AddAssetsToLicense for asset 3.
			AssertError(SoftwareLicensingErrorCode.InsufficientLicenseCountError, () => this.Component.AssignLicense(this.Session, softwareTitle, Represent(2), site));
			AssertError(SoftwareLicensingErrorCode.InsufficientLicenseCountError, () => this.Component.AddAssetsToLicense(this.Session, site, softwareTitle, Ids(3)));
			Assert.Empty(spare.AssociatedAssets);
			this.Component.RetireSoftwareTitle(this.Session, softwareTitle);
			// Once the title is retired, assigning and adding licenses are refused because it is
			// no longer active.
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotActiveError, () => this.Component.AssignLicense(this.Session, softwareTitle, Represent(2), spare));
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotActiveError, () => this.Component.AddSoftwareLicense(this.Session, softwareTitle, new SoftwareLicense()));
		}

		[Fact]
		public void AnyOtherFailureIsRaisedInTheJobsOwnCodeWithTheCauseInside()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			// After the unlock, the persist inside AddSoftwareLicense fails. The job wraps that
			// PersistSoftwareTitleError as the inner exception of its own AddSoftwareLicenseError.
			this.Component.UnlockSoftwareTitle(this.Session, softwareTitle);
			SoftwareLicense license = new SoftwareLicense();
			license.Description = "Site";

			ErrorCodeException exception = Assert.Throws<ErrorCodeException>(() => this.Component.AddSoftwareLicense(this.Session, softwareTitle, license));

			Assert.Same(SoftwareLicensingErrorCode.AddSoftwareLicenseError, exception.ErrorCode);
			Assert.Equal("Error adding software license Site to software title: Office", exception.Message);
			Assert.Same(SoftwareLicensingErrorCode.PersistSoftwareTitleError, ((ErrorCodeException)exception.InnerException).ErrorCode);
			Assert.Empty(softwareTitle.Licenses);
		}

		[Fact]
		public void AJobOnATitleTheCallerDoesNotHoldLockedChangesNothing()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 2);
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 5);
			this.Component.AssignLicense(this.Session, softwareTitle, Represent(1), license);
			SoftwareFile file = this.NewRecord<SoftwareFile>("office.exe");
			ProgramRelationshipCollection programs = new ProgramRelationshipCollection();
			programs.AddRange(softwareTitle.Programs);
			SoftwareLicense edited = new SoftwareLicense();
			edited.Description = "Site 2";
			// After the unlock, each job below throws. The checks after them confirm nothing was
			// applied: the title stays active with no files, the program relationship and the
			// license are unchanged, and no work order was saved.
			this.Component.UnlockSoftwareTitle(this.Session, softwareTitle);

			Assert.Throws<ErrorCodeException>(() => this.Component.RetireSoftwareTitle(this.Session, softwareTitle));
			Assert.Throws<ErrorCodeException>(() => this.Component.AddFilesToSoftwareTitle(this.Session, softwareTitle, Ids(file.Id)));
			Assert.Throws<ErrorCodeException>(() => this.Component.RemoveProgramsFromSoftwareTitle(this.Session, softwareTitle, programs));
			Assert.Throws<ErrorCodeException>(() => this.Component.AssignLicense(this.Session, softwareTitle, Represent(2), license));
			Assert.Throws<ErrorCodeException>(() => this.Component.RevokeLicense(this.Session, softwareTitle, Represent(1)));
			Assert.Throws<ErrorCodeException>(() => this.Component.HandleLicenseChanged(this.Session, softwareTitle, license, edited));
			Assert.Throws<ErrorCodeException>(() => this.Component.RetireLicense(this.Session, softwareTitle, license));
			Assert.Throws<ErrorCodeException>(() => this.Component.DeleteSoftwareLicenses(this.Session, softwareTitle, softwareTitle.Licenses));

			Assert.True(softwareTitle.Active);
			Assert.Empty(softwareTitle.Files);
			Assert.NotNull(this.Component.GetProgramRelationship(this.Session, programs[0].Id));
			Assert.Equal(new object[] { "Site", false, 1 }, new object[] { license.Description, license.Retired, Assert.Single(license.AssociatedAssets).AssetId });
			Assert.Same(license, this.Component.GetSoftwareLicense(this.Session, license.Id));
			Assert.Empty(this.WorkOrderSummaries());
		}

		[Fact]
		public void ATitleWithLicensesIsOverUsedWhenMoreAssetsThanLicensesAreAssociated()
		{
			// Office has 3 assets on 2 seats, 150 percent and over used. Editor has no licenses,
			// so it reads 0 and is not over used. Viewer has 2 assets on 2 seats, exactly 100,
			// which is not over used.
			SoftwareTitle overUsed = this.NewTitleOnAssets("Office", 3);
			this.NewLicense(overUsed, "Site", 2);
			SoftwareTitle withoutLicenses = this.NewTitleOnAssets("Editor", 3);
			SoftwareTitle covered = this.NewTitleOnAssets("Viewer", 2);
			this.NewLicense(covered, "Site", 2);

			Assert.True(this.Component.GetSoftwareTitle(this.Session, overUsed.Id, false).OverUsed);
			Assert.Equal(150, overUsed.UsagePercent);
			Assert.False(this.Component.GetSoftwareTitle(this.Session, withoutLicenses.Id, false).OverUsed);
			Assert.Equal(0, withoutLicenses.UsagePercent);
			Assert.False(this.Component.GetSoftwareTitle(this.Session, covered.Id, false).OverUsed);
			Assert.Equal(100, covered.UsagePercent);
		}

		#endregion
	}
}
