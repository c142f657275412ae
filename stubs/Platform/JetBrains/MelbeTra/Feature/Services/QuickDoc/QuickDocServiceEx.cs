// Stand-in for the vendor platform's access to the quick documentation service's data context: the
// context with the data rules that the service (and its subclass) adds.
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public static class QuickDocServiceEx
  {
    public static IDataContext ExtendDataContext(this QuickDocService service, Lifetime lifetime, IDataContext context) =>
      service.ExtendedDataContext(lifetime, context);
  }
}
