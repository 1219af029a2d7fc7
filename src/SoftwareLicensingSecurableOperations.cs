/*
 * Declares the securable operations of the "SoftwareLicensing" security domain and registers them
 * with one shared instance. There are three add-on-the-fly operations, for publisher, license
 * source type and license type. There are four title operations, named after the View, Add, Modify
 * and Delete data permissions. Each operation gets display text from the Localizer by metadata ID,
 * and all seven start as Available. Static initializers build the operations before _instance,
 * whose constructor then adds all seven through AddOperation.
 */
using BrariVan.Core.Security;

namespace BrariVan.Business.SoftwareLicensing
{
    public class SoftwareLicensingSecurableOperations : ComponentSecurableOperations
    {
        #region Constants

        /// <summary>
        /// Every operation below is created in this domain, so operation names only need to be
        /// unique within it.
        /// </summary>
        protected const string SecurityDomain = "SoftwareLicensing";

        #endregion

        #region Metadata IDs
        /// <summary>
        /// Keys passed to the Localizer to fetch each operation's display text; each ID is paired
        /// with exactly one operation below.
        /// </summary>
        private static readonly int MetadataIDAddOnFlyPublisher = 2767;
        private static readonly int MetadataIDAddOnFlySoftwareLicenseSourceType = 2958;
        private static readonly int MetadataIDAddOnFlySoftwareLicenseType = 3534;
        private static readonly int MetadataIDViewTitle = 3329;
        private static readonly int MetadataIDAddTitle = 3326;
        private static readonly int MetadataIDModifyTitle = 3328;
        private static readonly int MetadataIDDeleteTitle = 3327;
        #endregion

        #region Operation Names
        /// <summary>
        /// Names for the add-on-the-fly operations; the title operations take their names from the
        /// string form of SecurableDataPermission members instead.
        /// </summary>
        private const string AddOnTheFlyPublisherOperationName = "AddOnTheFlyPublisher";
        private const string AddOnTheFlySoftwareLicenseSourceTypeOperationName = "AddOnTheFlySoftwareLicenseSourceType";
        private const string AddOnTheFlySoftwareLicenseTypeOperationName = "AddOnTheFlySoftwareLicenseType";
        #endregion

        #region Securable Operations
        /// <summary>
        /// Each operation pairs the domain, an operation name, localized text and an initial
        /// permission of Available.
        /// </summary>
        public static readonly AddOnTheFlySecurableOperation AddOnTheFlyPublisher = CreateAddOnTheFlyOperation(
            SecurityDomain, AddOnTheFlyPublisherOperationName,
            Localizer[MetadataIDAddOnFlyPublisher],
            SecurableOperationPermission.Available);
        public static readonly AddOnTheFlySecurableOperation AddOnTheFlySoftwareLicenseSourceType = CreateAddOnTheFlyOperation(
            SecurityDomain, AddOnTheFlySoftwareLicenseSourceTypeOperationName,
            Localizer[MetadataIDAddOnFlySoftwareLicenseSourceType],
            SecurableOperationPermission.Available);
        public static readonly AddOnTheFlySecurableOperation AddOnTheFlySoftwareLicenseType = CreateAddOnTheFlyOperation(
            SecurityDomain, AddOnTheFlySoftwareLicenseTypeOperationName,
            Localizer[MetadataIDAddOnFlySoftwareLicenseType],
            SecurableOperationPermission.Available);
        /// <summary>
        /// The operation name comes from the permission member's string form, so View, Add, Modify
        /// and Delete each map to a matching data-permission name.
        /// </summary>
        public static readonly SecurableOperation ViewTitle = CreateOperation(
            SecurityDomain, SecurableDataPermission.View.ToString(),
            Localizer[MetadataIDViewTitle],
            SecurableOperationPermission.Available);
        public static readonly SecurableOperation AddTitle = CreateOperation(
            SecurityDomain, SecurableDataPermission.Add.ToString(),
            Localizer[MetadataIDAddTitle],
            SecurableOperationPermission.Available);
        public static readonly SecurableOperation ModifyTitle = CreateOperation(
            SecurityDomain, SecurableDataPermission.Modify.ToString(),
            Localizer[MetadataIDModifyTitle],
            SecurableOperationPermission.Available);
        public static readonly SecurableOperation DeleteTitle = CreateOperation(
            SecurityDomain, SecurableDataPermission.Delete.ToString(),
            Localizer[MetadataIDDeleteTitle],
            SecurableOperationPermission.Available);
        #endregion

        #region Instance
        /// <summary>
        /// Must stay after the operation fields: static initializers run in textual order, and if
        /// this came first the constructor would register null operations.
        /// </summary>
        private static SoftwareLicensingSecurableOperations _instance =
            new SoftwareLicensingSecurableOperations();

        public static SoftwareLicensingSecurableOperations Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion

        /// <summary>
        /// Protected, so only Instance or a subclass creates one; a subclass constructor runs this
        /// first and so also gets all seven registrations.
        /// </summary>
        protected SoftwareLicensingSecurableOperations() 
        {
            AddOperation(AddOnTheFlyPublisher);
            AddOperation(AddOnTheFlySoftwareLicenseSourceType);
            AddOperation(AddOnTheFlySoftwareLicenseType);
            AddOperation(ViewTitle);
            AddOperation(AddTitle);
            AddOperation(ModifyTitle);
            AddOperation(DeleteTitle);
        }
    }
}
