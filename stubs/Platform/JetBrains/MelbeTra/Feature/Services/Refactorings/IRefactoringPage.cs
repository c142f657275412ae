// Stand-in for the vendor platform's IRefactoringPage: a page of a refactoring's wizard.
using JetBrains.Application.Progress;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public interface IRefactoringPage
  {
    IProperty<bool> ContinueEnabled { get; }
    string Description { get; }
    string Title { get; }
    /// <summary>Whether the page is passed without being shown.</summary>
    bool DoNotShow { get; }
    /// <summary>The next page, or null when this was the last.</summary>
    IRefactoringPage Commit(IProgressIndicator pi);
    /// <summary>False stops the refactoring.</summary>
    bool Initialize(IProgressIndicator pi);
    bool RefreshContents(IProgressIndicator pi);
  }
}
