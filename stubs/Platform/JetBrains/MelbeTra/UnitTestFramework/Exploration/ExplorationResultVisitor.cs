// Stand-in for the vendor platform's ExplorationResultVisitor: visits a result's parts (each kind of result and of details by its own method; by default a result visits its details, then its children).

namespace JetBrains.MelbeTra.UnitTestFramework.Exploration
{
  public abstract class ExplorationResultVisitor
  {
    protected void VisitParts(IExplorationResult result)
    {
      foreach (var details in result.Details) details.Accept(this);
      foreach (var child in result.Children) child.Accept(this);
    }

    public virtual void VisitResult(IExplorationResult result) => VisitParts(result);
    public virtual void VisitProjectResult(ProjectExplorationResult result) => VisitParts(result);
    public virtual void VisitTargetFrameworkResult(TargetFrameworkExplorationResult result) => VisitParts(result);
    public virtual void VisitProviderResult(ProviderExplorationResult result) => VisitParts(result);
    public virtual void VisitExplorerResult(ExplorerExplorationResult result) => VisitParts(result);
    public virtual void VisitCachedResult(CachedExplorationResult result) => VisitParts(result);
    public virtual void VisitPromisedResult(PromisedExplorationResult result) => VisitParts(result);
    public virtual void VisitReasonDetails(ReasonDetails details) { }
    public virtual void VisitExceptionDetails(ExceptionDetails details) { }
    public virtual void VisitDetails(IExplorationDetails details) { }
  }
}
