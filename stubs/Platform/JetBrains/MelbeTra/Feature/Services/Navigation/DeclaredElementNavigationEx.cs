// Stand-in for the vendor platform's navigation of elements with options: an element opens at its first declaration in
// the IDE's editor.
using JetBrains.Application.UI.PopupLayout;
using JetBrains.IDE;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public static class DeclaredElementNavigationEx
  {
    public static bool Navigate(this IDeclaredElement element, bool transferFocus, PopupWindowContextSource windowContext, string title, TabOptions tabOptions) =>
      new DeclaredElementOccurrence(element).Navigate(element.GetPsiServices().Solution, windowContext, transferFocus, tabOptions);
  }
}
