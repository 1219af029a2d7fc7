/*
 * Lookup records (publishers, license statuses, license types, license source types and license
 * origins) are created, read, listed, searched, saved and deleted through one shared pattern.
 * Every public method first passes the credentials and a securable operation to Demand. It then
 * calls the matching Pre hook on _observer if one is set, does its work on the supplied DBSession,
 * and calls the Post hook before returning. The Delete overloads first clear every reference to
 * the lookup: on titles for a publisher, and on licenses through DeleteLicenseLookup for the other
 * kinds. Each changed record is saved before the lookup itself is deleted. Name searches load
 * every row of a kind and filter it in memory with NameMatches; the caller supplies the session,
 * and no method here opens, commits or closes it.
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
		#region Lookups

		#region Publisher

		/// <summary>
		/// Creating a publisher is gated by the on-the-fly publisher add operation, not the title
		/// add operation used for statuses and origins. The caller gets back the same instance it
		/// passed in.
		/// </summary>
		public Publisher CreatePublisher(SecurityCredentials credentials, DBSession session, Publisher o)
		{
			// The permission check comes first in every method here, ahead of both observer hooks
			// and any session work.
			Demand(credentials, SoftwareLicensingSecurableOperations.AddOnTheFlyPublisher);
			// The observer is optional, so each hook call is guarded by the null check. The Pre
			// hook sees the object before it is saved and the Post hook sees it after.
			if (this._observer != null) this._observer.PreCreatePublisher(session, o);
			// Creating and persisting a publisher both end in session.Save. The two methods differ
			// only in the operation demanded and the hooks called.
			session.Save(o);
			if (this._observer != null) this._observer.PostCreatePublisher(session, o);
			return o;
		}

		/// <summary>
		/// Reads one publisher by id through the class's Load helper and needs only view
		/// permission.
		/// </summary>
		public Publisher GetPublisher(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetPublisher(session, id);
			// Goes through the Load helper, whereas Convert below calls session.Load directly with
			// the Info's Id.
			Publisher publisher = Load<Publisher>(session, id);
			if (this._observer != null) this._observer.PostGetPublisher(session, id);
			return publisher;
		}

		public void PersistPublisher(SecurityCredentials credentials, DBSession session, Publisher o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PrePersistPublisher(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostPersistPublisher(session, o);
		}

		/// <summary>
		/// Turns a PublisherInfo back into the persisted Publisher. Only info.Id is read, so no
		/// other value on the Info is copied onto the returned entity.
		/// </summary>
		public Publisher Convert(SecurityCredentials credentials, DBSession session, PublisherInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			// A null info throws NullReferenceException here, after the Pre hook has already run.
			Publisher publisher = session.Load<Publisher>(info.Id);
			if (this._observer != null) this._observer.PostConvert(session, info);
			return publisher;
		}

		/// <summary>
		/// Builds the Info form of one publisher by loading the entity by id and handing it to
		/// ToInfo.
		/// </summary>
		public PublisherInfo GetPublisherInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetPublisherInfo(session, id);
			PublisherInfo info = ToInfo<PublisherInfo>(Load<Publisher>(session, id));
			if (this._observer != null) this._observer.PostGetPublisherInfo(session, id);
			return info;
		}

		/// <summary>
		/// Converts every stored publisher to a PublisherInfo one at a time. With no publishers
		/// stored, the result is an empty collection, not null.
		/// </summary>
		public PublisherInfoCollection GetAllPublisherInfos(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllPublisherInfos(session);
			PublisherInfoCollection infos = new PublisherInfoCollection();
			foreach (Publisher publisher in session.LoadAll<Publisher>())
			{
				infos.Add(ToInfo<PublisherInfo>(publisher));
			}
			if (this._observer != null) this._observer.PostGetAllPublisherInfos(session);
			return infos;
		}

		/// <summary>
		/// Returns the full entities rather than Info objects, in a new collection built on every
		/// call from LoadAll.
		/// </summary>
		public PublisherCollection GetAllPublishers(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllPublishers(session);
			PublisherCollection all = new PublisherCollection();
			all.AddRange(session.LoadAll<Publisher>());
			if (this._observer != null) this._observer.PostGetAllPublishers(session);
			return all;
		}

		/// <summary>
		/// Loads every publisher and keeps those whose Name contains name in any letter case. The
		/// work grows with the whole table, not with the number of matches.
		/// </summary>
		public PublisherCollection FindPublishersByName(SecurityCredentials credentials, DBSession session, string name)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreFindPublishersByName(session, name);
			PublisherCollection found = new PublisherCollection();
			// Example: name "soft" keeps publishers named "Microsoft" and "SOFTWARE Inc" but skips
			// one whose Name is null. An empty name keeps every publisher with a non-null Name,
			// since IndexOf of an empty string returns 0.
			found.AddRange(session.LoadAll<Publisher>().FindAll(delegate(Publisher publisher) { return NameMatches(publisher, name); }));
			if (this._observer != null) this._observer.PostFindPublishersByName(session, name);
			return found;
		}

		/// <summary>
		/// Deletes the publisher alone. Unlike the Delete overload below, it leaves titles whose
		/// PublisherId equals its Id unchanged.
		/// </summary>
		public void DeletePublisher(SecurityCredentials credentials, DBSession session, Publisher o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDeletePublisher(session, o);
			session.Delete(o);
			if (this._observer != null) this._observer.PostDeletePublisher(session, o);
		}

		/// <summary>
		/// Clears the publisher from every title that names it, then deletes it.
		/// </summary>
		public void Delete(SecurityCredentials credentials, DBSession session, Publisher publisherToDelete)
		{
			// Demands the same delete operation as DeletePublisher, even though this overload also
			// saves changes to titles.
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDelete(session, publisherToDelete);
			// Every title is loaded and checked, not only those that reference the publisher.
			foreach (SoftwareTitle softwareTitle in session.LoadAll<SoftwareTitle>())
			{
				// Example: deleting publisher 12 when titles carry PublisherId 12, 3 and 12 resets
				// the first and third to 0 and saves them. The second is left alone, and only then
				// is the publisher deleted.
				if (softwareTitle.PublisherId == publisherToDelete.Id)
				{
					// PublisherId is reset before the publisher is deleted, so no saved title
					// still holds the removed Id.
					softwareTitle.PublisherId = 0;
					session.Save(softwareTitle);
				}
			}
			session.Delete(publisherToDelete);
			if (this._observer != null) this._observer.PostDelete(session, publisherToDelete);
		}

		#endregion Publisher

		#region SoftwareLicenseStatus

		/// <summary>
		/// Creating a status demands the title add operation, not an on-the-fly operation as
		/// publishers and license types do.
		/// </summary>
		public SoftwareLicenseStatus CreateSoftwareLicenseStatus(SecurityCredentials credentials, DBSession session, SoftwareLicenseStatus o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.AddTitle);
			if (this._observer != null) this._observer.PreCreateSoftwareLicenseStatus(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostCreateSoftwareLicenseStatus(session, o);
			return o;
		}

		public SoftwareLicenseStatus GetSoftwareLicenseStatus(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseStatus(session, id);
			// Same load path as GetPublisher, through the Load helper with the raw id.
			SoftwareLicenseStatus status = Load<SoftwareLicenseStatus>(session, id);
			if (this._observer != null) this._observer.PostGetSoftwareLicenseStatus(session, id);
			return status;
		}

		public SoftwareLicenseStatus Convert(SecurityCredentials credentials, DBSession session, SoftwareLicenseStatusInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			// Only info.Id is read; the status is loaded straight from the session, not through
			// the Load helper.
			SoftwareLicenseStatus status = session.Load<SoftwareLicenseStatus>(info.Id);
			if (this._observer != null) this._observer.PostConvert(session, info);
			return status;
		}

		public SoftwareLicenseStatusInfo GetSoftwareLicenseStatusInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseStatusInfo(session, id);
			// ToInfo receives whatever the Load helper returns for this id.
			SoftwareLicenseStatusInfo info = ToInfo<SoftwareLicenseStatusInfo>(Load<SoftwareLicenseStatus>(session, id));
			if (this._observer != null) this._observer.PostGetSoftwareLicenseStatusInfo(session, id);
			return info;
		}

		public SoftwareLicenseStatusInfoCollection GetAllSoftwareLicenseStatusInfos(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseStatusInfos(session);
			SoftwareLicenseStatusInfoCollection infos = new SoftwareLicenseStatusInfoCollection();
			// One Info is added per stored status, in the order LoadAll yields them.
			foreach (SoftwareLicenseStatus status in session.LoadAll<SoftwareLicenseStatus>())
			{
				infos.Add(ToInfo<SoftwareLicenseStatusInfo>(status));
			}
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseStatusInfos(session);
			return infos;
		}

		/// <summary>
		/// Despite the singular name, this returns every stored status as full entities.
		/// </summary>
		public SoftwareLicenseStatusCollection GetAllSoftwareLicenseStatus(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseStatus(session);
			SoftwareLicenseStatusCollection all = new SoftwareLicenseStatusCollection();
			all.AddRange(session.LoadAll<SoftwareLicenseStatus>());
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseStatus(session);
			return all;
		}

		/// <summary>
		/// Clears the lookup from every license that names it, then deletes it.
		/// </summary>
		public void Delete(SecurityCredentials credentials, DBSession session, SoftwareLicenseStatus softwareLicenseStatusToDelete)
		{
			// Needs only the delete operation, though matching licenses are changed and saved as
			// part of it.
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDelete(session, softwareLicenseStatusToDelete);
			// The two anonymous methods tell DeleteLicenseLookup which license field holds a
			// status. The first reads StatusId for the comparison, and the second resets it to 0
			// on each match before that license is saved.
			DeleteLicenseLookup(session, softwareLicenseStatusToDelete,
				delegate(SoftwareLicense license) { return license.StatusId; },
				delegate(SoftwareLicense license) { license.StatusId = 0; });
			if (this._observer != null) this._observer.PostDelete(session, softwareLicenseStatusToDelete);
		}

		#endregion SoftwareLicenseStatus

		#region SoftwareLicenseType

		/// <summary>
		/// Gated by the on-the-fly license type add operation, as publisher creation is by its own
		/// on-the-fly operation.
		/// </summary>
		public SoftwareLicenseType CreateSoftwareLicenseType(SecurityCredentials credentials, DBSession session, SoftwareLicenseType o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.AddOnTheFlySoftwareLicenseType);
			if (this._observer != null) this._observer.PreCreateSoftwareLicenseType(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostCreateSoftwareLicenseType(session, o);
			return o;
		}

		/// <summary>
		/// Despite the plural name, this loads and returns a single license type by id.
		/// </summary>
		public SoftwareLicenseType GetSoftwareLicenseTypes(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseTypes(session, id);
			SoftwareLicenseType licenseType = Load<SoftwareLicenseType>(session, id);
			if (this._observer != null) this._observer.PostGetSoftwareLicenseTypes(session, id);
			return licenseType;
		}

		/// <summary>
		/// Saves changes to an existing license type under the modify operation. It uses the same
		/// session.Save call that CreateSoftwareLicenseType makes.
		/// </summary>
		public void PersistSoftwareLicenseType(SecurityCredentials credentials, DBSession session, SoftwareLicenseType o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PrePersistSoftwareLicenseType(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostPersistSoftwareLicenseType(session, o);
		}

		public SoftwareLicenseType Convert(SecurityCredentials credentials, DBSession session, SoftwareLicenseTypeInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			// Only info.Id is used; other values on the Info are not copied onto the loaded
			// entity.
			SoftwareLicenseType licenseType = session.Load<SoftwareLicenseType>(info.Id);
			if (this._observer != null) this._observer.PostConvert(session, info);
			return licenseType;
		}

		public SoftwareLicenseTypeInfo GetSoftwareLicenseTypeInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseTypeInfo(session, id);
			SoftwareLicenseTypeInfo info = ToInfo<SoftwareLicenseTypeInfo>(Load<SoftwareLicenseType>(session, id));
			if (this._observer != null) this._observer.PostGetSoftwareLicenseTypeInfo(session, id);
			return info;
		}

		public SoftwareLicenseTypeInfoCollection GetAllSoftwareLicenseTypeInfos(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseTypeInfos(session);
			SoftwareLicenseTypeInfoCollection infos = new SoftwareLicenseTypeInfoCollection();
			// One Info is built per stored license type; none stored gives an empty collection.
			foreach (SoftwareLicenseType licenseType in session.LoadAll<SoftwareLicenseType>())
			{
				infos.Add(ToInfo<SoftwareLicenseTypeInfo>(licenseType));
			}
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseTypeInfos(session);
			return infos;
		}

		public SoftwareLicenseTypeCollection GetAllSoftwareLicenseTypes(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseTypes(session);
			SoftwareLicenseTypeCollection all = new SoftwareLicenseTypeCollection();
			all.AddRange(session.LoadAll<SoftwareLicenseType>());
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseTypes(session);
			return all;
		}

		/// <summary>
		/// Applies the same in-memory, case-insensitive substring filter as FindPublishersByName to
		/// license types.
		/// </summary>
		public SoftwareLicenseTypeCollection FindSoftwareLicenseTypesByName(SecurityCredentials credentials, DBSession session, string name)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreFindSoftwareLicenseTypesByName(session, name);
			SoftwareLicenseTypeCollection found = new SoftwareLicenseTypeCollection();
			found.AddRange(session.LoadAll<SoftwareLicenseType>().FindAll(delegate(SoftwareLicenseType licenseType) { return NameMatches(licenseType, name); }));
			if (this._observer != null) this._observer.PostFindSoftwareLicenseTypesByName(session, name);
			return found;
		}

		/// <summary>
		/// Deletes the license type without touching licenses whose TypeId refers to it.
		/// </summary>
		public void DeleteSoftwareLicenseType(SecurityCredentials credentials, DBSession session, SoftwareLicenseType o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDeleteSoftwareLicenseType(session, o);
			session.Delete(o);
			if (this._observer != null) this._observer.PostDeleteSoftwareLicenseType(session, o);
		}

		/// <summary>
		/// Clears the lookup from every license that names it, then deletes it.
		/// </summary>
		public void Delete(SecurityCredentials credentials, DBSession session, SoftwareLicenseType softwareLicenseTypeToDelete)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDelete(session, softwareLicenseTypeToDelete);
			// Passes TypeId as the field to compare and clear. Every license whose TypeId equals
			// this type's Id is reset to 0 and saved before the type is deleted.
			DeleteLicenseLookup(session, softwareLicenseTypeToDelete,
				delegate(SoftwareLicense license) { return license.TypeId; },
				delegate(SoftwareLicense license) { license.TypeId = 0; });
			if (this._observer != null) this._observer.PostDelete(session, softwareLicenseTypeToDelete);
		}

		#endregion SoftwareLicenseType

		#region SoftwareLicenseSourceType

		/// <summary>
		/// Gated by the on-the-fly source type add operation.
		/// </summary>
		public SoftwareLicenseSourceType CreateSoftwareLicenseSourceType(SecurityCredentials credentials, DBSession session, SoftwareLicenseSourceType o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.AddOnTheFlySoftwareLicenseSourceType);
			if (this._observer != null) this._observer.PreCreateSoftwareLicenseSourceType(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostCreateSoftwareLicenseSourceType(session, o);
			return o;
		}

		/// <summary>
		/// Despite the plural name, this returns one source type. It does the same load as
		/// GetSoftwareLicenseSourceType and differs only in which observer hooks run.
		/// </summary>
		public SoftwareLicenseSourceType GetSoftwareLicenseSourceTypes(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseSourceTypes(session, id);
			SoftwareLicenseSourceType sourceType = Load<SoftwareLicenseSourceType>(session, id);
			if (this._observer != null) this._observer.PostGetSoftwareLicenseSourceTypes(session, id);
			return sourceType;
		}

		/// <summary>
		/// Same load as the method above, but with the singular Pre and Post hooks.
		/// </summary>
		public SoftwareLicenseSourceType GetSoftwareLicenseSourceType(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseSourceType(session, id);
			SoftwareLicenseSourceType sourceType = Load<SoftwareLicenseSourceType>(session, id);
			if (this._observer != null) this._observer.PostGetSoftwareLicenseSourceType(session, id);
			return sourceType;
		}

		/// <summary>
		/// Saves changes to an existing source type under the modify operation, using the same
		/// session.Save as creation.
		/// </summary>
		public void PersistSoftwareLicenseSourceType(SecurityCredentials credentials, DBSession session, SoftwareLicenseSourceType o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ModifyTitle);
			if (this._observer != null) this._observer.PrePersistSoftwareLicenseSourceType(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostPersistSoftwareLicenseSourceType(session, o);
		}

		public SoftwareLicenseSourceType Convert(SecurityCredentials credentials, DBSession session, SoftwareLicenseSourceTypeInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			// Loads by info.Id alone through the session, bypassing the Load helper.
			SoftwareLicenseSourceType sourceType = session.Load<SoftwareLicenseSourceType>(info.Id);
			if (this._observer != null) this._observer.PostConvert(session, info);
			return sourceType;
		}

		public SoftwareLicenseSourceTypeInfo GetSoftwareLicenseSourceTypeInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseSourceTypeInfo(session, id);
			SoftwareLicenseSourceTypeInfo info = ToInfo<SoftwareLicenseSourceTypeInfo>(Load<SoftwareLicenseSourceType>(session, id));
			if (this._observer != null) this._observer.PostGetSoftwareLicenseSourceTypeInfo(session, id);
			return info;
		}

		public SoftwareLicenseSourceTypeInfoCollection GetAllSoftwareLicenseSourceTypeInfos(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseSourceTypeInfos(session);
			SoftwareLicenseSourceTypeInfoCollection infos = new SoftwareLicenseSourceTypeInfoCollection();
			foreach (SoftwareLicenseSourceType sourceType in session.LoadAll<SoftwareLicenseSourceType>())
			{
				infos.Add(ToInfo<SoftwareLicenseSourceTypeInfo>(sourceType));
			}
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseSourceTypeInfos(session);
			return infos;
		}

		public SoftwareLicenseSourceTypeCollection GetAllSoftwareLicenseSourceTypes(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseSourceTypes(session);
			SoftwareLicenseSourceTypeCollection all = new SoftwareLicenseSourceTypeCollection();
			all.AddRange(session.LoadAll<SoftwareLicenseSourceType>());
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseSourceTypes(session);
			return all;
		}

		public SoftwareLicenseSourceTypeCollection FindSoftwareLicenseSourceTypesByName(SecurityCredentials credentials, DBSession session, string name)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreFindSoftwareLicenseSourceTypesByName(session, name);
			SoftwareLicenseSourceTypeCollection found = new SoftwareLicenseSourceTypeCollection();
			// Same null-safe, case-insensitive substring filter as the other Find methods, over
			// every stored source type.
			found.AddRange(session.LoadAll<SoftwareLicenseSourceType>().FindAll(delegate(SoftwareLicenseSourceType sourceType) { return NameMatches(sourceType, name); }));
			if (this._observer != null) this._observer.PostFindSoftwareLicenseSourceTypesByName(session, name);
			return found;
		}

		/// <summary>
		/// Plain delete: licenses whose SourceTypeId points at this record are left as they are.
		/// </summary>
		public void DeleteSoftwareLicenseSourceType(SecurityCredentials credentials, DBSession session, SoftwareLicenseSourceType o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDeleteSoftwareLicenseSourceType(session, o);
			session.Delete(o);
			if (this._observer != null) this._observer.PostDeleteSoftwareLicenseSourceType(session, o);
		}

		/// <summary>
		/// Clears the lookup from every license that names it, then deletes it.
		/// </summary>
		public void Delete(SecurityCredentials credentials, DBSession session, SoftwareLicenseSourceType softwareLicenseSourceTypeToDelete)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDelete(session, softwareLicenseSourceTypeToDelete);
			// SourceTypeId is the field compared with the lookup's Id and reset to 0 on matching
			// licenses.
			DeleteLicenseLookup(session, softwareLicenseSourceTypeToDelete,
				delegate(SoftwareLicense license) { return license.SourceTypeId; },
				delegate(SoftwareLicense license) { license.SourceTypeId = 0; });
			if (this._observer != null) this._observer.PostDelete(session, softwareLicenseSourceTypeToDelete);
		}

		#endregion SoftwareLicenseSourceType

		#region SoftwareLicenseOrigin

		/// <summary>
		/// Creating an origin demands the title add operation, as creating a status does.
		/// </summary>
		public SoftwareLicenseOrigin CreateSoftwareLicenseOrigin(SecurityCredentials credentials, DBSession session, SoftwareLicenseOrigin o)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.AddTitle);
			if (this._observer != null) this._observer.PreCreateSoftwareLicenseOrigin(session, o);
			session.Save(o);
			if (this._observer != null) this._observer.PostCreateSoftwareLicenseOrigin(session, o);
			return o;
		}

		/// <summary>
		/// Despite the plural name, this returns a single origin loaded by id.
		/// </summary>
		public SoftwareLicenseOrigin GetSoftwareLicenseOrigins(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseOrigins(session, id);
			SoftwareLicenseOrigin origin = Load<SoftwareLicenseOrigin>(session, id);
			if (this._observer != null) this._observer.PostGetSoftwareLicenseOrigins(session, id);
			return origin;
		}

		public SoftwareLicenseOrigin Convert(SecurityCredentials credentials, DBSession session, SoftwareLicenseOriginInfo info)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreConvert(session, info);
			// Only info.Id is read from the Info.
			SoftwareLicenseOrigin origin = session.Load<SoftwareLicenseOrigin>(info.Id);
			if (this._observer != null) this._observer.PostConvert(session, info);
			return origin;
		}

		public SoftwareLicenseOriginInfo GetSoftwareLicenseOriginInfo(SecurityCredentials credentials, DBSession session, object id)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetSoftwareLicenseOriginInfo(session, id);
			SoftwareLicenseOriginInfo info = ToInfo<SoftwareLicenseOriginInfo>(Load<SoftwareLicenseOrigin>(session, id));
			if (this._observer != null) this._observer.PostGetSoftwareLicenseOriginInfo(session, id);
			return info;
		}

		public SoftwareLicenseOriginInfoCollection GetAllSoftwareLicenseOriginInfos(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseOriginInfos(session);
			SoftwareLicenseOriginInfoCollection infos = new SoftwareLicenseOriginInfoCollection();
			// One Info per stored origin, added in LoadAll order.
			foreach (SoftwareLicenseOrigin origin in session.LoadAll<SoftwareLicenseOrigin>())
			{
				infos.Add(ToInfo<SoftwareLicenseOriginInfo>(origin));
			}
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseOriginInfos(session);
			return infos;
		}

		public SoftwareLicenseOriginCollection GetAllSoftwareLicenseOrigins(SecurityCredentials credentials, DBSession session)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.ViewTitle);
			if (this._observer != null) this._observer.PreGetAllSoftwareLicenseOrigins(session);
			SoftwareLicenseOriginCollection all = new SoftwareLicenseOriginCollection();
			all.AddRange(session.LoadAll<SoftwareLicenseOrigin>());
			if (this._observer != null) this._observer.PostGetAllSoftwareLicenseOrigins(session);
			return all;
		}

		/// <summary>
		/// Clears the lookup from every license that names it, then deletes it.
		/// </summary>
		public void Delete(SecurityCredentials credentials, DBSession session, SoftwareLicenseOrigin softwareLicenseOriginToDelete)
		{
			Demand(credentials, SoftwareLicensingSecurableOperations.DeleteTitle);
			if (this._observer != null) this._observer.PreDelete(session, softwareLicenseOriginToDelete);
			// Example: deleting origin 5 when licenses carry OriginId 5, 2 and 5 resets the first
			// and third to 0 and saves them. The origin is deleted afterwards.
			DeleteLicenseLookup(session, softwareLicenseOriginToDelete,
				delegate(SoftwareLicense license) { return license.OriginId; },
				delegate(SoftwareLicense license) { license.OriginId = 0; });
			if (this._observer != null) this._observer.PostDelete(session, softwareLicenseOriginToDelete);
		}

		#endregion SoftwareLicenseOrigin

		/// <summary>
		/// True when the name holds the value entirely or partially, ignoring case.
		/// </summary>
		private static bool NameMatches(NamedObject record, string name)
		{
			// A null Name never matches, and it is tested before IndexOf so the record side cannot
			// throw. A null name argument makes IndexOf throw ArgumentNullException, which
			// surfaces from the calling Find method. OrdinalIgnoreCase compares characters without
			// culture rules.
			return record.Name != null && record.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0;
		}

		/// <summary>
		/// Clears the lookup from every license that names it, saves those licenses, and deletes
		/// the lookup.
		/// </summary>
		private static void DeleteLicenseLookup(DBSession session, NamedObject lookup, Converter<SoftwareLicense, int> lookupIdOf, Action<SoftwareLicense> clearLookup)
		{
			// Every license is loaded whichever lookup kind is being removed; the caller's
			// delegates choose the field to check.
			foreach (SoftwareLicense license in session.LoadAll<SoftwareLicense>())
			{
				// lookupIdOf yields an int, which is compared with the lookup's Id to find
				// licenses that reference it.
				if (lookupIdOf(license) == lookup.Id)
				{
					clearLookup(license);
					// Each changed license is saved inside the loop. If a save throws, the loop
					// stops and the lookup is not deleted.
					session.Save(license);
				}
			}
			// The lookup is deleted only after every license has been checked, so references are
			// cleared first.
			session.Delete(lookup);
		}

		#endregion Lookups
	}
}
