// Stand-in for the product's utility libraries (BrariVan.Utility.Common.Logging and
// BrariVan.Utility.CodeGeneration), which can't be had here.
using System;

namespace BrariVan.Utility.Common.Logging
{
	public class LoggingCategory
	{
		public LoggingCategory(string name)
		{
			this.Name = name;
		}

		public string Name { get; private set; }
	}

	/// <summary>
	/// Writes log entries to standard error.
	/// </summary>
	public static class Log
	{
		public static void Warn(LoggingCategory category, string message)
		{
			Console.Error.WriteLine("WARN [" + category.Name + "] " + message);
		}
	}
}

namespace BrariVan.Utility.CodeGeneration
{
	/// <summary>
	/// Maps a component method to the data access method that the code generator calls for it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class DAOMethodAttribute : Attribute
	{
		public DAOMethodAttribute(string component, string daoMethod, string componentMethod) { }
	}
}
