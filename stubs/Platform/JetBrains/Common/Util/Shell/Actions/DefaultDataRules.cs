// Stand-in for the vendor platform's DefaultDataRules: a data rule of a constant's value.
using JetBrains.Application.DataContext;

namespace JetBrains.Common.Util.Shell.Actions
{
  public static class DefaultDataRules
  {
    public static IDataRule CreateDataRule<T>(DataConstant<T> constant, T value) where T : class =>
      new DataRule<T>(constant.Name, constant, value);
  }
}
