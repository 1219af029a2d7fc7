using System;
using System.Diagnostics;
using System.Data;

using BrariVan.Core.Configuration;
using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM;
using BrariVan.Core.Security;
using BrariVan.Core.Search;
using BrariVan.Core.BOM.SoftwareLicensing;

using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.CodeGeneration;
using BrariVan.Framework.Component;

namespace BrariVan.Business.SoftwareLicensing
{
    /// <summary>
    /// Provides all business logic and validation related to software licensing and software titles.
    /// </summary>
    /// <remarks>
    /// 	<para>
    ///         This component provides all logic and validation required for management of software
    ///         titles and software license.  This component is the first step in the process of
    ///         reclaiming unused software licenses from an organizations asset infrastructure.  This
    ///         component defines a software title as a package or set of programs, files and/or master
    ///         items that are tied to one or more licenses.
    ///     </para>
    ///     <para>
    ///         These software titles are then associated with an organizations defined asset
    ///         infrastructure.  This association is achieved through the definition of a software title's
    ///         programs, file names and master item mappings.  In other words, the user defines a set of
    ///         programs, Add/Remove Program mappings, file names and master item mappings and via these
    ///         mappings, assets are associated within a defined software title.  It is through these
    ///         associations that an organization's users can see usage rates, unused licenses and title
    ///         licensing status.
    ///     </para>
    ///     <para>
    ///         This component also handles the majority of overage validations, usage percentage and
    ///         critical summarization calculations.  This component defines a software title's overall
    ///         status by examining its current usage percent based on its total licenses and numbers of
    ///         installed assets, its critical usage percent, as defined by the organization and if any
    ///         direct licenses are defined whether or not the title is overused.
    ///     </para>
    /// </remarks>
    /// <category>Business Logic</category>
    /// <packageDocumentation>
    /// 	<para>
    ///         This component provides all logic and validation required for management of software
    ///         titles and software license.  This component is the first step in the process of
    ///         reclaiming unused software licenses from an organizations asset infrastructure.  This
    ///         component defines a software title as a package or set of programs, files and/or master
    ///         items that are tied to one or more licenses.
    ///     </para>
    ///     <para>
    ///         These software titles are then associated with an organizations defined asset
    ///         infrastructure.  This association is achieved through the definition of a software title's
    ///         programs, file names and master item mappings.  In other words, the user defines a set of
    ///         programs, Add/Remove Program mappings, file names and master item mappings and via these
    ///         mappings, assets are associated within a defined software title.  It is through these
    ///         associations that an organization's users can see usage rates, unused licenses and title
    ///         licensing status.
    ///     </para>
    ///     <para>
    ///         This component also handles the majority of overage validations, usage percentage and
    ///         critical summarization calculations.  This component defines a software title's overall
    ///         status by examining its current usage percent based on its total licenses and numbers of
    ///         installed assets, its critical usage percent, as defined by the organization and if any
    ///         direct licenses are defined whether or not the title is overused.
    ///     </para>
    /// </packageDocumentation>
    [ComponentType("Component")]
    [ComponentName("SoftwareLicensing")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.CreateAndLoad", "CreateSoftwareTitle")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.Lock(DBSession,SoftwareTitle)", "LockSoftwareTitle")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.Unlock", "UnlockSoftwareTitle")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.RetrieveInfo(DBSession,Object)", "GetSoftwareTitleInfo")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.GetInfosForIds", "GetSoftwareTitleInfosForIds")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitleDAO.FindAllByName", "GetAllSoftwareTitlesByName")]
    [DAOMethod("SoftwareLicensing", "SoftwareTitlePermissionDAO.GetPermissionsForIds(DBSession,IdCollection)", "GetSoftwareTitlePermissions")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseDAO.Retrieve(DBSession,Object)", "GetSoftwareLicense")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseDAO.RetrieveInfo(DBSession,Object)", "GetSoftwareLicenseInfo")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseDAO.Persist", "PersistSoftwareLicense")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.CreateAndLoad", "CreatePublisher")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.Retrieve(DBSession,Object)", "GetPublisher")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.Persist", "PersistPublisher")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.RetrieveInfo(DBSession,Object)", "GetPublisherInfo")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.GetAllPublisherInfos", "GetAllPublisherInfos")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.GetAllPublishers", "GetAllPublishers")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.FindPublishersByName", "FindPublishersByName")]
    [DAOMethod("SoftwareLicensing", "PublisherDAO.Delete", "DeletePublisher")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseStatusDAO.CreateAndLoad", "CreateSoftwareLicenseStatus")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseStatusDAO.Retrieve(DBSession,Object)", "GetSoftwareLicenseStatus")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseStatusDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseStatusDAO.RetrieveInfo(DBSession,Object)", "GetSoftwareLicenseStatusInfo")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseStatusDAO.GetAllSoftwareLicenseStatusInfos", "GetAllSoftwareLicenseStatusInfos")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseStatusDAO.GetAllSoftwareLicenseStatus", "GetAllSoftwareLicenseStatus")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.CreateAndLoad", "CreateSoftwareLicenseType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.Retrieve(DBSession,Object)", "GetSoftwareLicenseTypes")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.Persist", "PersistSoftwareLicenseType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.RetrieveInfo(DBSession,Object)", "GetSoftwareLicenseTypeInfo")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.GetAllSoftwareLicenseTypeInfos", "GetAllSoftwareLicenseTypeInfos")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.GetAllSoftwareLicenseTypes", "GetAllSoftwareLicenseTypes")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.FindSoftwareLicenseTypesByName", "FindSoftwareLicenseTypesByName")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseTypeDAO.Delete", "DeleteSoftwareLicenseType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicensePermissionDAO.GetPermissionsForIds(DBSession,IdCollection)", "GetSoftwareLicensePermissions")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.CreateAndLoad", "CreateSoftwareLicenseSourceType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.Retrieve(DBSession,Object)", "GetSoftwareLicenseSourceTypes")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.Persist", "PersistSoftwareLicenseSourceType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.RetrieveInfo(DBSession,Object)", "GetSoftwareLicenseSourceTypeInfo")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.GetAllSoftwareLicenseSourceTypeInfos", "GetAllSoftwareLicenseSourceTypeInfos")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.GetAllSoftwareLicenseSourceTypes", "GetAllSoftwareLicenseSourceTypes")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.FindSoftwareLicenseSourceTypesByName", "FindSoftwareLicenseSourceTypesByName")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.Retrieve(DBSession,Object)", "GetSoftwareLicenseSourceType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseSourceTypeDAO.Delete", "DeleteSoftwareLicenseSourceType")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseOriginDAO.CreateAndLoad", "CreateSoftwareLicenseOrigin")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseOriginDAO.Retrieve(DBSession,Object)", "GetSoftwareLicenseOrigins")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseOriginDAO.Convert", "Convert")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseOriginDAO.RetrieveInfo(DBSession,Object)", "GetSoftwareLicenseOriginInfo")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseOriginDAO.GetAllSoftwareLicenseOriginInfos", "GetAllSoftwareLicenseOriginInfos")]
    [DAOMethod("SoftwareLicensing", "SoftwareLicenseOriginDAO.GetAllSoftwareLicenseOrigins", "GetAllSoftwareLicenseOrigins")]
    [DAOMethod("SoftwareLicensing", "ProductRelationshipDAO.Retrieve(DBSession,Object)", "GetProductRelationship")]
    [DAOMethod("SoftwareLicensing", "FileRelationshipDAO.Retrieve(DBSession,Object)", "GetFileRelationship")]
    [DAOMethod("SoftwareLicensing", "ProgramRelationshipDAO.Retrieve(DBSession,Object)", "GetProgramRelationship")]
    [DAOMethod("SoftwareLicensing", "AssetRelationshipDAO.Retrieve(DBSession,Object)", "GetAssetRelationship")]
    public abstract class SoftwareLicensing : IFrameworkComponent
    {
        #region Public Static Properties

        /// <summary>
        /// Gets the service logging category for use by IT Software Management
        /// services.
        /// </summary>
        public static LoggingCategory ServiceLoggingCategory
        {
            // DebuggerNonUserCode makes the debugger step over this getter, so stepping through
            // callers does not stop inside the lazy initialisation.
            [DebuggerNonUserCode]
            get
            {
                // The logging category is built on first read and kept in a static field, so every
                // caller in the process shares one LoggingCategory named "SoftwareLicensing". This
                // check only guards against building a second one on later reads.
                if (_serviceLoggingCategory == null)
                    _serviceLoggingCategory = new LoggingCategory("SoftwareLicensing");
                // Once the field is set it is never cleared in this class, so this returns the
                // same instance for the rest of the process.
                return _serviceLoggingCategory;
            }
        }

        /// <summary>
        /// Gets the software licensings configuration manager.
        /// </summary>
        public static SoftwareLicensingConfigurationManager ConfigurationManager
        {
            // The debugger steps over this getter as well, for the same reason as the logging
            // category.
            [DebuggerNonUserCode]
            get
            {
                // The configuration manager is created on first use and then cached in a static
                // field. Every caller gets the same SoftwareLicensingConfigurationManager, so any
                // state it holds is shared across the process.
                if (_configurationManager == null)
                    _configurationManager = new SoftwareLicensingConfigurationManager();
                // Later reads return the cached manager without building a new one.
                return _configurationManager;
            }
        }

        /// <summary>
        /// Gets the Software Licensing configuration.
        /// </summary>
        public static ConfigurationSection Configuration
        {
            // This is not cached and goes back to RampComponentConfiguration on every read. A
            // configuration stored through SaveConfiguration can therefore be seen by the next
            // read, as far as that call reflects it. The key "BrariVan.Business.SoftwareLicensing"
            // must match the key used by the save methods and ConfigurationDefault, or reads and
            // writes will address different sections.
            [DebuggerNonUserCode]
            get { return RampComponentConfiguration.GetComponentConfiguration("BrariVan.Business.SoftwareLicensing"); }
        }

        /// <summary>
        /// Gets the Software Licensing remote configuration.
        /// </summary>
        public static ConfigurationSection RemoteConfiguration
        {
            // The remote configuration is also read fresh on each access, keyed by the same
            // component name. It is kept separate from the local section, so the two are saved and
            // read independently.
            [DebuggerNonUserCode]
            get { return RampComponentConfiguration.GetComponentRemoteConfiguration("BrariVan.Business.SoftwareLicensing"); }
        }

        /// <summary>
        ///  Retrieves a simple (default) configuration for the SoftwareLicensing component.
        /// </summary>
        public static ConfigurationSection ConfigurationDefault
        {
            // The debugger steps over this getter, as it does for the other static properties.
            [DebuggerNonUserCode]
            get
            {
                // Unlike Configuration, the default section is fetched once and cached. Later
                // reads in the same process keep returning that first section, even if the stored
                // default changes afterwards.
                if (_componentConfigurationDefault == null)
                    _componentConfigurationDefault = RampComponentConfiguration.GetComponentConfigurationDefault("BrariVan.Business.SoftwareLicensing");
                // After the first successful load, this returns the cached default section.
                return _componentConfigurationDefault;
            }
        }

        /// <summary>
        ///  Saves the given SoftwareLicensing component configuration as the new configuration.
        /// </summary>
        /// <param name="componentConfiguration">The configuration to save.</param>
        public static void SaveConfiguration(ConfigurationSection componentConfiguration)
        {
            // The write uses the same component key as the Configuration getter. Because that
            // getter does not cache, the saved section is what the next read asks for. The cached
            // ConfigurationDefault is not refreshed by this call.
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Business.SoftwareLicensing", componentConfiguration);
        }

        /// <summary>
        /// Saves the given remote Software Licensing component configuration as the new configuration.
        /// </summary>
        /// <param name="componentConfiguration">The configuration to save.</param>
        public static void SaveRemoteConfiguration(ConfigurationSection componentConfiguration)
        {
            // This stores only the remote section, under the same component key. It does not
            // affect the local section or the cached default.
            RampComponentConfiguration.SaveComponentRemoteConfiguration("BrariVan.Business.SoftwareLicensing", componentConfiguration);
        }

        #endregion

        #region Public Abstract Methods

        #region SoftwareTitle

        /// <summary>
        /// Gets a Software Title object.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract SoftwareTitle GetSoftwareTitle(DBSession session, int id, bool lockSoftwareTitle);

        /// <summary>
        /// Delete a Software Title
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract void DeleteSoftwareTitle(DBSession session, int softwareTitleId);

        /// <summary>
        /// Batch locks the software titles associated with the given
        /// software title ids (to prevent anyone else from editing the title(s))
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleIds">software titles to lock</param>
        /// <param name="failedToLockIds">software titles that failed to lock</param>
        [ComponentMethodType("visible")]
        public abstract void BatchLockSoftwareTitles(DBSession session,
                                                     IdCollection softwareTitleIds,
                                                     out IdCollection failedToLockIds);

        /// <summary>
        /// Batch unlocks the software titles associated with the given
        /// software title ids (after a bunch of modifications have been completed,
        /// allowing others to edit them)
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleIds">software titles to unlock</param>
        /// <param name="failedToUnlockIds">software titles that failed to unlock</param>
        [ComponentMethodType("visible")]
        public abstract void BatchUnLockSoftwareTitles(DBSession session,
                                                       IdCollection softwareTitleIds,
                                                       out IdCollection failedToUnlockIds);

        /// <summary>
        /// Persists the software title to the given database session.
        /// (will validate that its locked before saving
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">locked software title to save</param>
        [ComponentMethodType("visible")]
        public abstract void PersistSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle);

        /// <summary>
        /// Retire the SoftwareTitle
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">SoftwareTitle to retire.</param>
        [ComponentMethodType("visible")]
        public abstract void RetireSoftwareTitle(DBSession session, SoftwareTitle lockedSoftwareTitle);

        /// <summary>
        /// Retire the SoftwareTitle
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleId">SoftwareTitle id to retire.</param>
        [ComponentMethodType("visible")]
        public abstract void RetireSoftwareTitle(DBSession session, int softwareTitleId);

        /// <summary>
        /// Adds the given master items to the locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to add the master items to</param>
        /// <param name="productIds">ids of master item relationships to add.</param>
        [ComponentMethodType("visible")]
        public abstract void AddMasterItemsToSoftwareTitle(DBSession session,
                                                           SoftwareTitle lockedSoftwareTitle,
                                                           IdCollection productIds);

        /// <summary>
        /// Adds the given master items to the 
        /// software title associated with the softwareTitleId.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleId">software title id to add the master items to</param>
        /// <param name="productIds">ids of master item relationships to add.</param>
        [ComponentMethodType("visible")]
        public abstract void AddMasterItemsToSoftwareTitle(DBSession session,
                                                           int softwareTitleId,
                                                           IdCollection productIds);

        /// <summary>
        /// Removes the given master items from the locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to remove the master items from</param>
        /// <param name="products">master item ids to remove.</param>
        [ComponentMethodType("visible")]
        public abstract void RemoveMasterItemsFromSoftwareTitle(DBSession session,
                                                                SoftwareTitle lockedSoftwareTitle,
                                                                ProductRelationshipCollection products);

        /// <summary>
        /// Removes the given master items from the
        /// software title associated with the softwareTitleId.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleId">software title id to remove the master items from</param>
        /// <param name="products">master item ids to remove.</param>
        [ComponentMethodType("visible")]
        public abstract void RemoveMasterItemsFromSoftwareTitle(DBSession session,
                                                                int softwareTitleId,
                                                                ProductRelationshipCollection products);

        /// <summary>
        /// Adds the given files to the locked software title by creating
        /// a collection of file ids
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to add the files to</param>
        /// <param name="fileIds">file ids to add</param>
        [ComponentMethodType("visible")]
        public abstract void AddFilesToSoftwareTitle(DBSession session,
                                                     SoftwareTitle lockedSoftwareTitle,
                                                     IdCollection fileIds);

        /// <summary>
        /// Adds the given files to the 
        /// software title associated with the softwareTitleId by creating 
        /// a collection of file ids
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleId">software title id to add the files to.</param>
        /// <param name="fileIds">file ids to add</param>
        [ComponentMethodType("visible")]
        public abstract void AddFilesToSoftwareTitle(DBSession session,
                                                     int softwareTitleId,
                                                     IdCollection fileIds);

        /// <summary>
        /// Removes the given files from the locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to remove the files from</param>
        /// <param name="files">FileRelationships to remove</param>
        [ComponentMethodType("visible")]
        public abstract void RemoveFilesFromSoftwareTitle(DBSession session,
                                                          SoftwareTitle lockedSoftwareTitle,
                                                          FileRelationshipCollection files);

        /// <summary>
        /// Adds the given programs to the locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to add the programss to</param>
        /// <param name="programIds">program ids to add</param>
        [ComponentMethodType("visible")]
        public abstract void AddProgramsToSoftwareTitle(DBSession session,
                                                        SoftwareTitle lockedSoftwareTitle,
                                                        IdCollection programIds);

        /// <summary>
        /// Adds the given programs to the 
        /// software title associated with the softwareTitleId.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleId">software title id to add the programss to.</param>
        /// <param name="programIds">program ids to add</param>
        [ComponentMethodType("visible")]
        public abstract void AddProgramsToSoftwareTitle(DBSession session,
                                                        int softwareTitleId,
                                                        IdCollection programIds);

        /// <summary>
        /// Removes the given programs from the locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to remove the programss from</param>
        /// <param name="programs">Program relationships to remove.</param>
        [ComponentMethodType("visible")]
        public abstract void RemoveProgramsFromSoftwareTitle(DBSession session,
                                                             SoftwareTitle lockedSoftwareTitle,
                                                             ProgramRelationshipCollection programs);

        /// <summary>
        /// Finds all software titles that are attached to the given master item.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="masterItemId">master item to find the software titles for.</param>
        /// <returns>collection of software titles containing the given master item relationship</returns>
        [ComponentMethodType("visible")]
        public abstract SoftwareTitleCollection FindSoftwareTitlesAssociatedWithMasterItem(DBSession session,
                                                                                           int masterItemId);
        
        /// <summary>
        /// Finds all software titles that are not retired.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <returns>collection of software titles</returns>
        [ComponentMethodType("visible")]
        public abstract SoftwareTitleCollection GetAllActiveSoftwareTitles(DBSession session);

        /// <summary>
        /// Finds all software titles that are attached with the give assets
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="assetIds">ids of the assets to find the software titles for</param>
        /// <returns>ids of the associated software titles</returns>
        [ComponentMethodType("visible")]
        public abstract IdCollection GetSoftwareTitleIdsAssociatedWithAssets(
            DBSession session, IdCollection assetIds);


        /// <summary>
        /// Find Assets associated with the software title
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleIds">ids of the software titles to find the assets for</param>
        /// <returns>ids of the associated assets</returns>
        [ComponentMethodType("visible")]
        public abstract IdCollection GetAssetIdsAssociatedWithSoftwareTitles(DBSession session, IdCollection softwareTitleIds);
    
        #endregion
        #region SoftwareLicense

        /// <summary>
        /// Deletes the given software license from the given locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">locked software title to delete software from</param>
        /// <param name="softwareLicensesToDelete">collection of software licenses to delete (those still assigned to assets will be unassigned as well)</param>
        [ComponentMethodType("visible")]
        public abstract void DeleteSoftwareLicenses(DBSession session,
                                                    SoftwareTitle lockedSoftwareTitle,
                                                    SoftwareLicenseCollection softwareLicensesToDelete);

        /// <summary>
        /// Adds a license to the specified locked software title.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to add the license to</param>
        /// <param name="softwareLicenseToAdd">software license to add</param>
        [ComponentMethodType("visible")]
        public abstract void AddSoftwareLicense(DBSession session,
                                                SoftwareTitle lockedSoftwareTitle,
                                                SoftwareLicense softwareLicenseToAdd);

        /// <summary>
        /// Retires a software license.
        /// </summary>
        /// <param name="session">current db session.</param>
        /// <param name="lockedSoftwareTitle">SoftwareTitle to retire a license from.</param>
        /// <param name="softwareLicenseToRetire">SoftwareLicenseInfo to retire.</param>
        [ComponentMethodType("visible")]
        public abstract void RetireLicense(DBSession session,
                                          SoftwareTitle lockedSoftwareTitle,
                                          SoftwareLicense softwareLicenseToRetire);

        /// <summary>
        /// Renews a software license. The moves the given license over to a location
        /// where it is no longer a valid license and creates a new license that has all
        /// of the original licenses information.  A new description will be provided for the 
        /// newly created license for organizational purposes.  Assets can then be assigned and/or
        /// revoked from this new license.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">current locked software title</param>
        /// <param name="softwareLicenseToRenew">software license to renew.</param>
        /// <param name="newLicenseDescription">description to use for the new license.</param>
        /// <param name="licenseCountToRenew">license count to use for the new license.</param>
        /// <param name="assetsToReassociate">AssociatedAssetCollection of assets to have reassociate with the
        ///                               new license (by default assets are no longer associated with the license)</param>
        [ComponentMethodType("visible")]
        public abstract SoftwareLicense RenewLicense(DBSession session,
                                                     SoftwareTitle lockedSoftwareTitle,
                                                     SoftwareLicense softwareLicenseToRenew,
                                                     string newLicenseDescription,
                                                     int licenseCountToRenew,
                                                     AssociatedAssetCollection assetsToReassociate);

        /// <summary>
        /// Upgrades a software license. The original license will move to associated the newly created license.
        /// The newly created license will inherit the original licenses licensecount and
        /// will receive a new licensekey, description and upgrade status. The newly created license will be a 
        /// child license.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">current locked software title</param>
        /// <param name="softwareLicenseToUpgrade">software license to upgrade.</param>
        /// <param name="newLicenseDescription">description to use for the new license.</param>
        /// <param name="licenseCountToUpgrade">license count to use for the new license.</param>
        /// <param name="assetsToReassociate">AssociatedAssetCollection of assets to have reassociate with the
        ///                               new license (by default assets are no longer associated with the license)</param>
        [ComponentMethodType("visible")]
        public abstract SoftwareLicense UpgradeLicense(DBSession session,
                                                       SoftwareTitle lockedSoftwareTitle,
                                                       SoftwareLicense softwareLicenseToUpgrade,
                                                       string newLicenseDescription,
                                                       int licenseCountToUpgrade,
                                                       AssociatedAssetCollection assetsToReassociate);

        /// <summary>
        /// Handles the circumstance in which a software license has changed.
        /// These are the scenarios and its effects that we check for:
        /// - if it was revoked, than it doesn't count
        /// - if the number of licenses changed, than you can over/under use the title.
        /// - if you removed any asset relationships, than they need to be removed from the
        /// title.
        /// - if the license status changed, than it should count differently.
        /// - if retired or upgraded, than the title will be effected.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to add the license to</param>
        /// <param name="softwareLicenseToEdit">software license to edit</param>
        /// <param name="editedSoftwareLicense">edited software license</param>
        [ComponentMethodType("visible")]
        public abstract void HandleLicenseChanged(DBSession session,
                                                  SoftwareTitle lockedSoftwareTitle,
                                                  SoftwareLicense softwareLicenseToEdit,
                                                  SoftwareLicense editedSoftwareLicense);

        /// <summary>
        /// Revokes licenses from the given locked software title.  This updates the
        /// locked software title as well as the database and removes the licenses
        /// from the asset representations.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title to revoke the license from</param>
        /// <param name="assetRepresentations">asset representation to remove</param>
        [ComponentMethodType("visible")]
        public abstract void RevokeLicense(DBSession session,
                                           SoftwareTitle lockedSoftwareTitle,
                                           AssetRepresentationCollection assetRepresentations);

        /// <summary>
        /// Revokes a license from the given software title.  This updates the
        /// software title as well as the database and removes the licenses
        /// from the asset representations.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="softwareTitleId">id of the software title to revoke the license from</param>
        /// <param name="assetId"> id of the asset to revoke from the license</param>
        [ComponentMethodType("visible")]
        public abstract void RevokeLicense(DBSession session,
                                           int softwareTitleId,
                                           int assetId);

        /// <summary>
        /// Assigns the software license to the given asset and updates the software title and
        /// database for its corresponding asset representations.
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockedSoftwareTitle">software title that is being edited</param>
        /// <param name="assetRepresentationCollection">asset representations that need the license assigned</param>
        /// <param name="softwareLicense">software license to assign</param>
        [ComponentMethodType("visible")]
        public abstract void AssignLicense(DBSession session,
                                           SoftwareTitle lockedSoftwareTitle,
                                           AssetRepresentationCollection assetRepresentationCollection,
                                           SoftwareLicense softwareLicense);

        /// <summary>
        /// Adds assets to the given software license object, handles all modifications to the passed in
        /// software title but don't save that info in the database. The software license object is also modified but
        /// not saved in the database.
        /// </summary>
        /// <param name="session">db session to use</param>
        /// <param name="license">license to modify</param>
        /// <param name="softwareTitle">software title the license belongs to (the software title to modify.)</param>
        /// <param name="assetIds">ids of assets to add</param>
        [ComponentMethodType("visible")]
        public abstract void AddAssetsToLicense(DBSession session, SoftwareLicense license, SoftwareTitle softwareTitle,
                                                IdCollection assetIds);

        #endregion
        #region File 

        /// <summary>
        /// Gets the Data set for all the assets that are available to be associated with a given license from the given software title
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="softwareTitle">software title to get the assets for </param>
        /// <param name="softwareLicense">software license that the user has clicked on </param>
        /// <param name="searchHandler">the results of a search, if performed, null otherwise</param>
        /// <returns>data set of the available assets</returns>
        [ComponentMethodType("visible")]
        public abstract DataSet GetAvailableAssetsSearchResults(DBSession session,
                                                             SoftwareTitle softwareTitle,
                                                             SoftwareLicense softwareLicense,
                                                             SearchHandler searchHandler);
        
        #endregion
        #region AssetFirstSearch

        // This runs a search over software files for the given terms. It returns a SearchHandler
        // that is later passed to GetAvailableSoftwareFilesSearchResults to read the results.
        [ComponentMethodType("visible")]
        public abstract SearchHandler SearchSoftwareFiles(DBSession session,
                                                          string searchTerms);

        // This turns a software-file search into a DataSet for the given title. The title is
        // passed in so results can be judged against what the title already holds. The handler is
        // expected to come from SearchSoftwareFiles.
        [ComponentMethodType("visible")]
        public abstract DataSet GetAvailableSoftwareFilesSearchResults(DBSession session, 
                                                         SoftwareTitle softwareTitle,
                                                         SearchHandler searchHandler);

        // This searches programs by free-text terms and returns a handler to be fed to
        // GetAvailableProgramsSearchResults.
        [ComponentMethodType("visible")]
        public abstract SearchHandler SearchPrograms(DBSession session,
                                                     string searchTerms);

        // This returns the program search results as a DataSet for the given software title. The
        // handler is expected to come from SearchPrograms.
        [ComponentMethodType("visible")]
        public abstract DataSet GetAvailableProgramsSearchResults(DBSession session,
                                                     SoftwareTitle softwareTitle,
                                                     SearchHandler searchHandler);

        // This returns master-item search results as a DataSet for the given title. There is no
        // matching Search method for master items here, so the caller supplies the SearchHandler
        // from elsewhere.
        [ComponentMethodType("visible")]
        public abstract DataSet GetAvailableMasterItemsSearchResults(DBSession session,
                                                     SoftwareTitle softwareTitle,
                                                     SearchHandler searchHandler);

        // This searches software licenses by free-text terms. The returned handler is read by
        // GetSoftwareLicenseSearchResults.
        [ComponentMethodType("visible")]
        public abstract SearchHandler SearchSoftwareLicenses(DBSession session,
                                                             string searchTerms);

        // This reads a license search into a DataSet. No title is passed, so results are not
        // limited to one title by this signature.
        [ComponentMethodType("visible")]
        public abstract DataSet GetSoftwareLicenseSearchResults(DBSession session, SearchHandler searchHandler);

        // This searches software titles by free-text terms and returns a handler for
        // GetSoftwareTitleSearchResults.
        [ComponentMethodType("visible")]
        public abstract SearchHandler SearchSoftwareTitles(DBSession session, string searchTerms);

        // This reads a title search into a DataSet. The handler is expected to come from
        // SearchSoftwareTitles.
        [ComponentMethodType("visible")]
        public abstract DataSet GetSoftwareTitleSearchResults(DBSession session, SearchHandler searchHandler);

        #endregion

        // The Delete overloads are chosen by the compile-time type of the second argument. A value
        // typed as a base class or object will not bind to these, so callers must pass the
        // concrete lookup type.
        [ComponentMethodType("visible")]
        public abstract void Delete(DBSession session, Publisher publisherToDelete);
        
        // This deletes a license status lookup value. It sits beside the data-access methods for
        // the same type, which are declared further down.
        [ComponentMethodType("visible")]
        public abstract void Delete(DBSession session, SoftwareLicenseStatus softwareLicenseStatusToDelete);
        
        // This deletes a license type lookup value. It parallels DeleteSoftwareLicenseType,
        // declared among the data-access methods.
        [ComponentMethodType("visible")]
        public abstract void Delete(DBSession session, SoftwareLicenseType softwareLicenseTypeToDelete);
        
        // This deletes a license source type lookup value. It parallels
        // DeleteSoftwareLicenseSourceType among the data-access methods.
        [ComponentMethodType("visible")]
        public abstract void Delete(DBSession session, SoftwareLicenseSourceType softwareLicenseSourceTypeToDelete);
        
        // This deletes a license origin lookup value. No DAO delete mapping for origins is
        // declared in this class's attributes.
        [ComponentMethodType("visible")]
        public abstract void Delete(DBSession session, SoftwareLicenseOrigin softwareLicenseOriginToDelete);
        
        // This handles follow-up work when a license's purchase order number changes. It takes the
        // license alone, with no locked software title.
        [ComponentMethodType("visible")]
        public abstract void HandlePurchaseOrderNumberChange(DBSession session, SoftwareLicense license);

        /// <summary>
        /// Performs property actions on the given license when its status is expired.
        /// </summary>
        /// <param name="session">Database session to use (IS NOT COMMITTED WITHIN THIS METHOD).  Database transaction must be supplied by the caller.</param>
        /// <returns>Number of license that were expired.</returns>
        [ComponentMethodType("visible")]
        public abstract int HandleLicenseExpiration(DBSession session);

        /// <summary>
        /// Performs property actions on the given license when its status is pending expiration.
        /// </summary>
        /// <param name="session">Database session to use (IS NOT COMMITTED WITHIN THIS METHOD).  Database transaction must be supplied by the caller.</param>
        /// <returns>Number of licenses updated to pending expiration.</returns>
        [ComponentMethodType("visible")]
        public abstract int HandleLicensePendingExpiration(DBSession session);

        /// <summary>
        /// Performs title check to determine if title is overused and sends out an email
        /// to the default notification addresses upon discovering an overused title.
        /// </summary>
        /// <param name="session">Database session to use (IS NOT COMMITTED WITHIN THIS METHOD).  Database transaction must be supplied by the caller.</param>
        /// <returns>Number of software titles over used.</returns>
        [ComponentMethodType("visible")]
        public abstract int HandleTitleOverUsed(DBSession session);

        /// <summary>
        /// Performs title check to determine if title is in critical state and sends out an email
        /// to the default notification addresses upon discovering an approaching in critical title.
        /// </summary>
        /// <param name="session">Database session to use (IS NOT COMMITTED WITHIN THIS METHOD).  Database transaction must be supplied by the caller.</param>
        /// <returns>Number of software titles approaching critical usage level.</returns>
        [ComponentMethodType("visible")]
        public abstract int HandleTitleApproachingCriticalUsageLevel(DBSession session);

        /// <summary>
        /// Provides processing for any additional procedures needed when a license is revoked
        /// from a given asset.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="license">license that was revoked</param>
        /// <param name="asset">asset that was revoked to</param>
        /// <remarks>Used to send out notification emails if the license is overused.</remarks>
        [ComponentMethodType("visible")]
        public abstract void HandleLicenseRevoked(DBSession session, SoftwareLicense license,
                                                  AssociatedAsset asset);

        /// <summary>
        /// Provides processing for any additional procedures needed when a license is retired.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="license">license that was retired</param>
        /// <remarks>Used to send out notification emails if the license is overused</remarks>
        [ComponentMethodType("visible")]
        public abstract void HandleLicenseRetired(DBSession session, SoftwareLicense license);

        /// <summary>
        /// Provides processing for any additional procedures needed when a license is deleted.
        /// </summary>
        /// <param name="session">current session</param>
        /// <param name="license">license that was deleted</param>
        /// <remarks>Used to send out notification emails if the license is overused</remarks>
        [ComponentMethodType("visible")]
        public abstract void HandleLicenseDeleted(DBSession session, SoftwareLicense license);

        #endregion

        #region Data Access Methods

        #region SoftwareTitle

        /// <summary>
        ///  Create a SoftwareTitle according to the properties of a given SoftwareTitle
        ///  All auto-generated items are added to the given SoftwareTitle
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract SoftwareTitle CreateSoftwareTitle(DBSession session, SoftwareTitle o);


        /// <summary>
        /// Locks the software title
        /// </summary>
        /// <param name="session">current db connection</param>
        /// <param name="lockableObject">software title to lock</param>
        public abstract bool LockSoftwareTitle(DBSession session, SoftwareTitle lockableObject);


        /// <summary>
        ///  Gets the SoftwareTitleInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareTitleInfo GetSoftwareTitleInfo(DBSession session, object id);


        /// <summary>
        ///  Converts a SoftwareTitleInfo to a SoftwareTitle object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">SoftwareTitle object info to convert for use in the business layer.</param>
        public abstract SoftwareTitle Convert(DBSession session, SoftwareTitleInfo info);


        /// <summary>
        ///  Gets the SoftwareTitleCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="titleName">Title name get all titles for.</param>
        public abstract SoftwareTitleCollection GetAllSoftwareTitlesByName(DBSession session, string titleName);


        /// <summary>
        /// Unlocks a software title
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="lockableObject">software title to unlock</param>
        public abstract bool UnlockSoftwareTitle(DBSession session, SoftwareTitle lockableObject);



        /// <summary>
        ///  Gets the requested SoftwareTitleInfoCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="ids">IdCollection collection of software titles id's to return.</param>
        public abstract SoftwareTitleInfoCollection GetSoftwareTitleInfosForIds(DBSession session, IdCollection ids);


        /// <summary>
        ///  Gets the requested SoftwareTitlePermissionCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="ids">IdCollection collection of permission id's to return.</param>
        public abstract SoftwareTitlePermissionCollection GetSoftwareTitlePermissions(DBSession session, IdCollection ids);
        #endregion

        #region SoftwareLicense

        /// <summary>
        ///  Gets the SoftwareLicense object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicense GetSoftwareLicense(DBSession session, object id);


        /// <summary>
        ///  Gets the SoftwareLicenseInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseInfo GetSoftwareLicenseInfo(DBSession session, object id);



        /// <summary>
        ///  Converts a SoftwareLicenseInfo to a SoftwareLicense object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">SoftwareLicense object info to convert for use in the business layer.</param>
        public abstract SoftwareLicense Convert(DBSession session, SoftwareLicenseInfo info);


        /// <summary>
        ///  Saves an existing SoftwareLicense
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void PersistSoftwareLicense(DBSession session, SoftwareLicense o);

        #endregion

        #region Publisher

        /// <summary>
        ///  Create a Publisher according to the properties of a given Publisher
        ///  All auto-generated items are added to the given Publisher
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract Publisher CreatePublisher(DBSession session, Publisher o);


        /// <summary>
        ///  Gets the Publisher object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract Publisher GetPublisher(DBSession session, object id);
        
        
        /// <summary>
        ///  Saves an existing Publisher
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void PersistPublisher(DBSession session, Publisher o);
        
        
        /// <summary>
        ///  Converts a PublisherInfo to a Publisher object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">Publisher object info to convert for use in the business layer.</param>
        public abstract Publisher Convert(DBSession session, PublisherInfo info);
        
        
        /// <summary>
        ///  Gets the PublisherInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract PublisherInfo GetPublisherInfo(DBSession session, object id);
        
        
        /// <summary>
        ///  Gets the PublisherInfoCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract PublisherInfoCollection GetAllPublisherInfos(DBSession session);
        
        
        /// <summary>
        ///  Gets the PublisherCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract PublisherCollection GetAllPublishers(DBSession session);

        /// <summary>
        ///  Finds the PublisherCollection objects where a
        ///  a publisher's name entirely or partially matches
        ///  a specified value (search criteria is case insensitive).
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="name">publisher name to search for</param>
        public abstract PublisherCollection FindPublishersByName(DBSession session, string name);
        

        /// <summary>
        ///  Deletes an existing Publisher
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void DeletePublisher(DBSession session, Publisher o);
        #endregion

        #region SoftwareLicenseStatus

        /// <summary>
        ///  Create a SoftwareLicenseStatus according to the properties of a given SoftwareLicenseStatus
        ///  All auto-generated items are added to the given SoftwareLicenseStatus
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract SoftwareLicenseStatus CreateSoftwareLicenseStatus(DBSession session, SoftwareLicenseStatus o);


        /// <summary>
        ///  Gets the SoftwareLicenseStatus object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseStatus GetSoftwareLicenseStatus(DBSession session, object id);


        /// <summary>
        ///  Converts a SoftwareLicenseStatusInfo to a SoftwareLicenseStatus object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">SoftwareLicenseStatus object info to convert for use in the business layer.</param>
        public abstract SoftwareLicenseStatus Convert(DBSession session, SoftwareLicenseStatusInfo info);


        /// <summary>
        ///  Gets the SoftwareLicenseStatusInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseStatusInfo GetSoftwareLicenseStatusInfo(DBSession session, object id);


        /// <summary>
        ///  Gets the SoftwareLicenseStatusInfoCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseStatusInfoCollection GetAllSoftwareLicenseStatusInfos(DBSession session);


        /// <summary>
        ///  Gets the SoftwareLicenseStatusCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseStatusCollection GetAllSoftwareLicenseStatus(DBSession session);
        #endregion

        #region SoftwareLicenseType

        /// <summary>
        ///  Create a SoftwareLicenseType according to the properties of a given SoftwareLicenseType
        ///  All auto-generated items are added to the given SoftwareLicenseType
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract SoftwareLicenseType CreateSoftwareLicenseType(DBSession session, SoftwareLicenseType o);

        /// <summary>
        ///  Gets the SoftwareLicenseType object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseType GetSoftwareLicenseTypes(DBSession session, object id);


        /// <summary>
        ///  Converts a SoftwareLicenseTypeInfo to a SoftwareLicenseType object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">SoftwareLicenseType object info to convert for use in the business layer.</param>
        public abstract SoftwareLicenseType Convert(DBSession session, SoftwareLicenseTypeInfo info);


        /// <summary>
        ///  Saves an existing SoftwareLicenseType
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void PersistSoftwareLicenseType(DBSession session, SoftwareLicenseType o);

        /// <summary>
        ///  Gets the SoftwareLicenseTypeInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseTypeInfo GetSoftwareLicenseTypeInfo(DBSession session, object id);


        /// <summary>
        ///  Gets the SoftwareLicenseTypeInfoCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseTypeInfoCollection GetAllSoftwareLicenseTypeInfos(DBSession session);


        /// <summary>
        ///  Gets the SoftwareLicenseTypeCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseTypeCollection GetAllSoftwareLicenseTypes(DBSession session);

        /// <summary>
        ///  Finds SoftwareLicenseTypeCollection objects where 
        ///  a software license type's name entirely or partially matches
        ///  a specified value (search criteria is case insensitive).
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="name">software license type name to search for</param>
        public abstract SoftwareLicenseTypeCollection FindSoftwareLicenseTypesByName(DBSession session, string name);

        /// <summary>
        ///  Deletes an existing SoftwareLicenseType
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void DeleteSoftwareLicenseType(DBSession session, SoftwareLicenseType o);
        #endregion

        #region SoftwareLicensePermission

        /// <summary>
        ///  Gets the requested SoftwareLicensePermissionCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="ids">IdCollection collection of permission id's to return.</param>
        public abstract SoftwareLicensePermissionCollection GetSoftwareLicensePermissions(DBSession session, IdCollection ids);

        #endregion

        #region SoftwareLicenseSourceType

        /// <summary>
        ///  Create a SoftwareLicenseSourceType according to the properties of a given SoftwareLicenseSourceType
        ///  All auto-generated items are added to the given SoftwareLicenseSourceType
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract SoftwareLicenseSourceType CreateSoftwareLicenseSourceType(DBSession session,
            SoftwareLicenseSourceType o);

        /// <summary>
        ///  Gets the SoftwareLicenseSourceType object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseSourceType GetSoftwareLicenseSourceTypes(DBSession session, object id);


        /// <summary>
        ///  Converts a SoftwareLicenseSourceTypeInfo to a SoftwareLicenseSourceType object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">SoftwareLicenseSourceType object info to convert for use in the business layer.</param>
        public abstract SoftwareLicenseSourceType Convert(DBSession session, SoftwareLicenseSourceTypeInfo info);


        /// <summary>
        ///  Saves an existing SoftwareLicenseSourceType
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void PersistSoftwareLicenseSourceType(DBSession session,
            SoftwareLicenseSourceType o);


        /// <summary>
        ///  Gets the SoftwareLicenseSourceTypeInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseSourceTypeInfo GetSoftwareLicenseSourceTypeInfo(DBSession session, object id);


        /// <summary>
        ///  Gets the SoftwareLicenseSourceTypeInfoCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseSourceTypeInfoCollection GetAllSoftwareLicenseSourceTypeInfos(
            DBSession session);


        /// <summary>
        ///  Gets the SoftwareLicenseSourceTypeCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseSourceTypeCollection GetAllSoftwareLicenseSourceTypes(DBSession session);

        /// <summary>
        ///  Finds the SoftwareLicenseSourceTypeCollection objects where 
        ///  a software license source type's name entirely or partially matches
        ///  a specified value (search criteria is case insensitive).
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="name">software license source type name to search for</param>
        public abstract SoftwareLicenseSourceTypeCollection FindSoftwareLicenseSourceTypesByName(
            DBSession session, string name);

        /// <summary>
        ///  Deletes an existing SoftwareLicenseSourceType
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract void DeleteSoftwareLicenseSourceType(DBSession session, SoftwareLicenseSourceType o);

        /// <summary>
        ///  Retrieves a SoftwareLicenseSourceType (A Source Type) by the given id.
        /// </summary>
        /// <param name="session">DBSession</param>
        /// <param name="id">Id of SoftwareLicenceSourceType (Source) to find</param>
        /// <returns>SoftwareLicenseSourceType</returns>
        public abstract SoftwareLicenseSourceType GetSoftwareLicenseSourceType(DBSession session, object id);
        #endregion

        #region SoftwareLicenseOrigin

        /// <summary>
        ///  Create a SoftwareLicenseOrigin according to the properties of a given SoftwareLicenseOrigin
        ///  All auto-generated items are added to the given SoftwareLicenseOrigin
        /// </summary>
        /// <param name="session">DBSession</param>
        public abstract SoftwareLicenseOrigin CreateSoftwareLicenseOrigin(DBSession session, SoftwareLicenseOrigin o);


        /// <summary>
        ///  Gets the SoftwareLicenseOrigin object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseOrigin GetSoftwareLicenseOrigins(DBSession session, object id);


        /// <summary>
        ///  Converts a SoftwareLicenseOriginInfo to a SoftwareLicenseOrigin object
        /// </summary>
        /// <param name="session"> DBSession object </param>
        /// <param name="info">SoftwareLicenseOrigin object info to convert for use in the business layer.</param>
        public abstract SoftwareLicenseOrigin Convert(DBSession session, SoftwareLicenseOriginInfo info);


        /// <summary>
        ///  Gets the SoftwareLicenseOriginInfo object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract SoftwareLicenseOriginInfo GetSoftwareLicenseOriginInfo(DBSession session, object id);


        /// <summary>
        ///  Gets the SoftwareLicenseOriginInfoCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseOriginInfoCollection GetAllSoftwareLicenseOriginInfos(DBSession session);


        /// <summary>
        ///  Gets the SoftwareLicenseOriginCollection object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        public abstract SoftwareLicenseOriginCollection GetAllSoftwareLicenseOrigins(DBSession session);
        #endregion

        #region Relationships

        /// <summary>
        ///  Gets a ProductRelationship object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract ProductRelationship GetProductRelationship(DBSession session, object id);

        /// <summary>
        ///  Gets a FileRelationship object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract FileRelationship GetFileRelationship(DBSession session, object id);

        /// <summary>
        ///  Gets a ProgramRelationship object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract ProgramRelationship GetProgramRelationship(DBSession session, object id);

        /// <summary>
        ///  Gets a AssetRelationship object
        /// </summary>
        /// <param name="session"> Database session to use </param>
        /// <param name="id">id of the server object you are requesting</param>
        public abstract AssetRelationship GetAssetRelationship(DBSession session, object id);

        #endregion

        #endregion
        #region Dispose Function

        /// <summary>
        /// Release resources
        /// </summary>
        public abstract void Dispose();
        #endregion

        #region Protected Methods

        /// <summary>
        /// Constructor
        /// </summary>
        protected SoftwareLicensing()
        {
        }
        #endregion

        #region IFrameworkComponent Members ( see framework documentation for details )

        // This observer is typed to the software licensing observer, not a general framework type.
        // Implementations hold whatever observer the framework assigns through the setter.
        public abstract AbstractSoftwareLicensingObserver Observer { set; get; }

        // These are the host and port of the component instance, as set by the framework. They are
        // kept as plain properties with no checks in this contract.
        public abstract string Host { get; set; }

        // The port is a plain int property with no range check declared here. Any bounds are left
        // to implementations.
        public abstract int Port { get; set; }

        // This is a framework lifecycle hook, separate from Dispose above. Implementations decide
        // how the two share release work.
        public abstract void OnDispose();

        // This receives the framework's initialisation data as an untyped object. Implementations
        // must cast it to whatever they expect.
        public abstract void OnInit(object initData);

        // This is a re-initialisation hook that takes fresh init data. It is separate from OnInit,
        // so implementations can handle a second start differently.
        public abstract void OnReinit(object initData);

        // This is called when the component is registered with the framework.
        public abstract void OnRegister();

        // This is called when the component is released by the framework. It pairs with
        // OnRegister.
        public abstract void OnRelease();

        // This reports instance details to the framework as defined by IFrameworkComponent.
        public abstract InstanceInformation GetInstanceInformation();

        #endregion

        #region Private Static Fields

        // These are backing fields for the lazily created static properties above. Each stays null
        // until its property is first read and is not reset anywhere in this class.
        private static LoggingCategory _serviceLoggingCategory;
        // This holds the manager returned by ConfigurationManager. It is shared by all instances
        // and subclasses, because the field is static on the abstract base.
        private static SoftwareLicensingConfigurationManager _configurationManager;
        // This caches the default section. Configuration and RemoteConfiguration have no such
        // field, which is why only the default stays fixed after its first load.
        private static ConfigurationSection _componentConfigurationDefault;

        #endregion
    }

}
