/*
 * Both methods walk every type element in the solution's symbol scope, libraries included, and
 * turn each match into a presentation with its full CLR name and a display text. The loop checks
 * the lifetime on every type, so a long scan stops once the lifetime ends. One method sorts types
 * by derivation from the context type; the other filters them by namespace.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework
{
  /// <summary>
  /// Gathers the classes of the solution's code from the code model: those that derive from the
  /// entity framework's database context are data-context classes, the others model classes.
  /// </summary>
  public class EntityFrameworkDataCollector
  {
    private const string DbContextClrName = "Microsoft.EntityFrameworkCore.DbContext";

    private readonly Lifetime myLifetime;

    public EntityFrameworkDataCollector(Lifetime lifetime)
    {
      myLifetime = lifetime;
    }

    public EntityFrameworkClassesData GetEntityFrameworkClasses(IProject project, bool caseSensitive)
    {
      var scope = project.GetSolution().GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, caseSensitive);
      // This is null when no such type is in scope.
      var dbContext = scope.GetTypeElementByCLRName(DbContextClrName);
      var modelClasses = new List<ScaffoldingClassPresentation>();
      var dataContextClasses = new List<ScaffoldingClassPresentation>();
      foreach (var typeElement in scope.GetAllTypeElementsGroupedByName())
      {
        myLifetime.ThrowIfNotAlive();
        var fullClassName = typeElement.GetClrName().FullName;
        // For example, the display text for MyApp.Models.Blog is Blog (MyApp.Models.Blog).
        var presentation = new ScaffoldingClassPresentation(fullClassName, $"{typeElement.ShortName} ({fullClassName})", true);
        // When the context type is missing, every type goes to the model list. A type equal to the
        // context type itself is never listed as a model class.
        if (dbContext != null && typeElement.IsDescendantOf(dbContext))
          dataContextClasses.Add(presentation);
        else if (!Equals(typeElement, dbContext))
          modelClasses.Add(presentation);
      }

      return new EntityFrameworkClassesData(modelClasses.ToArray(), dataContextClasses.ToArray());
    }

    /// <summary>The classes of the code model whose namespace is the one given.</summary>
    public System.Threading.Tasks.Task<ScaffoldingClassesData> GetClassesWithNamespaceAsync(IProject project, string namespaceName)
    {
      // This scope is always case-sensitive, whereas in the method above the caller chooses.
      var scope = project.GetSolution().GetPsiServices().Symbols.GetSymbolScope(LibrarySymbolScope.FULL, true);
      var classes = new List<ScaffoldingClassPresentation>();
      foreach (var typeElement in scope.GetAllTypeElementsGroupedByName())
      {
        myLifetime.ThrowIfNotAlive();
        var fullClassName = typeElement.GetClrName().FullName;
        // Only types directly in the namespace match: with MyApp.Models, MyApp.Models.Blog matches
        // but MyApp.Models.Sub.Post does not.
        if (fullClassName == namespaceName + "." + typeElement.ShortName)
          classes.Add(new ScaffoldingClassPresentation(fullClassName, $"{typeElement.ShortName} ({fullClassName})", true));
      }

      // All the work is done before returning, so the task is already completed.
      return System.Threading.Tasks.Task.FromResult(new ScaffoldingClassesData(classes.ToArray()));
    }
  }
}
