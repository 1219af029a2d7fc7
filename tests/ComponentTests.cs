/*
 * Checks three parts of the component's static setup: the list of securable operations, how a
 * coded error message is formatted, and how saved configuration sections sit over the shipped
 * defaults. The configuration test changes static state and restores it in a finally block. The
 * assembly attribute runs the tests one at a time, because that state and the Console.Error
 * redirected in other tests are process-wide.
 */
using System;
using System.Collections.Generic;

using BrariVan.Core.Configuration;
using BrariVan.Core.Security;
using BrariVan.Framework.ErrorHandling;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	public class ComponentTests
	{
		[Fact]
		public void SecurableOperationsRegistersTheSevenOperationsOfTheDomain()
		{
			List<string> names = new List<string>();
			foreach (SecurableOperation operation in SoftwareLicensingSecurableOperations.Instance.Operations)
			{
				Assert.Equal("SoftwareLicensing", operation.Domain);
				names.Add(operation.Name);
			}

			// Order matters: the three on-the-fly operations come before View, Add, Modify and
			// Delete.
			Assert.Equal(new string[] { "AddOnTheFlyPublisher", "AddOnTheFlySoftwareLicenseSourceType", "AddOnTheFlySoftwareLicenseType", "View", "Add", "Modify", "Delete" }, names);
			Assert.IsType<AddOnTheFlySecurableOperation>(SoftwareLicensingSecurableOperations.AddOnTheFlyPublisher);
		}

		[Fact]
		public void ErrorCodeMessageIsFormattedWithItsArguments()
		{
			Exception cause = new InvalidOperationException("cause");
			ErrorCodeException exception = new ErrorCodeException(SoftwareLicensingErrorCode.AssignLicenseError, cause, "Site", 7, "Office");

			// The three arguments fill the message in order: license name, asset id, software
			// title.
			Assert.Equal("Error assigning license Site to asset 7. (Software Title: Office)", exception.Message);
			Assert.Equal("Business.SoftwareLicensing.023", exception.ErrorCode.Code);
			Assert.Same(cause, exception.InnerException);
		}

		[Fact]
		public void ConfigurationGivesTheShippedDefaultUntilAnotherIsSaved()
		{
			Assert.Equal("30", SoftwareLicensing.Configuration["PendingExpirationDays"]);
			try
			{
				ConfigurationSection remote = new ConfigurationSection();
				remote["PendingExpirationDays"] = "5";
				// Saving a remote section keeps it as RemoteConfiguration but leaves the effective
				// value at the shipped 30.
				SoftwareLicensing.SaveRemoteConfiguration(remote);
				Assert.Equal("30", SoftwareLicensing.Configuration["PendingExpirationDays"]);
				Assert.Same(remote, SoftwareLicensing.RemoteConfiguration);

				ConfigurationSection local = new ConfigurationSection();
				local["PendingExpirationDays"] = "10";
				// Only a saved local section changes the effective value, and the remote section
				// stays in place.
				SoftwareLicensing.SaveConfiguration(local);
				Assert.Equal("10", SoftwareLicensing.Configuration["PendingExpirationDays"]);
				Assert.Same(remote, SoftwareLicensing.RemoteConfiguration);

				ConfigurationSection managed = new ConfigurationSection();
				// The ConfigurationManager's save replaces the effective section outright, while
				// ConfigurationDefault still reports 30.
				SoftwareLicensing.ConfigurationManager.SaveConfiguration(managed);
				Assert.Same(managed, SoftwareLicensing.Configuration);
				Assert.Equal("30", SoftwareLicensing.ConfigurationDefault["PendingExpirationDays"]);
			}
			finally
			{
				// Restores the shipped default so later tests see 30 again, even when an assertion
				// above fails.
				SoftwareLicensing.SaveConfiguration(SoftwareLicensing.ConfigurationDefault);
			}
		}
	}
}
