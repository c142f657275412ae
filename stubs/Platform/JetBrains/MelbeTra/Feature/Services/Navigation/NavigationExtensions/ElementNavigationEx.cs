// Stand-in for the vendor platform's navigation helpers of elements and project items: an element opens
// at its first declaration in the IDE's editor; a project item is shown by the IDE's project view, which
// is not here.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.NavigationExtensions
{
  public static class ElementNavigationEx
  {
    public static bool Navigate(this IDeclaredElement element, bool transferFocus) =>
      new DeclaredElementOccurrence(element).Navigate(element.GetPsiServices().Solution, null, transferFocus);

    public static void Navigate(this IProjectItem item, PopupWindowContextSource windowContext, bool transferFocus) { }
  }
}
