// Stand-in for the vendor platform's CodeAnnotationsPage: the options page of code annotations, a
// simple options page whose one option is drawn by the page's view model.
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel;

namespace JetBrains.MelbeTra.Daemon.OptionPages.Inspections
{
  public class CodeAnnotationsPage : SimpleOptionsPage
  {
    public CodeAnnotationsPage(Lifetime lifetime, CodeAnnotationsPageViewModel viewModel) =>
      OptionEntities.Add(new CustomOption(lifetime, viewModel));
  }
}
