// Stand-in for the vendor platform's SolutionBuilderGeneralOptionsPageContext: which options the
// solution builder's general page shows, as a product sets them.
namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options
{
  /// <summary>
  /// Each option is a fixed value a subclass may override; the product name is only stored.
  /// </summary>
  public class SolutionBuilderGeneralOptionsPageContext
  {
    public SolutionBuilderGeneralOptionsPageContext(string productName) => ProductName = productName;

    public string ProductName { get; }
    public virtual bool BuildParametersOnlyForIncrementalBuild => true;
    public virtual bool ShowBuildParametersPaintOutput => true;
    public virtual bool ShowBuildTreeIfEventsPresentOption => true;
    public virtual bool ShowFullPathsInConsole => false;
    public virtual bool ShowNewPresentationOptions => true;
    public virtual bool ShowBuildBuildResultsViewOptions => true;
    public virtual bool ShowBuildWithoutSmartness => false;
    public virtual bool ShowPassVisualStudioParameters => false;
    public virtual bool AlwaysEnablePresentationOptions => false;
    public virtual bool ShowBuildProgressInTaskBarOptions => true;
    public virtual string ShowBuildProgressInTaskBarOptionsTitle => "Show build progress in the taskbar";
  }
}
