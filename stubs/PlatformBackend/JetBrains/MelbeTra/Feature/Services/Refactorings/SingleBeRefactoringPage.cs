// Stand-in for the vendor platform's SingleBeRefactoringPage: one page of a refactoring's dialog, whose
// content the IDE shows; passing it ends the pages.
using JetBrains.Application.Progress;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings
{
  public abstract class SingleBeRefactoringPage : IRefactoringPage
  {
    protected SingleBeRefactoringPage(Lifetime lifetime)
    {
      Lifetime = lifetime;
      ContinueEnabled = new Property<bool>(lifetime, "ContinueEnabled", true);
    }

    protected Lifetime Lifetime { get; }

    public IProperty<bool> ContinueEnabled { get; }
    public abstract string Title { get; }
    public abstract string Description { get; }
    public virtual bool DoNotShow => false;

    /// <summary>The controls of the page, as the IDE shows them.</summary>
    public abstract BeControl GetPageContent();

    public virtual IRefactoringPage Commit(IProgressIndicator pi) => null;
    public virtual bool Initialize(IProgressIndicator pi) => true;
    public virtual bool RefreshContents(IProgressIndicator pi) => true;
  }
}
