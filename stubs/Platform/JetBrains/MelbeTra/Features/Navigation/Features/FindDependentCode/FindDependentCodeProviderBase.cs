// Stand-in for the vendor platform's FindDependentCodeProviderBase: a search of the code that depends
// on the module references that the data context selects; the search itself is the code model's
// (a host, not here). NuGet package references stand for the projects' references to them.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Features.Navigation.Features.FindDependentCode
{
  public abstract class FindDependentCodeProviderBase
  {
    public abstract bool SolutionWide { get; }

    protected abstract ICollection<IProjectToModuleReference> GetSelectedReferences(IDataContext context);

    protected void AddNuGetReferencesToModuleReferences(IDataContext context, IList<IProjectToPackageReference> packageReferences,
      ICollection<IProjectToModuleReference> moduleReferences)
    {
      foreach (var reference in packageReferences)
        if (reference is IProjectToModuleReference moduleReference) moduleReferences.Add(moduleReference);
    }
  }
}
