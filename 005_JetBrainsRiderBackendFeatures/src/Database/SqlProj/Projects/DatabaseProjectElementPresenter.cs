/*
 * Picks the icon shown for project-model elements. Only a project that passes the SQL-project
 * check gets the database project icon; every other element, and every location query, gets null.
 */
using JetBrains.Annotations;
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  [ProjectModelElementPresenter(20)]
  public class DatabaseProjectElementPresenter : IProjectModelElementPresenter
  {
    private readonly ProjectModelIcons myProjectModelIcons;
    
    public DatabaseProjectElementPresenter(ProjectModelIcons projectModelIcons)
    {
      myProjectModelIcons = projectModelIcons;
    }

    /// <summary>
    /// Files, folders and non-SQL projects fall through to null, so this presenter supplies no icon
    /// for them.
    /// </summary>
    public IconId? GetIcon(IProjectModelElement element)
    {
      if (element is IProject project)
      {
        if (project.IsSqlProject())
          return myProjectModelIcons.DatabaseProjectIcon;
      }
      return null;
    }

    public string? GetPresentableLocation(IProjectModelElement projectModelElement)
    {
      return null;
    }
  }
}
