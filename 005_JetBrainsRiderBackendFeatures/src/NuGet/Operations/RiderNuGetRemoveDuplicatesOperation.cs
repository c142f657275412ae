/*
 * Removes duplicate PackageReference items from one project inside an edit transaction, keeping
 * the first item of each duplicate group that NuGetPackageReferenceAnalyzer returns.
 */
using System.Linq;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.RdBackend.Common.Features.ProjectModel.Diagnostic;

namespace JetBrains.Rider.Backend.Features.NuGet.Operations
{
  public class RiderNuGetRemoveDuplicatesOperation : RiderNuGetEditProjectOperation
  {
    public RiderNuGetRemoveDuplicatesOperation(ISolution solution) : base(solution)
    {
    }

    public void Execute(IProjectMark projectMark)
    {
      EditProjectUnderTransaction(projectMark, session =>
      {
        var packageReferenceItems = session.GetProjectItems(projectMark)
          .Where(x => x.ItemType.Equals("PackageReference"))
          .Select(x => new MsBuildProjectItem(x));
        var packageGroups = NuGetPackageReferenceAnalyzer.CollectDuplicatedPackageReference(packageReferenceItems);

        foreach (var packageGroup in packageGroups)
        {
          // Skip(1) keeps the first reference of each group; for a group of three entries for the
          // same package, the second and third are removed.
          foreach (var packageReference in packageGroup.Skip(1))
          {
            var version = packageReference.GetMetadataValueOrNull("Version");
            // An item is located for removal by its type, include and Version metadata, so a
            // duplicate without Version metadata is left in the project.
            if (version == null)
              continue;
            var itemIdentity = ProjectItemIdentityFactory.Create(packageReference.ItemType, packageReference.EvaluatedInclude, null,
              "Version", version);
            session.RemoveItem(projectMark, itemIdentity);
          }
        }
      });
    }
  }
}
