/*
 * Supplies the database project icon for SQL projects. It returns null for the icon of every other
 * element and for every location, which leaves those to other presenters.
 */
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj
{
  /// <summary>
  /// The number 20 is passed to the presenter attribute as this presenter's ordering value among
  /// presenters.
  /// </summary>
  [ProjectModelElementPresenter(20, Instantiation.DemandAnyThreadSafe)]
  public class DatabaseProjectElementPresenter : IProjectModelElementPresenter
  {
    private readonly ProjectModelIcons myProjectModelIcons;

    public DatabaseProjectElementPresenter(ProjectModelIcons projectModelIcons)
    {
      myProjectModelIcons = projectModelIcons;
    }

    public IconId GetIcon(IProjectModelElement element)
    {
      // Only project elements can match; folders and files inside a SQL project get null.
      if (element is IProject project && project.IsSqlProject())
        return myProjectModelIcons.DatabaseProjectIcon;

      return null;
    }

    public string GetPresentableLocation(IProjectModelElement projectModelElement)
    {
      return null;
    }
  }
}
