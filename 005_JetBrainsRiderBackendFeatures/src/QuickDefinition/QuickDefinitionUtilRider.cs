/*
 * Binds the generic QuickDefinitionUtil to DocumentPeekResult for Rider, passing the shell locks
 * and element processor to the base constructor; ImplementationViewHost uses it to consume peek
 * results.
 */
using JetBrains.Annotations;
using JetBrains.Application.Threading;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.ExternalSources.QuickDefinition;

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  [SolutionComponent]
  internal class QuickDefinitionUtilRider : QuickDefinitionUtil<DocumentPeekResult>
  {
    public QuickDefinitionUtilRider([NotNull] IQuickDefinitionElementProcessor<DocumentPeekResult> elementProcessor, IShellLocks locks) : base(locks, elementProcessor)
    {
    }
  }
}
