// Stand-in for the vendor platform's NoopCreateUnitTestDialogViewFactory: lays out no view of the
// create-test dialog (a product's factory, which does, derives from it).
using JetBrains.Lifetimes;
using JetBrains.Rider.Model.UIAutomation;

namespace JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog
{
  public class NoopCreateUnitTestDialogViewFactory
  {
    public virtual BeControl Compose(Lifetime lifetime, ICreateUnitTestDialog dialog) => null;
  }
}
