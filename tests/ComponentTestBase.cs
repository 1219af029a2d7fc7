/*
 * Starts a component for a user granted every securable operation and gives each test a fresh
 * in-memory session. Its helpers create titles, licenses, assets and programs through the
 * component or the session. Because the session hands back the same objects that were saved, a
 * helper can change a record after saving it.
 */
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	/// <summary>
	/// Builds the component as the host does, for a user granted every operation of the domain.
	/// </summary>
	public abstract class ComponentTestBase
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so every test gets its own session and
		/// component, and no records carry over between tests.
		/// </summary>
		protected readonly DBSession Session = new DBSession();
		protected readonly SoftwareLicensingInterceptor Component;

		protected ComponentTestBase()
		{
			this.Component = Start(new SecurityCredentials("ann", AllOperations()), null);
		}

		protected static SecurableOperation[] AllOperations()
		{
			// Copies the read-only list into an array to pass as the credentials' params;
			// IsGranted matches on domain and name, so every registered operation is granted.
			SecurableOperation[] operations = new SecurableOperation[SoftwareLicensingSecurableOperations.Instance.Operations.Count];
			SoftwareLicensingSecurableOperations.Instance.Operations.CopyTo(operations, 0);
			return operations;
		}

		protected static SoftwareLicensingInterceptor Start(SecurityCredentials credentials, AbstractSoftwareLicensingObserver observer)
		{
			SoftwareLicensingInterceptor component = new SoftwareLicensingInterceptor();
			// The credentials go to OnInit first; the delegator, with its observer (null in the
			// default setup), is set before OnRegister is called.
			component.OnInit(credentials);
			SoftwareLicensingSecureDelegator delegator = new SoftwareLicensingSecureDelegator();
			delegator.Observer = observer;
			component.SecureDelegator = delegator;
			component.OnRegister();
			return component;
		}

		protected static IdCollection Ids(params int[] ids)
		{
			IdCollection idCollection = new IdCollection();
			idCollection.AddRange(ids);
			return idCollection;
		}

		/// <summary>
		/// A saved title, locked for the user.
		/// </summary>
		protected SoftwareTitle NewTitle(string name)
		{
			SoftwareTitle softwareTitle = new SoftwareTitle();
			softwareTitle.Name = name;
			this.Component.CreateSoftwareTitle(this.Session, softwareTitle);
			this.Component.LockSoftwareTitle(this.Session, softwareTitle);
			return softwareTitle;
		}

		protected T NewRecord<T>(string name) where T : NamedObject, new()
		{
			T record = new T();
			record.Name = name;
			this.Session.Save(record);
			return record;
		}

		/// <summary>
		/// A saved asset with the given program installed.
		/// </summary>
		protected Asset NewAssetWithProgram(string name, int programId)
		{
			Asset asset = this.NewRecord<Asset>(name);
			// Added after saving; the session holds this same object, so no second save is needed.
			asset.ProgramIds.Add(programId);
			return asset;
		}

		/// <summary>
		/// A title whose program is installed on the given number of assets.
		/// </summary>
		protected SoftwareTitle NewTitleOnAssets(string name, int assetCount)
		{
			// The program is saved first so that it has an id for the assets and for the title's
			// link; an assetCount of 0 gives a title whose program is on no asset.
			SoftwareProgram program = this.NewRecord<SoftwareProgram>(name + " program");
			for (int i = 1; i <= assetCount; i++)
			{
				this.NewAssetWithProgram(name + " asset " + i, program.Id);
			}
			SoftwareTitle softwareTitle = this.NewTitle(name);
			this.Component.AddProgramsToSoftwareTitle(this.Session, softwareTitle, Ids(program.Id));
			return softwareTitle;
		}

		protected SoftwareLicense NewLicense(SoftwareTitle softwareTitle, string description, int licenseCount)
		{
			SoftwareLicense license = new SoftwareLicense();
			license.Description = description;
			license.LicenseCount = licenseCount;
			this.Component.AddSoftwareLicense(this.Session, softwareTitle, license);
			return license;
		}

		protected static AssetRepresentationCollection Represent(params int[] assetIds)
		{
			AssetRepresentationCollection assetRepresentations = new AssetRepresentationCollection();
			foreach (int assetId in assetIds)
			{
				// SoftwareLicenseId stays 0, which marks an asset holding no license of the title.
				AssetRepresentation assetRepresentation = new AssetRepresentation();
				assetRepresentation.AssetId = assetId;
				assetRepresentations.Add(assetRepresentation);
			}
			return assetRepresentations;
		}
	}
}
