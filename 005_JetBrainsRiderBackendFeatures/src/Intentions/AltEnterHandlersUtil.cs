/*
 * Looks up the solution in a data context and asks its current client session for the alt-enter
 * handler component of the requested type.
 */
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.IDE.PerClientComponents;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Intentions;

namespace JetBrains.Rider.Backend.Features.Intentions
{
  public static class AltEnterHandlersUtil
  {
    [CanBeNull]
    public static THandler GetAltEnterHandler<THandler>([NotNull] this IDataContext context)
      where THandler : class, IAltEnterHandler
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      // With no solution in the context there is no client session to ask, so the caller gets null
      // instead.
      if (solution == null)
        return null;

      return solution.GetCurrentClientSession().GetComponent<THandler>();
    }
  }
}
