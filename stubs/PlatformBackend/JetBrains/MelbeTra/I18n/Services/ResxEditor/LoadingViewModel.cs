// Stand-in for the vendor platform's LoadingViewModel: what the editor shows while its files are read.
using JetBrains.Application.UI.UIAutomation;

namespace JetBrains.MelbeTra.I18n.Services.ResxEditor
{
  public class LoadingViewModel : IAutomation
  {
  }
}
