// Stand-in for the vendor platform's WrappedViewModel: the view model of the editor as it changes
// (loading first, then the editor's own).
using JetBrains.Application.UI.UIAutomation;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class WrappedViewModel
  {
    public WrappedViewModel(IAutomation initial) => Model = new Property<IAutomation>("WrappedViewModel.Model", initial);

    public IProperty<IAutomation> Model { get; }
  }
}
