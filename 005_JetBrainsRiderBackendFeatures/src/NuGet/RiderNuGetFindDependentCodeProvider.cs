/*
 * Supplies find-dependent-code with the module references behind NuGet package references selected
 * in the data context. It reports itself as solution-wide, and the base class converts the package
 * references.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Navigation.ContextNavigation;
using JetBrains.MelbeTra.Features.Navigation.Features.FindDependentCode;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  [ShellComponent]
  public class RiderNuGetFindDependentCodeProvider : FindDependentCodeProviderBase, IFindDependentCodeInSolutionProvider, IContextSearchProvider
  {
    public override bool SolutionWide => true;

    protected override ICollection<IProjectToModuleReference> GetSelectedReferences(IDataContext context)
    {
      var moduleReferences = new List<IProjectToModuleReference>();

      // This data is absent when the context carries no package references, and the result then
      // stays empty.
      var references = context.GetData(RiderNuGetDataConstants.PROJECT_TO_PACKAGE_REFERENCES);
      if (references != null)
      {
        var packageReferences = references.ToList();
        AddNuGetReferencesToModuleReferences(context, packageReferences, moduleReferences);
      }

      // An empty result is reported as null rather than as an empty collection.
      return !moduleReferences.Any() ? null : moduleReferences;
    }
  }
}
