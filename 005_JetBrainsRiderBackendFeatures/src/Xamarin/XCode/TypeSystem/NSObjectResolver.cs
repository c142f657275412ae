using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;
using JetBrains.Util;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;
using JetBrains.Util.Dotnet.TargetFrameworkIds;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem
{
  /// <summary>
  /// Finds the type of the .NET side that a CLI type name of an Objective-C binding names, among
  /// the types the project sees (its own and those of its references); and, for an export to Xcode,
  /// the Objective-C object types (those deriving from Foundation.NSObject) and the project's own
  /// ones among them, which Xcode's designer gets stubs of.
  /// </summary>
  public class NSObjectResolver
  {
    private const string NSObjectClrName = "Foundation.NSObject";
    private static readonly IClrTypeName ourModelAttribute = new ClrTypeName("Foundation.ModelAttribute");
    [NotNull] private readonly IProject myProject;
    [NotNull] private readonly TargetFrameworkId myTargetFramework;
    [NotNull] private readonly XCodeOutput myOutput;

    private NSObjectResolver([NotNull] IProject project, [NotNull] TargetFrameworkId targetFramework, [NotNull] XCodeOutput output)
    {
      myProject = project;
      myTargetFramework = targetFramework;
      myOutput = output;
    }

    /// <summary>The resolver of the project's types; the code model answers for every project here.</summary>
    [CanBeNull]
    public static NSObjectResolver Create([NotNull] IProject project, [NotNull] TargetFrameworkId targetFramework, [NotNull] XCodeOutput output) =>
      new NSObjectResolver(project, targetFramework, output);

    [NotNull]
    public NSObjectTypeContainer FindNSObjects([NotNull] IProgressIndicator progress)
    {
      var container = new NSObjectTypeContainer(myProject, myTargetFramework, myOutput);
      var scope = myProject.GetSolution().GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true);
      var nsObject = scope.GetTypeElementByCLRName(NSObjectClrName);
      if (nsObject == null) return container;
      container.Register(nsObject, new NSTypeName(nsObject.ShortName), false);
      foreach (var type in scope.GetAllTypeElementsGroupedByName().Where(t => !Equals(t, nsObject) && t.IsDescendantOf(nsObject)))
        container.Register(type, new NSTypeName(type.ShortName), (type as IAttributesOwner)?.GetAttributeInstances(ourModelAttribute, AttributesSource.Self).Count > 0);
      return container;
    }

    /// <summary>The types of the container that the project declares, each with the nearest of the container's types that it derives from.</summary>
    [NotNull]
    public IReadOnlyCollection<NSObjectUserType> FindUserTypes([NotNull] NSObjectTypeContainer container)
    {
      var ownTypes = myProject.GetSolution().GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.NONE, true).GetAllTypeElementsGroupedByName().ToHashSet();
      var result = new List<NSObjectUserType>();
      foreach (var type in container.Types.ToList())
      {
        var element = container.GetTypeElement(type);
        if (element == null || !ownTypes.Contains(element)) continue;
        var bases = container.Types.Where(other => other != type && container.GetTypeElement(other) is { } otherElement && element.IsDescendantOf(otherElement)).ToList();
        var baseType = bases.FirstOrDefault(candidate => bases.All(other => other == candidate || !container.GetTypeElement(other).IsDescendantOf(container.GetTypeElement(candidate))));
        if (baseType != null)
          result.Add(new NSObjectUserType(type, baseType, EmptyList<IBAction>.Instance, EmptyList<IBOutlet>.Instance, true));
      }
      return result;
    }

    [CanBeNull]
    public static ITypeElement FindTypeElement([NotNull] IProject project, [NotNull] TargetFrameworkId targetFramework, CliTypeName cliType)
    {
      return project.GetSolution().GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true)
        .GetTypeElementByCLRName(cliType.FullName);
    }
  }
}
