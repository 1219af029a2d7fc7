/*
 * Defines a closed set of error codes for software licensing, each a static readonly instance that
 * pairs a code string with a default message taken from its DefaultErrorMessage attribute. The
 * private constructor means the fields declared here are the only instances, so code can hold and
 * pass these fields around like enum members. Code suffixes run from 001 to 041 without gaps, one
 * per field, so each string identifies exactly one member. Many messages carry {0}-style
 * placeholders whose count and meaning differ from code to code, so whoever formats a message must
 * supply arguments in the order that message expects.
 */
using System;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.SoftwareLicensing
{
	/// <summary>
	/// Error codes for SoftwareLicensing Business project
	/// </summary>
	[Serializable]
	public sealed class SoftwareLicensingErrorCode : ErrorCode
	{
		#region "Error code values"

		/// <summary>
		/// No placeholder, so this message is complete without arguments; its text ties the
		/// saved-title requirement to the retire, upgrade and renew license operations.
		/// </summary>
		[DefaultErrorMessage("The Software Tittle must be saved before a license can be retired, upgraded or renewed")]
		public static readonly SoftwareLicensingErrorCode SoftwareTitleNotSaveError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.001");
		/// <summary>
		/// Also placeholder-free, so the message states only that licenses are insufficient and
		/// carries no count of how many are missing.
		/// </summary>
		[DefaultErrorMessage("A new Asset Association is not possible due to insufficient licenses")]
		public static readonly SoftwareLicensingErrorCode InsufficientLicenseCountError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.002");
		/// <summary>
		/// A single {0} stands for one or more ids, so several ids must be joined into one
		/// argument, e.g. ids 3 and 7 passed as "3, 7", before formatting.
		/// </summary>
		[DefaultErrorMessage("The Master Item(s) of id(s) {0} have already being associated with a Software Title")]
		public static readonly SoftwareLicensingErrorCode MasterItemsAlreadyAssociatedWithSoftwareTitle = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.003");
		/// <summary>
		/// Same shape as the master item code above, applied to files; again one argument holds the
		/// whole id list.
		/// </summary>
		[DefaultErrorMessage("The File(s) of id(s) {0} have already being associated with a Software Title")]
		public static readonly SoftwareLicensingErrorCode FilesAlreadyAssociatedWithSoftwareTitle = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.004");
		/// <summary>
		/// Unlike the neighbouring codes, {0} here is a title id rather than a title description.
		/// </summary>
		[DefaultErrorMessage("Error retreiving software title of id {0}")]
		public static readonly SoftwareLicensingErrorCode GetSoftwareTitleError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.005");
		/// <summary>
		/// From here through 010, each {0} names the title the failed operation worked on; the
		/// codes pair up as add and remove for master items and for files.
		/// </summary>
		[DefaultErrorMessage("Error retiring software title: {0}")]
		public static readonly SoftwareLicensingErrorCode RetireSoftwareTitleError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.006");
		[DefaultErrorMessage("Error adding master items to software title: {0}")]
		public static readonly SoftwareLicensingErrorCode AddMasterItemsError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.007");
		[DefaultErrorMessage("Error removing master items from software title: {0}")]
		public static readonly SoftwareLicensingErrorCode RemoveMasterItemsError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.008");
		[DefaultErrorMessage("Error adding files to software title: {0}")]
		public static readonly SoftwareLicensingErrorCode AddFilesError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.009");
		[DefaultErrorMessage("Error removing files from software title: {0}")]
		public static readonly SoftwareLicensingErrorCode RemoveFilesError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.010");
		/// <summary>
		/// Precondition code rather than a wrapped failure: {0} names the title that was found
		/// inactive.
		/// </summary>
		[DefaultErrorMessage("Software Title: {0} must be active in order to run this operation.")]
		public static readonly SoftwareLicensingErrorCode SoftwareTitleNotActiveError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.011");
		/// <summary>
		/// Programs counterpart of codes 003 and 004, followed by its own add and remove failure
		/// pair (013 and 014).
		/// </summary>
		[DefaultErrorMessage("The Program(s) of id(s) {0} have already being associated with a Software Titl")]
		public static readonly SoftwareLicensingErrorCode ProgramsAlreadyAssociatedWithSoftwareTitle = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.012");
		[DefaultErrorMessage("Error adding programs to software title: {0}")]
		public static readonly SoftwareLicensingErrorCode AddProgramsError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.013");
		[DefaultErrorMessage("Error removing programs from software title: {0}")]
		public static readonly SoftwareLicensingErrorCode RemoveProgramsError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.014");
		/// <summary>
		/// {0} is the master item id used for the lookup, not a title.
		/// </summary>
		[DefaultErrorMessage("Error fiding titles associated with master item of id: {0}")]
		public static readonly SoftwareLicensingErrorCode FindSoftwareTitleAssociatedWithMasteItemError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.015");
		/// <summary>
		/// Single-argument code covering the deletion of licenses from one title, named in {0}.
		/// </summary>
		[DefaultErrorMessage("Error deleting software licenses from software title: {0}")]
		public static readonly SoftwareLicensingErrorCode DeleteSoftwareLicensesError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.016");
		/// <summary>
		/// Codes 017 to 020 take the license in {0} and the title in {1}; e.g. arguments 5 and 12
		/// yield "Error adding software license 5 to software title: 12".
		/// </summary>
		[DefaultErrorMessage("Error adding software license {0} to software title: {1}")]
		public static readonly SoftwareLicensingErrorCode AddSoftwareLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.017");
		[DefaultErrorMessage("Error retiring software license {0} from software title: {1}")]
		public static readonly SoftwareLicensingErrorCode RetireLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.018");
		[DefaultErrorMessage("Error renewing software license {0} from software title: {1}")]
		public static readonly SoftwareLicensingErrorCode RenewLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.019");
		[DefaultErrorMessage("Error upgrading software license {0} from software title: {1}")]
		public static readonly SoftwareLicensingErrorCode UpgradeLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.020");
		/// <summary>
		/// Argument order is reversed relative to 017 to 020: {0} is the title and {1} the license.
		/// </summary>
		[DefaultErrorMessage("Error updating softare title {0} to reflect changes made to license {1}")]
		public static readonly SoftwareLicensingErrorCode HandleLicenseChangedError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.021");
		/// <summary>
		/// {0} is the asset and {1} the title; no license appears in this message.
		/// </summary>
		[DefaultErrorMessage("Error revoking license from asset {0} of title {1}")]
		public static readonly SoftwareLicensingErrorCode RevokeLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.022");
		/// <summary>
		/// The only code with three placeholders, in the order license, asset, title.
		/// </summary>
		[DefaultErrorMessage("Error assigning license {0} to asset {1}. (Software Title: {2})")]
		public static readonly SoftwareLicensingErrorCode AssignLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.023");
		/// <summary>
		/// {0} is the license receiving assets; compare 027, which reports the case where that
		/// asset list is empty.
		/// </summary>
		[DefaultErrorMessage("Error adding assets to  license {0}")]
		public static readonly SoftwareLicensingErrorCode AddAssetsToLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.024");
		/// <summary>
		/// No placeholder; the message covers the lookup of all active titles at once.
		/// </summary>
		[DefaultErrorMessage("Error finding all the active software titles.")]
		public static readonly SoftwareLicensingErrorCode GetAllActiveSoftwareTitlesError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.025");
		[DefaultErrorMessage("Error persisting software title {0}")]
		public static readonly SoftwareLicensingErrorCode PersistSoftwareTitleError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.026");
		/// <summary>
		/// Codes 027 to 030 report an empty input list for assets, files, products and programs;
		/// each message states that nothing was added, and {0} names the license or title
		/// concerned.
		/// </summary>
		[DefaultErrorMessage("The list of assets to add to the license: {0} is empty. No assets where added to the license")]
		public static readonly SoftwareLicensingErrorCode ListOfAssetsToAddIsEmptyError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.027");
		[DefaultErrorMessage("The list of files to add to the software title: {0} is empty. No files where added to the license")]
		public static readonly SoftwareLicensingErrorCode ListOfFilesToAddIsEmptyError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.028");
		[DefaultErrorMessage("The list of products to add to the software title: {0} is empty. No products where added to the license")]
		public static readonly SoftwareLicensingErrorCode ListOfProductsToAddIsEmptyError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.029");
		[DefaultErrorMessage("The list of programs to add to the software title: {0} is empty. No programs where added to the license")]
		public static readonly SoftwareLicensingErrorCode ListOfProgramsToAddIsEmptyError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.030");
		[DefaultErrorMessage("The asset must be associated with the title before a license can be assigned to it. The way to have assets associated with a title is by adding files, programs to the title or by adding assets to the license.")]
		public static readonly SoftwareLicensingErrorCode AssetIsNotAssociatedWithTitleError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.031");
		/// <summary>
		/// {0} is the asset and {1} the title; per its message, an asset may hold only one license
		/// of a given title.
		/// </summary>
		[DefaultErrorMessage("The Asset {0} is already associated with a license of this software title ({1}). An Asset can only be assigned one license of the asset.")]
		public static readonly SoftwareLicensingErrorCode AssetIsAlreadyAssociatedWithALicenseOfThisTitle = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.032");
		/// <summary>
		/// Codes 033 and 034 both concern a license already in the retired state, with {0} naming
		/// that license; 034 covers attempted edits.
		/// </summary>
		[DefaultErrorMessage("The license {0} is already retired.")]
		public static readonly SoftwareLicensingErrorCode LicenseAlreadyRetiredError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.033");
		[DefaultErrorMessage("The license {0} is retired.  A retired license cannot be edited.")]
		public static readonly SoftwareLicensingErrorCode CannotEditARetiredLicenseError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.034");
		/// <summary>
		/// Codes 035 to 041 report failures while generating work orders for license events
		/// (deleted, revoked, retired, expired, pending expiration) and title usage levels; none of
		/// them take arguments.
		/// </summary>
		[DefaultErrorMessage("Error generating license deleted work order")]
		public static readonly SoftwareLicensingErrorCode GenerateLicenseDeletedWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.035");
		[DefaultErrorMessage("Error generating license revoked work order")]
		public static readonly SoftwareLicensingErrorCode GenerateLicenseRevokedWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.036");
		[DefaultErrorMessage("Error generating license retired work order")]
		public static readonly SoftwareLicensingErrorCode GenerateLicenseRetiredWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.037");
		[DefaultErrorMessage("Error generating license expired work order")]
		public static readonly SoftwareLicensingErrorCode GenerateLicenseExpiredWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.038");
		[DefaultErrorMessage("Error generating license pending expiration work order")]
		public static readonly SoftwareLicensingErrorCode GenerateLicensePendingExpiratinWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.039");
		[DefaultErrorMessage("Error generating title over usage work order")]
		public static readonly SoftwareLicensingErrorCode GenerateTitleOverUsageWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.040");					
		[DefaultErrorMessage("Error generating title critical usage work order")]
		public static readonly SoftwareLicensingErrorCode GenerateTitleCriticalUsageWorkOrderError = new SoftwareLicensingErrorCode("Business.SoftwareLicensing.041");
		#endregion

		#region Constructor
		/// <summary>
		/// Private constructor to ensure all member of the Enum cannot be modified
		/// </summary>
		/// <param name="code">the error code to be used by that member</param>
		private SoftwareLicensingErrorCode(String code) : base(code) { }
		#endregion

	}
}
