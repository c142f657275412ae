// Stand-in for the vendor platform's IProjectModelElementPresenter: gives the icon and location that
// the project view shows for an element; null leaves them to the next presenter.
using JetBrains.UI.Icons;

namespace JetBrains.ProjectModel
{
  public interface IProjectModelElementPresenter
  {
    IconId GetIcon(IProjectModelElement element);
    string GetPresentableLocation(IProjectModelElement projectModelElement);
  }
}
