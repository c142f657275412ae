// Stand-in for the vendor platform's ILicense2CheckComponent: checks the licence and, where a
// handler asks for it, has the licence dialog shown.
using System;
using JetBrains.Lifetimes;

namespace JetBrains.Application.License2
{
  public interface ILicense2CheckComponent
  {
    /// <summary>
    /// onCheck sees each licence check's result and answers whether the dialog is to be shown;
    /// showDialog shows it.
    /// </summary>
    void RegisterShowLicenseDialogHandler(Lifetime lifetime, Func<LicenseDialogArgs, bool> showDialog, Func<LicenseCheckModel, bool> onCheck);
  }
}
