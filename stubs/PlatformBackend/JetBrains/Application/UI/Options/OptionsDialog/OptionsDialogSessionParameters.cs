// Stand-in for the vendor platform's parameters of an options dialog's session: how its data context
// is made.
using System;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog
{
  public class OptionsDialogSessionParameters
  {
    public OptionsDialogSessionParameters(Func<Lifetime, DataContexts, IDataContext> getContext) => GetContext = getContext;

    public Func<Lifetime, DataContexts, IDataContext> GetContext { get; }
  }
}
