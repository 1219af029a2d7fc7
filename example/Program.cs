using System;

using BrariVan.Business.SoftwareLicensing;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;

/// <summary>
/// Does the host's part: builds the component the way the framework does, sets it going, adds a
/// program to a title and prints the ids of the assets the title is now associated with.
/// </summary>
public static class Program
{
	public static void Main()
	{
		SecurityCredentials credentials = new SecurityCredentials("admin",
			SoftwareLicensingSecurableOperations.ViewTitle, SoftwareLicensingSecurableOperations.AddTitle,
			SoftwareLicensingSecurableOperations.ModifyTitle, SoftwareLicensingSecurableOperations.DeleteTitle);

		SoftwareLicensingInterceptor component = new SoftwareLicensingInterceptor();
		component.OnInit(credentials);
		SoftwareLicensingSecureDelegator delegator = new SoftwareLicensingSecureDelegator();
		component.SecureDelegator = delegator;
		component.OnRegister();

		DBSession session = new DBSession();
		SoftwareProgram editor = new SoftwareProgram();
		editor.Name = "Text Editor";
		session.Save(editor);
		foreach (string assetName in new string[] { "Desk 1", "Desk 2" })
		{
			Asset asset = new Asset();
			asset.Name = assetName;
			asset.ProgramIds.Add(editor.Id);
			session.Save(asset);
		}
		SoftwareTitle title = new SoftwareTitle();
		title.Name = "Editor Suite";
		title = component.CreateSoftwareTitle(session, title);

		IdCollection programIds = new IdCollection();
		programIds.Add(editor.Id);
		component.AddProgramsToSoftwareTitle(session, title.Id, programIds);

		IdCollection titleIds = new IdCollection();
		titleIds.Add(title.Id);
		IdCollection assetIds = component.GetAssetIdsAssociatedWithSoftwareTitles(session, titleIds);
		Console.WriteLine("Title '" + title.Name + "' is associated with assets: " + string.Join(", ", assetIds.ToArray()));

		component.OnRelease();
		component.Dispose();
	}
}
