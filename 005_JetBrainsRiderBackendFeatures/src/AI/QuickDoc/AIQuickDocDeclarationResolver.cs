/*
 * Finds the CLR name of the type or member that a quick-documentation data context refers to.
 * GetDeclarationName hands off to ResolveDeclaration. That method extends the incoming context
 * through QuickDocService, reads the declared element instances from it, and sorts them into type
 * and member candidates. A type candidate wins over a member, and null comes back when neither
 * exists.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.QuickDoc;

namespace JetBrains.Rider.Backend.Features.AI.QuickDoc;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class AIQuickDocDeclarationResolver : IQuickDocDeclarationNameResolver
{
  private Lifetime myLifetime;
  private QuickDocService myDocService;

  public AIQuickDocDeclarationResolver([NotNull] Lifetime lifetime, [NotNull] QuickDocService docService)
  {
    myLifetime = lifetime;
    myDocService = docService;
  }

  public string? GetDeclarationName([NotNull] IDataContext dataContext)
  {
    return ResolveDeclaration(dataContext);
  }

  private string? ResolveDeclaration([NotNull] IDataContext context)
  {
    var declaredElementInstances =
      myDocService.ExtendDataContext(myLifetime, context)
        .GetData(QuickDocDataConstants.DECLARED_ELEMENT_INSTANCES);

    if (declaredElementInstances is null)
      return null;

    DeclaredElementInstance? typeDeclaredElementInstance = null;
    DeclaredElementInstance? memberDeclaredElementInstance = null;
    // Later entries overwrite earlier ones, so the last type and the last member in the sequence
    // are the ones kept. Instances whose element is neither a type nor a type member are ignored.
    foreach (var declaredElementInstance in declaredElementInstances)
    {
      switch (declaredElementInstance?.Element)
      {
        case ITypeElement:
          typeDeclaredElementInstance = declaredElementInstance;
          break;
        
        case ITypeMember:
          memberDeclaredElementInstance = declaredElementInstance;
          break;
      }
    }

    if (typeDeclaredElementInstance is null && memberDeclaredElementInstance is null)
      return null;

    // Prefers the type: if the context holds both a class and one of its methods, the class name
    // is returned.
    var declaredElement = typeDeclaredElementInstance?.Element ?? memberDeclaredElementInstance?.Element;
    return declaredElement?.GetClrName();
  }
}
