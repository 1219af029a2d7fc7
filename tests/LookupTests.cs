/*
 * Runs create, read, find, persist and delete through the component for each lookup record:
 * publishers, license statuses, license types, license source types and license origins. Each test
 * expects the get and Convert calls to return the same instance the session holds. Deleting a
 * lookup through Delete is expected to reset the matching id to 0 on any license or title that
 * names it.
 */
using BrariVan.Core.BOM.SoftwareLicensing;
using Xunit;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	public class LookupTests : ComponentTestBase
	{
		/// <summary>
		/// Makes an unsaved record of any named type with only its name set, ready to pass to a
		/// Create call.
		/// </summary>
		private static T Named<T>(string name) where T : BrariVan.Core.BOM.NamedObject, new()
		{
			T record = new T();
			record.Name = name;
			return record;
		}

		[Fact]
		public void PublishersAreCreatedReadFoundPersistedAndDeleted()
		{
			Publisher publisher = this.Component.CreatePublisher(this.Session, Named<Publisher>("Northwind Software"));
			this.Component.CreatePublisher(this.Session, Named<Publisher>("Contoso"));
			publisher.Name = "Northwind Soft";
			this.Component.PersistPublisher(this.Session, publisher);

			Assert.Same(publisher, this.Component.GetPublisher(this.Session, publisher.Id));
			PublisherInfo info = this.Component.GetPublisherInfo(this.Session, publisher.Id);
			Assert.Equal("Northwind Soft", info.Name);
			// Convert is expected to return the stored publisher itself, not a copy built from the
			// info.
			Assert.Same(publisher, this.Component.Convert(this.Session, info));
			Assert.Equal(2, this.Component.GetAllPublisherInfos(this.Session).Count);
			Assert.Equal(2, this.Component.GetAllPublishers(this.Session).Count);
			// The search ignores case and matches part of a name, so WIND finds Northwind Soft but
			// not Contoso.
			Assert.Same(publisher, Assert.Single(this.Component.FindPublishersByName(this.Session, "WIND")));

			this.Component.DeletePublisher(this.Session, publisher);
			Assert.Null(this.Component.GetPublisher(this.Session, publisher.Id));
		}

		[Fact]
		public void DeletingAPublisherClearsItFromTheTitlesNamingIt()
		{
			Publisher publisher = this.Component.CreatePublisher(this.Session, Named<Publisher>("Contoso"));
			SoftwareTitle softwareTitle = this.NewTitle("Office");
			softwareTitle.PublisherId = publisher.Id;
			this.Component.PersistSoftwareTitle(this.Session, softwareTitle);

			// Deleting through the Delete overload also clears PublisherId on the title that named
			// the publisher.
			this.Component.Delete(this.Session, publisher);

			Assert.Equal(0, softwareTitle.PublisherId);
			Assert.Empty(this.Component.GetAllPublishers(this.Session));
		}

		[Fact]
		public void LicenseStatusesAreCreatedReadAndDeletedFromTheirLicenses()
		{
			SoftwareLicenseStatus status = this.Component.CreateSoftwareLicenseStatus(this.Session, Named<SoftwareLicenseStatus>("Active"));
			SoftwareLicense license = this.NewLicense(this.NewTitle("Office"), "Site", 1);
			license.StatusId = status.Id;

			Assert.Same(status, this.Component.GetSoftwareLicenseStatus(this.Session, status.Id));
			SoftwareLicenseStatusInfo info = this.Component.GetSoftwareLicenseStatusInfo(this.Session, status.Id);
			Assert.Same(status, this.Component.Convert(this.Session, info));
			Assert.Equal("Active", Assert.Single(this.Component.GetAllSoftwareLicenseStatusInfos(this.Session)).Name);
			Assert.Single(this.Component.GetAllSoftwareLicenseStatus(this.Session));

			// Once its status is deleted, the license's StatusId drops back to 0.
			this.Component.Delete(this.Session, status);
			Assert.Equal(0, license.StatusId);
			Assert.Empty(this.Component.GetAllSoftwareLicenseStatus(this.Session));
		}

		[Fact]
		public void LicenseTypesAreCreatedReadFoundPersistedAndDeleted()
		{
			SoftwareLicenseType licenseType = this.Component.CreateSoftwareLicenseType(this.Session, Named<SoftwareLicenseType>("Per seat"));
			SoftwareLicense license = this.NewLicense(this.NewTitle("Office"), "Site", 1);
			license.TypeId = licenseType.Id;
			licenseType.Name = "Per user";
			this.Component.PersistSoftwareLicenseType(this.Session, licenseType);

			Assert.Same(licenseType, this.Component.GetSoftwareLicenseTypes(this.Session, licenseType.Id));
			SoftwareLicenseTypeInfo info = this.Component.GetSoftwareLicenseTypeInfo(this.Session, licenseType.Id);
			Assert.Same(licenseType, this.Component.Convert(this.Session, info));
			Assert.Equal("Per user", Assert.Single(this.Component.GetAllSoftwareLicenseTypeInfos(this.Session)).Name);
			Assert.Single(this.Component.GetAllSoftwareLicenseTypes(this.Session));
			// Find matches only the current name, so after the rename to Per user the old word
			// seat finds nothing.
			Assert.Empty(this.Component.FindSoftwareLicenseTypesByName(this.Session, "seat"));

			this.Component.Delete(this.Session, licenseType);
			Assert.Equal(0, license.TypeId);
			// DeleteSoftwareLicenseType removes a freshly created type, so none are left
			// afterwards.
			this.Component.DeleteSoftwareLicenseType(this.Session, this.Component.CreateSoftwareLicenseType(this.Session, Named<SoftwareLicenseType>("OEM")));
			Assert.Empty(this.Component.GetAllSoftwareLicenseTypes(this.Session));
		}

		[Fact]
		public void LicenseSourceTypesAreCreatedReadFoundPersistedAndDeleted()
		{
			SoftwareLicenseSourceType sourceType = this.Component.CreateSoftwareLicenseSourceType(this.Session, Named<SoftwareLicenseSourceType>("Retail"));
			SoftwareLicense license = this.NewLicense(this.NewTitle("Office"), "Site", 1);
			license.SourceTypeId = sourceType.Id;
			sourceType.Name = "Retail box";
			this.Component.PersistSoftwareLicenseSourceType(this.Session, sourceType);

			Assert.Same(sourceType, this.Component.GetSoftwareLicenseSourceTypes(this.Session, sourceType.Id));
			// Both getters are expected to return the same stored instance.
			Assert.Same(sourceType, this.Component.GetSoftwareLicenseSourceType(this.Session, sourceType.Id));
			SoftwareLicenseSourceTypeInfo info = this.Component.GetSoftwareLicenseSourceTypeInfo(this.Session, sourceType.Id);
			Assert.Same(sourceType, this.Component.Convert(this.Session, info));
			Assert.Equal("Retail box", Assert.Single(this.Component.GetAllSoftwareLicenseSourceTypeInfos(this.Session)).Name);
			Assert.Single(this.Component.GetAllSoftwareLicenseSourceTypes(this.Session));
			// The word box is found in the renamed Retail box.
			Assert.Same(sourceType, Assert.Single(this.Component.FindSoftwareLicenseSourceTypesByName(this.Session, "box")));

			this.Component.Delete(this.Session, sourceType);
			Assert.Equal(0, license.SourceTypeId);
			this.Component.DeleteSoftwareLicenseSourceType(this.Session, this.Component.CreateSoftwareLicenseSourceType(this.Session, Named<SoftwareLicenseSourceType>("OEM")));
			Assert.Empty(this.Component.GetAllSoftwareLicenseSourceTypes(this.Session));
		}

		[Fact]
		public void LicenseOriginsAreCreatedReadAndDeletedFromTheirLicenses()
		{
			SoftwareLicenseOrigin origin = this.Component.CreateSoftwareLicenseOrigin(this.Session, Named<SoftwareLicenseOrigin>("Purchase"));
			SoftwareLicense license = this.NewLicense(this.NewTitle("Office"), "Site", 1);
			license.OriginId = origin.Id;

			Assert.Same(origin, this.Component.GetSoftwareLicenseOrigins(this.Session, origin.Id));
			SoftwareLicenseOriginInfo info = this.Component.GetSoftwareLicenseOriginInfo(this.Session, origin.Id);
			Assert.Same(origin, this.Component.Convert(this.Session, info));
			Assert.Equal("Purchase", Assert.Single(this.Component.GetAllSoftwareLicenseOriginInfos(this.Session)).Name);
			Assert.Single(this.Component.GetAllSoftwareLicenseOrigins(this.Session));

			// Deleting the origin resets the license's OriginId to 0.
			this.Component.Delete(this.Session, origin);
			Assert.Equal(0, license.OriginId);
			Assert.Empty(this.Component.GetAllSoftwareLicenseOrigins(this.Session));
		}
	}
}
