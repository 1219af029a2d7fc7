/*
 * These xUnit tests drive the software-title operations of the licensing component through
 * SoftwareLicensingInterceptor instances, checking titles, their locks, their associations and the
 * security layer. Most tests go through the base class's Component and Session, whose user shows
 * up as "ann" in LockedBy. OtherUser and Start give second interceptors with other credentials, so
 * a test can act on a title that "ann" holds. Failures are expected as ErrorCodeException carrying
 * a SoftwareLicensingErrorCode, or as SecurityException when a grant is missing. Several tests
 * call each operation in both its object form and its id form and compare the outcomes.
 */
using System;
using System.Security;

using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Credential;
using BrariVan.Core.Security;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using Moq;
using Xunit;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	/// <summary>
	/// The assertions expect a title from NewTitle to come back already locked by "ann". That is
	/// why some tests unlock it first, and why object-form calls can follow it directly.
	/// </summary>
	public class TitleTests : ComponentTestBase
	{
		/// <summary>
		/// Builds an interceptor for user "bob" holding all operations and no observer. The tests
		/// use it to act as someone other than the lock holder.
		/// </summary>
		private SoftwareLicensingInterceptor OtherUser()
		{
			return Start(new SecurityCredentials("bob", AllOperations()), null);
		}

		/// <summary>
		/// The code is compared with Assert.Same, so the test passes only if the thrown code is the
		/// very instance named, not merely an equal one.
		/// </summary>
		private static void AssertError(SoftwareLicensingErrorCode errorCode, Action call)
		{
			ErrorCodeException exception = Assert.Throws<ErrorCodeException>(call);
			Assert.Same(errorCode, exception.ErrorCode);
		}

		#region Titles

		[Fact]
		public void CreateStoresTheTitleAndGetLoadsItWithOrWithoutLock()
		{
			SoftwareTitle created = new SoftwareTitle();
			created.Name = "Office";
			// The returned instance replaces the local. The next assertion expects
			// GetSoftwareTitle to hand back that same object, so that LockedBy can be read
			// straight off it.
			created = this.Component.CreateSoftwareTitle(this.Session, created);

			Assert.Same(created, this.Component.GetSoftwareTitle(this.Session, created.Id, false));
			// A get with lock false leaves LockedBy unset. The get with lock true then stamps the
			// session user "ann" on the same object.
			Assert.Null(created.LockedBy);
			this.Component.GetSoftwareTitle(this.Session, created.Id, true);
			Assert.Equal("ann", created.LockedBy);
			// No title has id 99 here, so a get for it throws GetSoftwareTitleError rather than
			// returning null.
			AssertError(SoftwareLicensingErrorCode.GetSoftwareTitleError, () => this.Component.GetSoftwareTitle(this.Session, 99, false));
		}

		[Fact]
		public void LockAndUnlockAnswerWhetherTheCallerHoldsTheLock()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");

			Assert.True(this.Component.LockSoftwareTitle(this.Session, softwareTitle));
			Assert.True(this.Component.UnlockSoftwareTitle(this.Session, softwareTitle));
			// The first unlock released the lock, so a second unlock returns false because the
			// caller no longer holds it.
			Assert.False(this.Component.UnlockSoftwareTitle(this.Session, softwareTitle));
		}

		[Fact]
		public void BatchLockAndUnlockReportTheIdsTheyCouldNotHandle()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			this.Component.UnlockSoftwareTitle(this.Session, softwareTitle);
			IdCollection failed;

			// Batch calls don't throw for unknown ids. The existing id is handled and only 99
			// comes back in failed. The same holds for the batch unlock below.
			this.Component.BatchLockSoftwareTitles(this.Session, Ids(softwareTitle.Id, 99), out failed);
			Assert.Equal(Ids(99), failed);
			Assert.Equal("ann", softwareTitle.LockedBy);
			this.Component.BatchUnLockSoftwareTitles(this.Session, Ids(softwareTitle.Id, 99), out failed);
			Assert.Equal(Ids(99), failed);
			Assert.Null(softwareTitle.LockedBy);
		}

		[Fact]
		public void ATitleLockedByAnotherUserCannotBeLockedOrPersisted()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicensingInterceptor other = this.OtherUser();
			IdCollection failed;

			// Each path for "bob" on a title "ann" holds is refused in its own way. Lock returns
			// false, the batch lists the id as failed, and persist throws. A get that asks for the
			// lock still returns the title, with the lock left with "ann".
			Assert.False(other.LockSoftwareTitle(this.Session, softwareTitle));
			other.BatchLockSoftwareTitles(this.Session, Ids(softwareTitle.Id), out failed);
			Assert.Equal(Ids(softwareTitle.Id), failed);
			AssertError(SoftwareLicensingErrorCode.PersistSoftwareTitleError, () => other.PersistSoftwareTitle(this.Session, softwareTitle));
			Assert.Same(softwareTitle, other.GetSoftwareTitle(this.Session, softwareTitle.Id, true));
			Assert.Equal("ann", softwareTitle.LockedBy);
		}

		[Fact]
		public void PersistSavesATitleTheCallerHoldsLocked()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			softwareTitle.Name = "Office 2";

			// This persist succeeds because the title is still locked by "ann" from NewTitle. The
			// lookup below also shows that name matching ignores case, since "office 2" finds
			// "Office 2".
			this.Component.PersistSoftwareTitle(this.Session, softwareTitle);

			Assert.Equal(softwareTitle.Id, Assert.Single(this.Component.GetAllSoftwareTitlesByName(this.Session, "office 2")).Id);
		}

		[Fact]
		public void DeleteRemovesTheTitleWithItsLicensesAndRelationships()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 1);
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 5);
			// NewTitleOnAssets gives the title at least one program relationship. Its id is kept
			// here so the test can check that the relationship is gone after the delete.
			int programRelationshipId = softwareTitle.Programs[0].Id;

			this.Component.DeleteSoftwareTitle(this.Session, softwareTitle.Id);
			this.NewTitle("Editor");

			// Title, license and program relationship all read back as null after the delete, not
			// as errors, so the delete removes the dependants along with the title.
			Assert.Null(this.Component.GetSoftwareTitleInfo(this.Session, softwareTitle.Id));
			Assert.Null(this.Component.GetSoftwareLicense(this.Session, license.Id));
			Assert.Null(this.Component.GetProgramRelationship(this.Session, programRelationshipId));
		}

		[Fact]
		public void RetireMakesAnActiveTitleInactiveInBothForms()
		{
			SoftwareTitle first = this.NewTitle("Office");
			SoftwareTitle second = this.NewTitle("Editor");
			// The second title is unlocked first, so that retiring it by id runs against a title
			// nobody holds. Afterwards it must still have no LockedBy.
			this.Component.UnlockSoftwareTitle(this.Session, second);

			this.Component.RetireSoftwareTitle(this.Session, first);
			this.Component.RetireSoftwareTitle(this.Session, second.Id);

			Assert.False(first.Active);
			Assert.False(second.Active);
			Assert.Null(second.LockedBy);
			Assert.Empty(this.Component.GetAllActiveSoftwareTitles(this.Session));
			// Retiring a title that is already inactive fails in both forms with
			// SoftwareTitleNotActiveError.
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotActiveError, () => this.Component.RetireSoftwareTitle(this.Session, first));
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotActiveError, () => this.Component.RetireSoftwareTitle(this.Session, second.Id));
		}

		[Fact]
		public void InfosConvertAndNameLookupsFindTitles()
		{
			SoftwareTitle office = this.NewTitle("Office");
			SoftwareTitle editor = this.NewTitle("Editor");

			SoftwareTitleInfo info = this.Component.GetSoftwareTitleInfo(this.Session, office.Id);
			Assert.Equal("Office", info.Name);
			// Convert turns the info back into the same SoftwareTitle instance that NewTitle
			// returned.
			Assert.Same(office, this.Component.Convert(this.Session, info));
			// The unknown id 99 is skipped without error, leaving one info.
			SoftwareTitleInfoCollection infos = this.Component.GetSoftwareTitleInfosForIds(this.Session, Ids(editor.Id, 99));
			Assert.Equal(editor.Id, Assert.Single(infos).Id);
			Assert.Same(editor, Assert.Single(this.Component.GetAllSoftwareTitlesByName(this.Session, "EDITOR")));
			// Name lookups are exact matches apart from case, so "EDITOR" finds "Editor" but
			// "Edit" finds nothing.
			Assert.Empty(this.Component.GetAllSoftwareTitlesByName(this.Session, "Edit"));
			Assert.Equal(2, this.Component.GetAllActiveSoftwareTitles(this.Session).Count);
		}

		#endregion

		#region Associations

		[Fact]
		public void MasterItemsAreAddedAndRemovedInBothForms()
		{
			MasterItem laptop = this.NewRecord<MasterItem>("Laptop");
			MasterItem desktop = this.NewRecord<MasterItem>("Desktop");
			SoftwareTitle softwareTitle = this.NewTitle("Office");

			// The first add uses the object form while "ann" holds the lock. The title is then
			// unlocked, and the second add uses the id form on that unlocked title.
			this.Component.AddMasterItemsToSoftwareTitle(this.Session, softwareTitle, Ids(laptop.Id));
			this.Component.UnlockSoftwareTitle(this.Session, softwareTitle);
			this.Component.AddMasterItemsToSoftwareTitle(this.Session, softwareTitle.Id, Ids(desktop.Id));
			// Both adds land on the same in-memory title, giving two product relationships, laptop
			// first.
			Assert.Equal(2, softwareTitle.Products.Count);
			Assert.Same(softwareTitle, Assert.Single(this.Component.FindSoftwareTitlesAssociatedWithMasterItem(this.Session, desktop.Id)));
			ProductRelationship laptopRelationship = this.Component.GetProductRelationship(this.Session, softwareTitle.Products[0].Id);
			Assert.Equal(laptop.Id, laptopRelationship.MasterItemId);

			ProductRelationshipCollection products = new ProductRelationshipCollection();
			products.Add(laptopRelationship);
			// Removal matches the listed relationship. Only desktop is left, and the laptop
			// relationship can no longer be fetched or found through the master item.
			this.Component.RemoveMasterItemsFromSoftwareTitle(this.Session, softwareTitle.Id, products);
			Assert.Equal(desktop.Id, Assert.Single(softwareTitle.Products).MasterItemId);
			Assert.Null(this.Component.GetProductRelationship(this.Session, laptopRelationship.Id));
			Assert.Empty(this.Component.FindSoftwareTitlesAssociatedWithMasterItem(this.Session, laptop.Id));

			// The title is locked again before the object-form remove. The collection's entry is
			// replaced with the relationship that is still attached, so that this call empties
			// Products.
			this.Component.LockSoftwareTitle(this.Session, softwareTitle);
			products[0] = softwareTitle.Products[0];
			this.Component.RemoveMasterItemsFromSoftwareTitle(this.Session, softwareTitle, products);
			Assert.Empty(softwareTitle.Products);
		}

		[Fact]
		public void FilesAreAddedInBothFormsAndRemoved()
		{
			SoftwareFile word = this.NewRecord<SoftwareFile>("word.exe");
			SoftwareFile excel = this.NewRecord<SoftwareFile>("excel.exe");
			SoftwareTitle softwareTitle = this.NewTitle("Office");

			this.Component.AddFilesToSoftwareTitle(this.Session, softwareTitle, Ids(word.Id));
			this.Component.AddFilesToSoftwareTitle(this.Session, softwareTitle.Id, Ids(excel.Id));
			// Relationships are appended in the order they were added, so Files[1] is the one for
			// excel.
			Assert.Equal(excel.Id, this.Component.GetFileRelationship(this.Session, softwareTitle.Files[1].Id).FileId);

			this.Component.LockSoftwareTitle(this.Session, softwareTitle);
			FileRelationshipCollection files = new FileRelationshipCollection();
			files.Add(softwareTitle.Files[0]);
			// Removing the first relationship leaves only the excel file.
			this.Component.RemoveFilesFromSoftwareTitle(this.Session, softwareTitle, files);
			Assert.Equal(excel.Id, Assert.Single(softwareTitle.Files).FileId);
		}

		[Fact]
		public void ProgramsAreAddedInBothFormsAndRemoved()
		{
			SoftwareProgram writer = this.NewRecord<SoftwareProgram>("Writer");
			SoftwareProgram sheets = this.NewRecord<SoftwareProgram>("Sheets");
			SoftwareTitle softwareTitle = this.NewTitle("Office");

			this.Component.AddProgramsToSoftwareTitle(this.Session, softwareTitle, Ids(writer.Id));
			this.Component.AddProgramsToSoftwareTitle(this.Session, softwareTitle.Id, Ids(sheets.Id));
			Assert.Equal(sheets.Id, this.Component.GetProgramRelationship(this.Session, softwareTitle.Programs[1].Id).ProgramId);

			this.Component.LockSoftwareTitle(this.Session, softwareTitle);
			ProgramRelationshipCollection programs = new ProgramRelationshipCollection();
			// Programs[1] is the sheets relationship, so writer is left after the remove.
			programs.Add(softwareTitle.Programs[1]);
			this.Component.RemoveProgramsFromSoftwareTitle(this.Session, softwareTitle, programs);
			Assert.Equal(writer.Id, Assert.Single(softwareTitle.Programs).ProgramId);
		}

		[Fact]
		public void AnAssetIsAssociatedByFileProgramMasterItemOrAssetRelationship()
		{
			SoftwareFile file = this.NewRecord<SoftwareFile>("word.exe");
			SoftwareProgram program = this.NewRecord<SoftwareProgram>("Writer");
			MasterItem masterItem = this.NewRecord<MasterItem>("Laptop");
			Asset byFile = this.NewRecord<Asset>("by file");
			byFile.FileIds.Add(file.Id);
			Asset byProgram = this.NewAssetWithProgram("by program", program.Id);
			Asset byMasterItem = this.NewRecord<Asset>("by master item");
			byMasterItem.MasterItemId = masterItem.Id;
			Asset byRelationship = this.NewRecord<Asset>("by relationship");
			Asset unrelated = this.NewRecord<Asset>("unrelated");
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			AssetRelationship assetRelationship = new AssetRelationship();
			assetRelationship.AssetId = byRelationship.Id;
			// This relationship goes straight into the title's Assets collection, with no
			// component call. It is the fourth kind of association checked below.
			softwareTitle.Assets.Add(assetRelationship);

			this.Component.AddFilesToSoftwareTitle(this.Session, softwareTitle, Ids(file.Id));
			this.Component.AddProgramsToSoftwareTitle(this.Session, softwareTitle, Ids(program.Id));
			this.Component.AddMasterItemsToSoftwareTitle(this.Session, softwareTitle, Ids(masterItem.Id));

			// The four assets are linked through a file, a program, a master item and a direct
			// asset relationship. The unrelated asset must not appear. The expected ids are
			// compared in this order.
			Assert.Equal(Ids(byFile.Id, byProgram.Id, byMasterItem.Id, byRelationship.Id), this.Component.GetAssetIdsAssociatedWithSoftwareTitles(this.Session, Ids(softwareTitle.Id)));
			Assert.Equal(4, softwareTitle.AssociatedAssetCount);
			Assert.Equal(Ids(softwareTitle.Id), this.Component.GetSoftwareTitleIdsAssociatedWithAssets(this.Session, Ids(byMasterItem.Id)));
			Assert.Empty(this.Component.GetSoftwareTitleIdsAssociatedWithAssets(this.Session, Ids(unrelated.Id)));
			Assert.Equal(byRelationship.Id, this.Component.GetAssetRelationship(this.Session, assetRelationship.Id).AssetId);
		}

		[Fact]
		public void AddingNeedsAnActiveTitleAListAndIdsNoTitleHolds()
		{
			SoftwareTitle office = this.NewTitle("Office");
			SoftwareTitle editor = this.NewTitle("Editor");
			// The raw ids 3 and 4 are attached to office, so that the next call can collide with
			// them.
			this.Component.AddFilesToSoftwareTitle(this.Session, office, Ids(3, 4));

			ErrorCodeException held = Assert.Throws<ErrorCodeException>(() => this.Component.AddFilesToSoftwareTitle(this.Session, editor, Ids(4, 5, 3)));
			Assert.Same(SoftwareLicensingErrorCode.FilesAlreadyAssociatedWithSoftwareTitle, held.ErrorCode);
			// The message lists the clashing ids in the order they were requested, 4 then 3, and
			// leaves out 5, which no title holds.
			Assert.Equal("The File(s) of id(s) 4, 3 have already being associated with a Software Title", held.Message);
			AssertError(SoftwareLicensingErrorCode.ListOfProgramsToAddIsEmptyError, () => this.Component.AddProgramsToSoftwareTitle(this.Session, editor, Ids()));
			this.Component.RetireSoftwareTitle(this.Session, editor);
			AssertError(SoftwareLicensingErrorCode.SoftwareTitleNotActiveError, () => this.Component.AddMasterItemsToSoftwareTitle(this.Session, editor, Ids(1)));
			// The rejected request added nothing, not even the free id 5, so editor still has no
			// files.
			Assert.Empty(editor.Files);
		}

		[Fact]
		public void AnIdFormOnATitleAnotherUserHoldsRaisesItsOwnCode()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");

			// The id form, called by "bob" on a title "ann" holds, fails with AddProgramsError,
			// and its message names the title. It wraps the PersistSoftwareTitleError from the
			// failed save as its InnerException.
			ErrorCodeException exception = Assert.Throws<ErrorCodeException>(() => this.OtherUser().AddProgramsToSoftwareTitle(this.Session, softwareTitle.Id, Ids(1)));

			Assert.Same(SoftwareLicensingErrorCode.AddProgramsError, exception.ErrorCode);
			Assert.Equal("Error adding programs to software title: Office", exception.Message);
			Assert.Same(SoftwareLicensingErrorCode.PersistSoftwareTitleError, ((ErrorCodeException)exception.InnerException).ErrorCode);
			// After the failure the title has no programs and its lock is still with "ann".
			Assert.Empty(softwareTitle.Programs);
			Assert.Equal("ann", softwareTitle.LockedBy);
		}

		#endregion

		#region Security, observer, permissions and lifecycle

		[Fact]
		public void AMissingGrantRaisesSecurityExceptionBeforeAnyHook()
		{
			Mock<AbstractSoftwareLicensingObserver> observer = new Mock<AbstractSoftwareLicensingObserver>();
			// viewer holds only ViewTitle, while nobody has no credentials at all. Both share one
			// observer, so the test can check that no hook ran.
			SoftwareLicensingInterceptor viewer = Start(new SecurityCredentials("viewer", SoftwareLicensingSecurableOperations.ViewTitle), observer.Object);
			SoftwareLicensingInterceptor nobody = Start(null, observer.Object);
			SoftwareTitle softwareTitle = new SoftwareTitle();

			Assert.Throws<SecurityException>(() => viewer.CreateSoftwareTitle(this.Session, softwareTitle));
			Assert.Throws<SecurityException>(() => viewer.CreatePublisher(this.Session, new Publisher()));
			Assert.Throws<SecurityException>(() => nobody.GetAllActiveSoftwareTitles(this.Session));

			// None of the three refused calls reached the observer, so the grant is checked before
			// any pre-hook.
			Assert.Empty(observer.Invocations);
			Assert.Empty(viewer.GetAllActiveSoftwareTitles(this.Session));
			SoftwareTitle saved = this.NewTitle("Office");
			// ViewTitle is enough to list titles but not to get one with its lock. After the
			// refusal the lock stays with "ann".
			Assert.Throws<SecurityException>(() => viewer.GetSoftwareTitle(this.Session, saved.Id, true));
			Assert.Equal("ann", saved.LockedBy);
		}

		[Fact]
		public void TheObserverSeesPreAndPostHooksOfEachLayer()
		{
			Mock<AbstractSoftwareLicensingObserver> observer = new Mock<AbstractSoftwareLicensingObserver>();
			SoftwareLicensingInterceptor component = Start(new SecurityCredentials("ann", AllOperations()), observer.Object);
			SoftwareTitle softwareTitle = component.CreateSoftwareTitle(this.Session, new SoftwareTitle());

			// A get that asks for the lock makes the observer see lock hooks as well as get hooks.
			// That makes six hooks in all, counting the create.
			component.GetSoftwareTitle(this.Session, softwareTitle.Id, true);

			observer.Verify(o => o.PreCreateSoftwareTitle(this.Session, softwareTitle));
			observer.Verify(o => o.PostCreateSoftwareTitle(this.Session, softwareTitle));
			observer.Verify(o => o.PreGetSoftwareTitle(this.Session, softwareTitle.Id, true));
			observer.Verify(o => o.PreLockSoftwareTitle(this.Session, softwareTitle));
			observer.Verify(o => o.PostLockSoftwareTitle(this.Session, softwareTitle));
			observer.Verify(o => o.PostGetSoftwareTitle(this.Session, softwareTitle.Id, true));
		}

		[Fact]
		public void PermissionsGiveTheFlagsTheCredentialsHoldForEachExistingId()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 5);
			SoftwareLicensingInterceptor editor = Start(new SecurityCredentials("ed", SoftwareLicensingSecurableOperations.ViewTitle, SoftwareLicensingSecurableOperations.ModifyTitle), null);

			// The credentials grant View and Modify, and the permission flags follow those grants.
			// The unknown id 99 yields no entry.
			SoftwareTitlePermission titlePermission = Assert.Single(editor.GetSoftwareTitlePermissions(this.Session, Ids(softwareTitle.Id, 99)));
			// The base component's credentials hold every operation, so the license permission
			// carries View, Add, Modify and Delete.
			SoftwareLicensePermission licensePermission = Assert.Single(this.Component.GetSoftwareLicensePermissions(this.Session, Ids(99, license.Id)));

			Assert.Equal(softwareTitle.Id, titlePermission.Id);
			Assert.Equal(SecurableDataPermission.View | SecurableDataPermission.Modify, titlePermission.Permission);
			Assert.Equal(license.Id, licensePermission.Id);
			Assert.Equal(SecurableDataPermission.View | SecurableDataPermission.Add | SecurableDataPermission.Modify | SecurableDataPermission.Delete, licensePermission.Permission);
		}

		[Fact]
		public void InstanceInformationNamesThisMachineWithoutAPort()
		{
			InstanceInformation information = this.Component.GetInstanceInformation();

			Assert.Equal(Environment.MachineName, information.Host);
			// The instance reports this machine's name as host and -1 as port.
			Assert.Equal(-1, information.Port);
			// The lifecycle calls run in the order reinit, release, dispose. After dispose the
			// component's SecureDelegator is null.
			this.Component.OnReinit(null);
			this.Component.OnRelease();
			this.Component.OnDispose();
			Assert.Null(this.Component.SecureDelegator);
		}

		#endregion
	}
}
