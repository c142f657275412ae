// Stand-in for the vendor platform's IDataContext: the data of the place an action runs in (the
// editor, the solution...), by data constant.
namespace JetBrains.Application.DataContext
{
  public interface IDataContext
  {
    T GetData<T>(DataConstant<T> constant) where T : class;
    /// <summary>Whether the context holds no data at all.</summary>
    bool IsEmpty => false;
  }
}
