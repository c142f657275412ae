// Stand-in for the vendor platform's INotification: a notice shown under a row of the create-test
// dialog.
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public interface INotification
  {
    RichText Text { get; }
    BeNotificationType Severity { get; }
    IconId Icon { get; }
  }
}
