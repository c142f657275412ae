// Stand-in for the vendor platform's choice among the occurrences of what a refactoring changes, made without asking.
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.DataModels.RefactoringsDefaultModels
{
  public interface IOccurrenceSelectBehaviour
  {
    T Select<T>(IList<T> occurrences);
  }
}
