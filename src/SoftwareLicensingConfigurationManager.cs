/*
 * Gives lazy access to the SoftwareLicensing component's deployment spec and component-specific
 * configuration, and saves a configuration section under the same component name. Each property
 * builds its object on first read and returns that same cached instance on later reads. The
 * component name string appears three times across these files and must match in every place so
 * that loading and saving address the same component.
 */
using BrariVan.Core.Configuration;

using BrariVan.Business.SoftwareLicensing;

namespace BrariVan.Business.SoftwareLicensing
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public class SoftwareLicensingConfigurationManager
    {
        /// <summary>
        /// Stays null until DeploymentSpec is first read.
        /// </summary>
        ComponentDeploymentSpec _componentDeploymentSpec;
        /// <summary>
        /// Stays null until OtherConfiguration is first read; the internal constructor keeps
        /// creation inside this assembly.
        /// </summary>
        OtherSoftwareLicensingConfiguration _otherSoftwareLicensingConfiguration;

        internal SoftwareLicensingConfigurationManager()
        {            
        }

        public virtual ComponentDeploymentSpec DeploymentSpec
        {
            get
            {
                if (_componentDeploymentSpec == null)
                {
                    _componentDeploymentSpec = new ComponentDeploymentSpec("BrariVan.Business.SoftwareLicensing");
                }

                return _componentDeploymentSpec;
            }
        }

        public virtual OtherSoftwareLicensingConfiguration OtherConfiguration
        {
            get
            {
                if (_otherSoftwareLicensingConfiguration == null)
                {
                    _otherSoftwareLicensingConfiguration = new OtherSoftwareLicensingConfiguration();
                }

                return _otherSoftwareLicensingConfiguration;
            }
        }

        /// <summary>
        /// Hands the given section to the shared static saver under this component's name; neither
        /// cached property is consulted or updated here.
        /// </summary>
        public void SaveConfiguration(ConfigurationSection componentRootSection)
        {
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Business.SoftwareLicensing",
                                                                  componentRootSection);
        }
    }
}
