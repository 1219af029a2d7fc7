// Stand-in for the product's data access layer (BrariVan.Core.DataAccess), which can't be had here.
// DBSession keeps its records in memory for its own lifetime instead of in a database.
using System;
using System.Collections.Generic;

using BrariVan.Core.BOM;

namespace BrariVan.Core.DataAccess
{
	/// <summary>
	/// A database session holding records by type and id. A loaded record is the same object that
	/// was saved, so what a caller holds and what the session holds stay one.
	/// </summary>
	public class DBSession
	{
		private readonly Dictionary<Type, SortedDictionary<int, BusinessObject>> _records = new Dictionary<Type, SortedDictionary<int, BusinessObject>>();
		private readonly Dictionary<Type, int> _lastIds = new Dictionary<Type, int>();

		/// <summary>
		/// Stores the record; a new record (id 0) gets the next id of its type, one past the highest
		/// it has had, so the id of a deleted record is never given again.
		/// </summary>
		public void Save(BusinessObject record)
		{
			SortedDictionary<int, BusinessObject> records = this.RecordsOf(record.GetType());
			int lastId;
			this._lastIds.TryGetValue(record.GetType(), out lastId);
			if (record.Id == 0)
			{
				record.Id = lastId + 1;
			}
			this._lastIds[record.GetType()] = Math.Max(lastId, record.Id);
			records[record.Id] = record;
		}

		/// <summary>
		/// Loads the record of the given type and id, or null when there is none.
		/// </summary>
		public T Load<T>(int id) where T : BusinessObject
		{
			BusinessObject record;
			this.RecordsOf(typeof(T)).TryGetValue(id, out record);
			return (T)record;
		}

		/// <summary>
		/// Loads every record of the given type, in id order.
		/// </summary>
		public List<T> LoadAll<T>() where T : BusinessObject
		{
			List<T> all = new List<T>();
			foreach (BusinessObject record in this.RecordsOf(typeof(T)).Values)
			{
				all.Add((T)record);
			}
			return all;
		}

		/// <summary>
		/// Removes the record from the session.
		/// </summary>
		public void Delete(BusinessObject record)
		{
			this.RecordsOf(record.GetType()).Remove(record.Id);
		}

		private SortedDictionary<int, BusinessObject> RecordsOf(Type type)
		{
			SortedDictionary<int, BusinessObject> records;
			if (!this._records.TryGetValue(type, out records))
			{
				records = new SortedDictionary<int, BusinessObject>();
				this._records[type] = records;
			}
			return records;
		}
	}
}
