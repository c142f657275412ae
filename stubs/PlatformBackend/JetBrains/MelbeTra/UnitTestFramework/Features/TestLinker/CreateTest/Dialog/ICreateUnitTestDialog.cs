// Stand-in for the vendor platform's ICreateUnitTestDialog: the create-test dialog's model that
// the IDE's view binds to (here only the notice under the file template row).
using JetBrains.Application.UI.BindableLinq.Interfaces;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public interface ICreateUnitTestDialog
  {
    IBindable<INotification> FileTemplateNotification { get; }
  }
}
