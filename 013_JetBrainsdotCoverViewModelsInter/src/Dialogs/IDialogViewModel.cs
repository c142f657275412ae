/*
 * Describes a dialog view model that publishes requested dialog results through a data-flow
 * property.
 */
using System.ComponentModel;
using JetBrains.DataFlow;

namespace JetBrains.dotCover.ViewModels.Interface.Dialogs
{
  public interface IDialogViewModel : IDotCoverViewModel, INotifyPropertyChanged
  {
    IProperty<DotCoverDialogResult> DialogResultChangeRequested { get; }
  }
}
