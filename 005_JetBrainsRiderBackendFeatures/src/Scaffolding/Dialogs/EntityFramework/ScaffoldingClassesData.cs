namespace JetBrains.Rider.Backend.Features.Scaffolding.Dialogs.EntityFramework
{
  /// <summary>
  /// The classes of one namespace of a project, sorted by presentation.
  /// </summary>
  public class ScaffoldingClassesData : ScaffoldingDialogData
  {
    public ScaffoldingClassPresentation[] ScaffoldingClasses { get; }

    public ScaffoldingClassesData(ScaffoldingClassPresentation[] scaffoldingClasses)
    {
      ScaffoldingClasses = scaffoldingClasses;
      System.Array.Sort(ScaffoldingClasses, GetComparer());
    }
  }
}
