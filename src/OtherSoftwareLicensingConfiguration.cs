/*
 * Supplies the SoftwareLicensing component's own configuration object by passing its component
 * name to the shared base class.
 */
using BrariVan.Core.Configuration;

namespace BrariVan.Business.SoftwareLicensing
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public class OtherSoftwareLicensingConfiguration : OtherComponentConfiguration
    {
        internal OtherSoftwareLicensingConfiguration()
            : base("BrariVan.Business.SoftwareLicensing") { }
    }
}
