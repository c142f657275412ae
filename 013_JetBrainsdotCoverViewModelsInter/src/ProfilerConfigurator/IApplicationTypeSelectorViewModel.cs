/*
 * View model for choosing the target application type, with a settable selection and change
 * notifications.
 */
using System.ComponentModel;
using JetBrains.dotCover.Core.ProfilerConfigurator;

namespace JetBrains.dotCover.ViewModels.Interface.ProfilerConfigurator
{
  public interface IApplicationTypeSelectorViewModel : IDotCoverViewModel, INotifyPropertyChanged
  {
    TargetApplicationType SelectedApplicationType { get; set; }
  }
}
