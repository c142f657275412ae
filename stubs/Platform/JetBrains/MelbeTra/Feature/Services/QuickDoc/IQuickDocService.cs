// Stand-in for the vendor platform's IQuickDocService: the documentation of the element of a data context.
using System;
using JetBrains.Application.DataContext;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public interface IQuickDocService
  {
    bool CanShowQuickDoc(IDataContext context);
    /// <summary>Hands the presenter of the context's element, with its language, to the callback (not at all when there is none).</summary>
    void ResolveGoto(IDataContext context, Action<IQuickDocPresenter, PsiLanguageType> resolved);
  }
}
