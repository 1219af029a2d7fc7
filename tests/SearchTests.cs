/*
 * Checks the search results the component returns as DataSets. Each available-results method
 * leaves out the records the title already holds, and the plain searches match names or
 * descriptions. Matching ignores case, and a title search matches its words in any order.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Search;
using Xunit;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	public class SearchTests : ComponentTestBase
	{
		/// <summary>
		/// Collects one column from every row. The results must hold exactly one table, or
		/// Assert.Single fails.
		/// </summary>
		private static List<object> Column(DataSet results, string columnName)
		{
			List<object> values = new List<object>();
			foreach (DataRow row in Assert.Single(results.Tables.Cast<DataTable>()).Rows)
			{
				values.Add(row[columnName]);
			}
			return values;
		}

		[Fact]
		public void SoftwareFileResultsLeaveOutFilesTheTitleHolds()
		{
			SoftwareFile held = this.NewRecord<SoftwareFile>("word.exe");
			this.NewRecord<SoftwareFile>("wordpad.exe");
			this.NewRecord<SoftwareFile>("excel.exe");
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			this.Component.AddFilesToSoftwareTitle(this.Session, softwareTitle, Ids(held.Id));

			// WORD matches word.exe and wordpad.exe. The title holds word.exe, so only wordpad.exe
			// is returned.
			SearchHandler searchHandler = this.Component.SearchSoftwareFiles(this.Session, "WORD");
			DataSet results = this.Component.GetAvailableSoftwareFilesSearchResults(this.Session, softwareTitle, searchHandler);

			Assert.Equal(new object[] { "wordpad.exe" }, Column(results, "Name"));
			// With a null search handler, every file the title does not hold is returned:
			// wordpad.exe and excel.exe, 2 rows.
			Assert.Equal(2, Column(this.Component.GetAvailableSoftwareFilesSearchResults(this.Session, softwareTitle, null), "Id").Count);
		}

		[Fact]
		public void ProgramResultsLeaveOutProgramsTheTitleHolds()
		{
			SoftwareProgram held = this.NewRecord<SoftwareProgram>("Office Writer");
			this.NewRecord<SoftwareProgram>("Office Sheets");
			this.NewRecord<SoftwareProgram>("Paint");
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			this.Component.AddProgramsToSoftwareTitle(this.Session, softwareTitle, Ids(held.Id));

			SearchHandler searchHandler = this.Component.SearchPrograms(this.Session, "office");
			DataSet results = this.Component.GetAvailableProgramsSearchResults(this.Session, softwareTitle, searchHandler);

			// office matches both Office programs. The title holds Office Writer, which leaves
			// Office Sheets.
			Assert.Equal(new object[] { "Office Sheets" }, Column(results, "Name"));
		}

		[Fact]
		public void MasterItemResultsLeaveOutMasterItemsTheTitleHolds()
		{
			MasterItem held = this.NewRecord<MasterItem>("Laptop 13");
			MasterItem available = this.NewRecord<MasterItem>("Laptop 15");
			this.NewRecord<MasterItem>("Desktop");
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			this.Component.AddMasterItemsToSoftwareTitle(this.Session, softwareTitle, Ids(held.Id));

			DataSet results = this.Component.GetAvailableMasterItemsSearchResults(this.Session, softwareTitle, new SearchHandler("laptop"));

			// laptop matches both Laptop items. The title holds Laptop 13, which leaves the other
			// one's id.
			Assert.Equal(new object[] { available.Id }, Column(results, "Id"));
		}

		[Fact]
		public void AssetResultsAreTheTitlesAssociatedAssetsHoldingNoLicenseOfIt()
		{
			SoftwareTitle softwareTitle = this.NewTitleOnAssets("Office", 3);
			this.NewRecord<Asset>("Office asset 4");
			SoftwareLicense license = this.NewLicense(softwareTitle, "Site", 5);
			this.Component.AssignLicense(this.Session, softwareTitle, Represent(1), license);
			// Asset 1 already holds the license, asset 4 is not associated with the title, and
			// asset 3 is renamed so it no longer matches. That leaves only asset 2.
			this.Session.Load<Asset>(3).Name = "Front desk";

			DataSet results = this.Component.GetAvailableAssetsSearchResults(this.Session, softwareTitle, license, new SearchHandler("office asset"));

			Assert.Equal(new object[] { 2 }, Column(results, "Id"));
		}

		[Fact]
		public void LicenseResultsMatchTheDescriptionAndNameTheirTitle()
		{
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			SoftwareLicense site = this.NewLicense(softwareTitle, "Site 2026", 5);
			this.NewLicense(softwareTitle, "Retail", 1);

			SearchHandler searchHandler = this.Component.SearchSoftwareLicenses(this.Session, "site");
			DataTable results = this.Component.GetSoftwareLicenseSearchResults(this.Session, searchHandler).Tables[0];

			DataRow row = Assert.Single(results.Rows.Cast<DataRow>());
			// Each row carries the license id, the description and the owning title id, in that
			// column order.
			Assert.Equal(new object[] { site.Id, "Site 2026", softwareTitle.Id }, row.ItemArray);
			Assert.Equal(new string[] { "Id", "Description", "SoftwareTitleId" }, results.Columns.Cast<DataColumn>().Select(column => column.ColumnName));
		}

		[Fact]
		public void TitleResultsMatchTheName()
		{
			this.NewTitle("Office Suite");
			SoftwareTitle editor = this.NewTitle("Text Editor");

			// Both words match Text Editor even though they come in reverse order, while Office
			// Suite matches neither.
			SearchHandler searchHandler = this.Component.SearchSoftwareTitles(this.Session, "editor text");
			DataSet results = this.Component.GetSoftwareTitleSearchResults(this.Session, searchHandler);

			Assert.Equal(new object[] { editor.Id }, Column(results, "Id"));
		}
	}
}
