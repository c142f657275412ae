// Stand-in for the vendor platform's IDataContext: what an action or a data rule is given about
// where the user invoked it (the solution, the document, the selection, ...), asked for by data
// constant; null where the context does not hold it.
namespace JetBrains.Application.DataContext
{
  public interface IDataContext
  {
    T GetData<T>(DataConstant<T> dataConstant) where T : class;
  }
}
