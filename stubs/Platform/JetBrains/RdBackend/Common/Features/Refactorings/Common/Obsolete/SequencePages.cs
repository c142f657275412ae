// Stand-in for the vendor platform's SequencePages: the pages of a refactoring's dialog, passed one
// after another, while the lifetime lasts.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Progress;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Refactorings;

namespace JetBrains.RdBackend.Common.Features.Refactorings.Common.Obsolete
{
  public class SequencePages : IRefactoringPage
  {
    private readonly Queue<IRefactoringPage> myPages;

    public SequencePages(IRefactoringPage page, Lifetime lifetime) : this(new[] { page }, lifetime) { }

    public SequencePages(IEnumerable<IRefactoringPage> pages, Lifetime lifetime)
    {
      myPages = new Queue<IRefactoringPage>(pages);
    }

    /// <summary>The page shown now.</summary>
    public IRefactoringPage Current => myPages.Peek();

    public IProperty<bool> ContinueEnabled => Current.ContinueEnabled;
    public string Description => Current.Description;
    public string Title => Current.Title;
    public bool DoNotShow => myPages.All(page => page.DoNotShow);

    /// <summary>Commits the page shown; the rest of the sequence follows, or the page it leads to.</summary>
    public IRefactoringPage Commit(IProgressIndicator pi)
    {
      var next = myPages.Dequeue().Commit(pi);
      if (next != null) return next;
      return myPages.Count > 0 ? this : null;
    }

    public bool Initialize(IProgressIndicator pi) => Current.Initialize(pi);
    public bool RefreshContents(IProgressIndicator pi) => Current.RefreshContents(pi);
  }
}
