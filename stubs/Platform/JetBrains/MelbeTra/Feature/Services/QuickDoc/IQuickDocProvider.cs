// Stand-in for the vendor platform's IQuickDocProvider: finds the documented element of a data context, for one kind of element.
using System;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public interface IQuickDocProvider
  {
    bool CanNavigate(IDataContext context);
    void Resolve(IDataContext context, Action<IQuickDocPresenter, PsiLanguageType> resolved);
  }
}
