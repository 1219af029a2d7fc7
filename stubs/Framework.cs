// Stand-in for the product's application framework (BrariVan.Framework.Component and
// BrariVan.Framework.ErrorHandling), the host program that loads components, which can't be had here.
using System;
using System.Reflection;

namespace BrariVan.Framework.Component
{
	/// <summary>
	/// What the host calls on a component it loads.
	/// </summary>
	public interface IFrameworkComponent
	{
		string Host { get; set; }
		int Port { get; set; }
		void OnInit(object initData);
		void OnReinit(object initData);
		void OnRegister();
		void OnRelease();
		void OnDispose();
		InstanceInformation GetInstanceInformation();
	}

	/// <summary>
	/// Where a component instance runs.
	/// </summary>
	public class InstanceInformation
	{
		public InstanceInformation(string host, int port)
		{
			this.Host = host;
			this.Port = port;
		}

		public string Host { get; private set; }
		public int Port { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ComponentTypeAttribute : Attribute
	{
		public ComponentTypeAttribute(string componentType) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ComponentNameAttribute : Attribute
	{
		public ComponentNameAttribute(string componentName) { }
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ComponentMethodTypeAttribute : Attribute
	{
		public ComponentMethodTypeAttribute(string methodType) { }
	}
}

namespace BrariVan.Framework.ErrorHandling
{
	/// <summary>
	/// An error code; its default message is the DefaultErrorMessage attribute of the static field
	/// that holds it.
	/// </summary>
	public abstract class ErrorCode
	{
		protected ErrorCode(string code)
		{
			this.Code = code;
		}

		public string Code { get; private set; }

		public string DefaultMessage
		{
			get
			{
				foreach (FieldInfo codeField in this.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
				{
					if (object.ReferenceEquals(codeField.GetValue(null), this))
					{
						DefaultErrorMessageAttribute attribute = codeField.GetCustomAttribute<DefaultErrorMessageAttribute>();
						return attribute == null ? null : attribute.Message;
					}
				}
				return null;
			}
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class DefaultErrorMessageAttribute : Attribute
	{
		public DefaultErrorMessageAttribute(string message)
		{
			this.Message = message;
		}

		public string Message { get; private set; }
	}

	/// <summary>
	/// Carries an error code, its arguments, formatted into the code's default message, and the
	/// cause.
	/// </summary>
	public class ErrorCodeException : Exception
	{
		public ErrorCodeException(ErrorCode errorCode, Exception innerException, params object[] arguments)
			: base(string.Format(errorCode.DefaultMessage, arguments), innerException)
		{
			this.ErrorCode = errorCode;
			this.Arguments = arguments;
		}

		public ErrorCode ErrorCode { get; private set; }
		public object[] Arguments { get; private set; }
	}
}
