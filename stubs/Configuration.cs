// Stand-in for the product's configuration store (BrariVan.Core.Configuration), which can't be had
// here. Saved sections are kept in memory; a component's default section is read from the file
// "<component name>.config" beside the assembly.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace BrariVan.Core.Configuration
{
	/// <summary>
	/// Named string settings.
	/// </summary>
	public class ConfigurationSection
	{
		private readonly Dictionary<string, string> _settings = new Dictionary<string, string>();

		/// <summary>
		/// The value of the named setting, or null when it is not set.
		/// </summary>
		public string this[string name]
		{
			get
			{
				string value;
				this._settings.TryGetValue(name, out value);
				return value;
			}
			set { this._settings[name] = value; }
		}
	}

	public static class RampComponentConfiguration
	{
		private static readonly Dictionary<string, ConfigurationSection> _local = new Dictionary<string, ConfigurationSection>();
		private static readonly Dictionary<string, ConfigurationSection> _remote = new Dictionary<string, ConfigurationSection>();

		/// <summary>
		/// The section saved for the component, else its default.
		/// </summary>
		public static ConfigurationSection GetComponentConfiguration(string componentName)
		{
			ConfigurationSection section;
			if (_local.TryGetValue(componentName, out section))
			{
				return section;
			}
			return GetComponentConfigurationDefault(componentName);
		}

		/// <summary>
		/// The remote section saved for the component, or null.
		/// </summary>
		public static ConfigurationSection GetComponentRemoteConfiguration(string componentName)
		{
			ConfigurationSection section;
			_remote.TryGetValue(componentName, out section);
			return section;
		}

		/// <summary>
		/// Reads the settings of the file "componentName.config" beside the assembly:
		/// &lt;configuration&gt;&lt;setting name="..." value="..." /&gt;&lt;/configuration&gt;.
		/// </summary>
		public static ConfigurationSection GetComponentConfigurationDefault(string componentName)
		{
			XmlDocument document = new XmlDocument();
			document.Load(Path.Combine(AppContext.BaseDirectory, componentName + ".config"));
			ConfigurationSection section = new ConfigurationSection();
			foreach (XmlElement setting in document.SelectNodes("/configuration/setting"))
			{
				section[setting.GetAttribute("name")] = setting.GetAttribute("value");
			}
			return section;
		}

		public static void SaveComponentConfiguration(string componentName, ConfigurationSection section)
		{
			_local[componentName] = section;
		}

		public static void SaveComponentRemoteConfiguration(string componentName, ConfigurationSection section)
		{
			_remote[componentName] = section;
		}
	}

	/// <summary>
	/// Where a component is deployed.
	/// </summary>
	public class ComponentDeploymentSpec
	{
		public ComponentDeploymentSpec(string componentName)
		{
		}
	}

	/// <summary>
	/// Configuration a component keeps beside its own section.
	/// </summary>
	public abstract class OtherComponentConfiguration
	{
		protected OtherComponentConfiguration(string componentName)
		{
		}
	}
}
