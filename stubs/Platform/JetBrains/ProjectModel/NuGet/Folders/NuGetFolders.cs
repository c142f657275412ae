// Stand-in for the vendor platform's NuGetFolders: the folders of the NuGet support for the solution.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.ProjectModel.NuGet.Folders
{
  public sealed class NuGetFolders
  {
    public NuGetFolders(IReadOnlyList<NuGetFolder> allFolders) { AllFolders = allFolders; }

    public IReadOnlyList<NuGetFolder> AllFolders { get; }

    /// <summary>The folder that packages are installed to (the global packages folder).</summary>
    public NuGetFolder LocalPackagesFolder => AllFolders.First(folder => folder.Kind == NuGetFolderKind.GlobalPackages);
  }
}
