/*
 * Data rule that sets its priority to -500.0 after the base constructor runs, so every rule built
 * through this class shares that priority.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup
{
  public class QuickDocLookupDataRule<T> : DataRule<T> where T : class
  {
    public QuickDocLookupDataRule([NotNull] string name, [NotNull] DataConstant<T> dataConstant,
                                  [NotNull] Func<IDataContext, T> fTryEvaluate) : base(name, dataConstant, fTryEvaluate)
    {
      myPriority = -500.0;
    }
  }
}
