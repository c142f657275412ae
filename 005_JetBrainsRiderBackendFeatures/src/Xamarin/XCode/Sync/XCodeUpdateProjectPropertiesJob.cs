/*
 * Copies the bundle identifier from a PBX project file into the MSBuild ApplicationId property of
 * a MAUI project. The job only overwrites a value that is already set for the given target
 * framework. It stops quietly if the project is not MAUI, if ApplicationId is empty, or if the PBX
 * file has no non-empty identifier. The edit goes through the transaction cookie, after an info
 * message naming the property, the value and the project file.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Maui;
using JetBrains.ProjectModel.MsBuild.Classifiers;
using JetBrains.ProjectModel.Notifications;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.BuildActions;
using JetBrains.Rider.Backend.Features.Projects.Properties;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Models;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Utils;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync
{
  public class XCodeUpdateProjectPropertiesJob : XCodeGenerateTypeJobBase
  {
    [NotNull] private readonly VirtualFileSystemPath myPBXProjectFile;
    [NotNull] private readonly IProject myProject;
    [NotNull] private readonly TargetFrameworkId myTargetFrameworkId;

    public XCodeUpdateProjectPropertiesJob([NotNull] VirtualFileSystemPath pbxProjectFile, [NotNull] IProject project, [NotNull] TargetFrameworkId targetFrameworkId)
    {
      myPBXProjectFile = pbxProjectFile;
      myProject = project;
      myTargetFrameworkId = targetFrameworkId;
    }

    public override int Priority => 5;

    public override void Run(XCodeSyncContext context, IProjectModelTransactionCookie cookie)
    {
      if (!myProject.IsMauiProject())
        return;
      var msBuildPropertyName = "ApplicationId";
      var pBXPropertyName = "PRODUCT_BUNDLE_IDENTIFIER";
      if (myProject.GetRequestedProjectProperty(myTargetFrameworkId, msBuildPropertyName).IsNullOrEmpty())
        // we only care about updating already existing properties
        return;
      // Only the one identifier key is requested from the parser; GetValueSafe returns null when
      // the key is absent, so a missing key and an empty value both end the job at the next check.
      var properties = PBXPropertiesParser.Parse(myPBXProjectFile, new[] {pBXPropertyName});
      var value = properties.GetValueSafe(pBXPropertyName, null);
      if (value.IsNullOrEmpty())
        return;
      context.Output.Info(Strings.UpdateXCodePropertyInProjectFile.Format(msBuildPropertyName, value, myProject.ProjectFileLocation.Name));
      // The property is written whenever a PBX value exists, even if it already equals the current
      // ApplicationId.
      cookie.EditProjectMsBuildProperties(myProject, editor => editor.SetProperty(msBuildPropertyName, value));
    }
  }
}
