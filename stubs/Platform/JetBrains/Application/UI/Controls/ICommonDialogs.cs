// Stand-in for the vendor platform's ICommonDialogs: the IDE's dialog that asks the user for a
// text, checked by the validators (each gives an error or null), answered to the callback (null
// when cancelled).
using System;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Controls
{
  public interface ICommonDialogs
  {
    void EnterStringAsync(Lifetime lifetime, IDataContext context, string title, string label, string initialValue, Action<string> callback,
      params Func<string, string>[] validators);
  }
}
