using JetBrains.Annotations;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  /// <summary>
  /// Finds the type of the .NET side that a CLI type name of an Objective-C binding names, among
  /// the types the project sees (its own and those of its references).
  /// </summary>
  public static class NSObjectResolver
  {
    [CanBeNull]
    public static ITypeElement FindTypeElement([NotNull] IProject project, [NotNull] TargetFrameworkId targetFramework, CliTypeName cliType)
    {
      return project.GetSolution().GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true)
        .GetTypeElementByCLRName(cliType.FullName);
    }
  }
}
