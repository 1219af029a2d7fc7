/*
 * Exercises the interceptor, which forwards each call to a mocked secure delegator. The
 * credentials given to OnInit are passed as the first argument of every forwarded call. Failures
 * of OnRelease and OnDispose are written to Console.Error, which the tests redirect into a
 * StringWriter and restore in finally blocks. Splitting the log on a phrase gives one more piece
 * than the phrase occurs, so a length of 2 means one logged failure.
 */
using System;
using System.IO;

using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Moq;
using Xunit;

namespace BrariVan.Business.SoftwareLicensing.Tests
{
	public class InterceptorTests
	{
		[Fact]
		public void CredentialsGivenToOnInitGoWithEveryForwardedCall()
		{
			SecurityCredentials credentials = new SecurityCredentials("ann");
			DBSession session = new DBSession();
			Mock<ISoftwareLicensingSecureDelegator> delegator = new Mock<ISoftwareLicensingSecureDelegator>();
			SoftwareLicensingInterceptor component = new SoftwareLicensingInterceptor();
			component.OnInit(credentials);
			component.SecureDelegator = delegator.Object;

			component.DeleteSoftwareTitle(session, 4);
			component.HandleLicenseExpiration(session);

			delegator.Verify(d => d.DeleteSoftwareTitle(credentials, session, 4));
			delegator.Verify(d => d.HandleLicenseExpiration(credentials, session));
		}

		[Fact]
		public void FailingReleaseIsLoggedOnceUntilOneSucceeds()
		{
			Mock<ISoftwareLicensingSecureDelegator> delegator = new Mock<ISoftwareLicensingSecureDelegator>();
			SoftwareLicensingInterceptor component = new SoftwareLicensingInterceptor();
			component.SecureDelegator = delegator.Object;
			TextWriter standardError = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				component.OnRelease();
				// Two failing releases in a row are logged only once: one occurrence, so Split
				// gives 2 pieces.
				delegator.Setup(d => d.OnRelease()).Throws(new InvalidOperationException("gone"));
				component.OnRelease();
				component.OnRelease();
				Assert.Equal(2, log.ToString().Split("Problems releasing").Length);

				// A successful release resets the once-only logging, so the next failure is logged
				// again, for 2 occurrences and 3 pieces.
				delegator.Setup(d => d.OnRelease());
				component.OnRelease();
				delegator.Setup(d => d.OnRelease()).Throws(new InvalidOperationException("gone"));
				component.OnRelease();
				Assert.Equal(3, log.ToString().Split("Problems releasing").Length);
			}
			finally
			{
				Console.SetError(standardError);
			}
		}

		[Fact]
		public void DisposeLeavesNoDelegatorAndLogsAFailureOnce()
		{
			Mock<ISoftwareLicensingSecureDelegator> delegator = new Mock<ISoftwareLicensingSecureDelegator>();
			SoftwareLicensingInterceptor component = new SoftwareLicensingInterceptor();
			TextWriter standardError = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try
			{
				component.SecureDelegator = delegator.Object;
				// This Dispose reaches OnDispose while the mock still succeeds. The loop then adds
				// two failing calls, for 3 in all, yet only one is logged.
				component.Dispose();
				delegator.Setup(d => d.OnDispose()).Throws(new InvalidOperationException("busy"));
				for (int i = 0; i < 2; i++)
				{
					component.OnInit(new SecurityCredentials("ann"));
					component.SecureDelegator = delegator.Object;
					component.OnDispose();
				}
			}
			finally
			{
				Console.SetError(standardError);
			}

			delegator.Verify(d => d.OnDispose(), Times.Exactly(3));
			Assert.Equal(2, log.ToString().Split("Problems disposing").Length);
			// The delegator is cleared even after a failing OnDispose, so a later forwarded call
			// hits a null reference.
			Assert.Null(component.SecureDelegator);
			Assert.Throws<NullReferenceException>(() => component.GetAllActiveSoftwareTitles(new DBSession()));
		}
	}
}
