/*
 * Defines the data-context key under which arrays of project-to-package references are published
 * for NuGet actions.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.NuGet
{
  public static class RiderNuGetDataConstants
  {
    [NotNull]
    public static readonly DataConstant<IProjectToPackageReference[]> PROJECT_TO_PACKAGE_REFERENCES = new DataConstant<IProjectToPackageReference[]>("ProjectToPackageReferences");
  }
}
