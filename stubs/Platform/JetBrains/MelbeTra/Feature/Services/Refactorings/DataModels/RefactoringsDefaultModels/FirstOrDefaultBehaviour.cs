// Stand-in for the vendor platform's choice of the first occurrence, or none.
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.DataModels.RefactoringsDefaultModels
{
  public sealed class FirstOrDefaultBehaviour : IOccurrenceSelectBehaviour
  {
    public static readonly FirstOrDefaultBehaviour Instance = new FirstOrDefaultBehaviour();

    public T Select<T>(IList<T> occurrences) => occurrences.FirstOrDefault();
  }
}
