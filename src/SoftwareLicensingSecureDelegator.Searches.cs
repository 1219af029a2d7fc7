/*
 * Builds name and description searches over the software licensing records. The Search methods
 * only wrap the caller's terms in a SearchHandler. The Get...SearchResults methods then run a
 * handler over every record of one type in the session and return a one-table DataSet of matching
 * rows. The "available" variants pass a predicate that drops records the title already relates to.
 * Every public member demands ViewTitle first and calls the observer's Pre and Post hooks around
 * the work. A null handler matches every record.
 */
namespace BrariVan.Business.SoftwareLicensing
{
	using System;
	using System.Data;

	using BrariVan.Core.BOM;
	using BrariVan.Core.BOM.SoftwareLicensing;
	using BrariVan.Core.Credential;
	using BrariVan.Core.DataAccess;
	using BrariVan.Core.Search;

	public partial class SoftwareLicensingSecureDelegator
	{
		#region Searches

		public SearchHandler SearchSoftwareFiles(SecurityCredentials credentials, DBSession session, string searchTerms)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreSearchSoftwareFiles(session, searchTerms);
			// The handler holds only the terms, and no records are read here; the session reaches
			// only the observer. Matching happens later, when the handler is passed to one of the
			// Get...SearchResults methods.
			SearchHandler searchHandler = new SearchHandler(searchTerms);
			if (this._observer != null) this._observer.PostSearchSoftwareFiles(session, searchTerms);
			return searchHandler;
		}

		public SearchHandler SearchPrograms(SecurityCredentials credentials, DBSession session, string searchTerms)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreSearchPrograms(session, searchTerms);
			// Works the same way as SearchSoftwareFiles; only the observer hooks differ.
			SearchHandler searchHandler = new SearchHandler(searchTerms);
			if (this._observer != null) this._observer.PostSearchPrograms(session, searchTerms);
			return searchHandler;
		}

		public SearchHandler SearchSoftwareLicenses(SecurityCredentials credentials, DBSession session, string searchTerms)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreSearchSoftwareLicenses(session, searchTerms);
			SearchHandler searchHandler = new SearchHandler(searchTerms);
			if (this._observer != null) this._observer.PostSearchSoftwareLicenses(session, searchTerms);
			return searchHandler;
		}

		public SearchHandler SearchSoftwareTitles(SecurityCredentials credentials, DBSession session, string searchTerms)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreSearchSoftwareTitles(session, searchTerms);
			SearchHandler searchHandler = new SearchHandler(searchTerms);
			if (this._observer != null) this._observer.PostSearchSoftwareTitles(session, searchTerms);
			return searchHandler;
		}

		/// <summary>
		/// The files matching the handler that the title does not hold yet.
		/// </summary>
		public DataSet GetAvailableSoftwareFilesSearchResults(SecurityCredentials credentials, DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAvailableSoftwareFilesSearchResults(session, softwareTitle, searchHandler);
			// The predicate is true for files the title already relates to, and
			// GetNamedSearchResults drops those. For example, if the title holds file 7 and the
			// handler matches files 7 and 9, only file 9 becomes a row.
			DataSet results = GetNamedSearchResults<SoftwareFile>(session, searchHandler, delegate(SoftwareFile file)
			{
				return softwareTitle.Files.Exists(delegate(FileRelationship held) { return held.FileId == file.Id; });
			});
			if (this._observer != null) this._observer.PostGetAvailableSoftwareFilesSearchResults(session, softwareTitle, searchHandler);
			return results;
		}

		/// <summary>
		/// The programs matching the handler that the title does not hold yet.
		/// </summary>
		public DataSet GetAvailableProgramsSearchResults(SecurityCredentials credentials, DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAvailableProgramsSearchResults(session, softwareTitle, searchHandler);
			DataSet results = GetNamedSearchResults<SoftwareProgram>(session, searchHandler, delegate(SoftwareProgram program)
			{
				// A program is left out when any of the title's program relationships names its
				// id.
				return softwareTitle.Programs.Exists(delegate(ProgramRelationship held) { return held.ProgramId == program.Id; });
			});
			if (this._observer != null) this._observer.PostGetAvailableProgramsSearchResults(session, softwareTitle, searchHandler);
			return results;
		}

		/// <summary>
		/// The master items matching the handler that the title does not hold yet.
		/// </summary>
		public DataSet GetAvailableMasterItemsSearchResults(SecurityCredentials credentials, DBSession session, SoftwareTitle softwareTitle, SearchHandler searchHandler)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAvailableMasterItemsSearchResults(session, softwareTitle, searchHandler);
			DataSet results = GetNamedSearchResults<MasterItem>(session, searchHandler, delegate(MasterItem masterItem)
			{
				// Master items are compared with the title's product relationships by
				// MasterItemId.
				return softwareTitle.Products.Exists(delegate(ProductRelationship held) { return held.MasterItemId == masterItem.Id; });
			});
			if (this._observer != null) this._observer.PostGetAvailableMasterItemsSearchResults(session, softwareTitle, searchHandler);
			return results;
		}

		/// <summary>
		/// The title's associated assets that hold no license of the title, matching the handler.
		/// </summary>
		public DataSet GetAvailableAssetsSearchResults(SecurityCredentials credentials, DBSession session, SoftwareTitle softwareTitle, SoftwareLicense softwareLicense, SearchHandler searchHandler)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAvailableAssetsSearchResults(session, softwareTitle, softwareLicense, searchHandler);
			// The associated ids are computed once, before the search, because each computation
			// scans every asset in the session.
			IdCollection associatedAssetIds = GetAssociatedAssetIds(session, softwareTitle);
			DataSet results = GetNamedSearchResults<Asset>(session, searchHandler, delegate(Asset asset)
			{
				// An asset is kept only when it is associated with the title and
				// FindLicenseHolding returns null for it. For example, an associated asset with no
				// holding becomes a row, while an unassociated asset is left out.
				return !associatedAssetIds.Contains(asset.Id) || FindLicenseHolding(softwareTitle, asset.Id) != null;
			});
			if (this._observer != null) this._observer.PostGetAvailableAssetsSearchResults(session, softwareTitle, softwareLicense, searchHandler);
			return results;
		}

		/// <summary>
		/// The licenses whose description matches the handler.
		/// </summary>
		public DataSet GetSoftwareLicenseSearchResults(SecurityCredentials credentials, DBSession session, SearchHandler searchHandler)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseSearchResults(session, searchHandler);
			// Licenses are matched on their description, so the second column is named Description
			// rather than Name. SoftwareTitleId is added as a third column, so the row values
			// below must follow that same order.
			DataSet results = NewSearchResults("Description");
			results.Tables[0].Columns.Add("SoftwareTitleId", typeof(int));
			foreach (SoftwareLicense license in session.LoadAll<SoftwareLicense>())
			{
				// With a null handler, every license becomes a row.
				if (searchHandler == null || searchHandler.Matches(license.Description))
				{
					results.Tables[0].Rows.Add(license.Id, license.Description, license.SoftwareTitleId);
				}
			}
			if (this._observer != null) this._observer.PostGetSoftwareLicenseSearchResults(session, searchHandler);
			return results;
		}

		/// <summary>
		/// The titles whose name matches the handler.
		/// </summary>
		public DataSet GetSoftwareTitleSearchResults(SecurityCredentials credentials, DBSession session, SearchHandler searchHandler)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareTitleSearchResults(session, searchHandler);
			// The predicate never leaves a title out, so only the name match filters the result.
			DataSet results = GetNamedSearchResults<SoftwareTitle>(session, searchHandler, delegate(SoftwareTitle softwareTitle) { return false; });
			if (this._observer != null) this._observer.PostGetSoftwareTitleSearchResults(session, searchHandler);
			return results;
		}

		/// <summary>
		/// A DataSet of one table with the columns Id and the given name column.
		/// </summary>
		private static DataSet NewSearchResults(string nameColumn)
		{
			DataSet results = new DataSet();
			// Callers read the rows through Tables[0], the only table.
			DataTable table = results.Tables.Add("SearchResults");
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add(nameColumn, typeof(string));
			return results;
		}

		/// <summary>
		/// The records matching the handler (all of them without one) that are not left out, by
		/// id and name.
		/// </summary>
		private static DataSet GetNamedSearchResults<T>(DBSession session, SearchHandler searchHandler, Predicate<T> leftOut) where T : NamedObject
		{
			DataSet results = NewSearchResults("Name");
			// Every record of T is loaded and filtered in memory, so the cost grows with the size
			// of the table.
			foreach (T record in session.LoadAll<T>())
			{
				// Because of short-circuit evaluation, leftOut runs only for records whose name
				// matched.
				if ((searchHandler == null || searchHandler.Matches(record.Name)) && !leftOut(record))
				{
					// Row values are positional: Id, then Name, in the column order set by
					// NewSearchResults.
					results.Tables[0].Rows.Add(record.Id, record.Name);
				}
			}
			return results;
		}

		#endregion Searches
	}
}
