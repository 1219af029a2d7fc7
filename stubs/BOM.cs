// Stand-in for the product's core business objects (BrariVan.Core.BOM), which can't be had here:
// plain data holders for the records that other parts of the product keep and this component reads.
using System.Collections.Generic;

namespace BrariVan.Core.BOM
{
	/// <summary>
	/// A record a DBSession keeps; 0 is the id of a record not saved yet.
	/// </summary>
	public abstract class BusinessObject
	{
		public int Id { get; set; }
	}

	/// <summary>
	/// A record with an id and a name.
	/// </summary>
	public abstract class NamedObject : BusinessObject
	{
		public string Name { get; set; }
	}

	public class IdCollection : List<int>
	{
	}

	public class Asset : NamedObject
	{
		private IdCollection _fileIds = new IdCollection();
		private IdCollection _programIds = new IdCollection();

		public int MasterItemId { get; set; }

		/// <summary>
		/// Ids of the software files found installed on the asset.
		/// </summary>
		public IdCollection FileIds
		{
			get { return this._fileIds; }
		}

		/// <summary>
		/// Ids of the programs found installed on the asset.
		/// </summary>
		public IdCollection ProgramIds
		{
			get { return this._programIds; }
		}
	}

	public class SoftwareFile : NamedObject
	{
	}

	public class SoftwareProgram : NamedObject
	{
	}

	public class MasterItem : NamedObject
	{
	}

	/// <summary>
	/// A work order for the help desk to act on.
	/// </summary>
	public class WorkOrder : BusinessObject
	{
		public string Summary { get; set; }
	}
}
