// Stand-in for the product's security library (BrariVan.Core.Security and BrariVan.Core.Credential),
// which can't be had here. Its localizer holds none of the product's texts and gives the key back.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using BrariVan.Core.Security;

namespace BrariVan.Core.Security
{
	public enum SecurableOperationPermission
	{
		Available
	}

	[Flags]
	public enum SecurableDataPermission
	{
		View = 1,
		Add = 2,
		Modify = 4,
		Delete = 8
	}

	/// <summary>
	/// An operation that can be granted; its domain and name identify it.
	/// </summary>
	public class SecurableOperation
	{
		public SecurableOperation(string domain, string name, string displayText, SecurableOperationPermission permission)
		{
			this.Domain = domain;
			this.Name = name;
			this.DisplayText = displayText;
			this.Permission = permission;
		}

		public string Domain { get; private set; }
		public string Name { get; private set; }
		public string DisplayText { get; private set; }
		public SecurableOperationPermission Permission { get; private set; }
	}

	/// <summary>
	/// An operation that lets a user create a lookup value while editing another record.
	/// </summary>
	public class AddOnTheFlySecurableOperation : SecurableOperation
	{
		public AddOnTheFlySecurableOperation(string domain, string name, string displayText, SecurableOperationPermission permission)
			: base(domain, name, displayText, permission) { }
	}

	/// <summary>
	/// Gives the display text of a metadata id; holding no texts, it gives the key back.
	/// </summary>
	public class MetadataLocalizer
	{
		public string this[int metadataId]
		{
			get { return metadataId.ToString(); }
		}
	}

	/// <summary>
	/// The securable operations a component registers.
	/// </summary>
	public abstract class ComponentSecurableOperations
	{
		protected static readonly MetadataLocalizer Localizer = new MetadataLocalizer();

		private readonly List<SecurableOperation> _operations = new List<SecurableOperation>();

		public ReadOnlyCollection<SecurableOperation> Operations
		{
			get { return this._operations.AsReadOnly(); }
		}

		protected static SecurableOperation CreateOperation(string domain, string name, string displayText, SecurableOperationPermission permission)
		{
			return new SecurableOperation(domain, name, displayText, permission);
		}

		protected static AddOnTheFlySecurableOperation CreateAddOnTheFlyOperation(string domain, string name, string displayText, SecurableOperationPermission permission)
		{
			return new AddOnTheFlySecurableOperation(domain, name, displayText, permission);
		}

		protected void AddOperation(SecurableOperation operation)
		{
			this._operations.Add(operation);
		}
	}
}

namespace BrariVan.Core.Credential
{
	/// <summary>
	/// A user name and the operations granted to that user.
	/// </summary>
	public class SecurityCredentials
	{
		private readonly List<SecurableOperation> _grantedOperations;

		public SecurityCredentials(string userName, params SecurableOperation[] grantedOperations)
		{
			this.UserName = userName;
			this._grantedOperations = new List<SecurableOperation>(grantedOperations);
		}

		public string UserName { get; private set; }

		public bool IsGranted(SecurableOperation operation)
		{
			foreach (SecurableOperation granted in this._grantedOperations)
			{
				if (granted.Domain == operation.Domain && granted.Name == operation.Name)
				{
					return true;
				}
			}
			return false;
		}
	}
}
