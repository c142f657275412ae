// Stand-in for the vendor platform's licence check: there is no licence server here, so the check
// always refuses: it allows no entity. Each handler sees that result when it registers.
using System;
using JetBrains.Lifetimes;
using JetBrains.Application.Parts;

namespace JetBrains.Application.License2
{
  [ShellComponent]
  public class License2CheckComponent : ILicense2CheckComponent
  {
    private readonly LicenseCheckModel myModel = new LicenseCheckModel();

    public void RegisterShowLicenseDialogHandler(Lifetime lifetime, Func<LicenseDialogArgs, bool> showDialog, Func<LicenseCheckModel, bool> onCheck)
    {
      if (lifetime.IsAlive && onCheck(myModel)) showDialog(new LicenseDialogArgs(myModel));
    }
  }
}
