// Stand-in for the vendor platform's ConfirmationStampValidator: checks the confirmation stamp
// that a request carries against the user's licence of the product. A stamp counts only on a
// trusted channel and when the user holds the product's licence; the licence service here holds
// none, so every stamp is refused.
using JetBrains.Application.License2.NewLicenses;
using JetBrains.Util;

namespace JetBrains.Common.Util.Security
{
  public sealed class ConfirmationStampValidator
  {
    private readonly UserLicenseService myLicenseService;
    private readonly string myProductCode;
    private readonly ILogger myLogger;

    public ConfirmationStampValidator(UserLicenseService licenseService, string productCode, ILogger logger)
    {
      myLicenseService = licenseService;
      myProductCode = productCode;
      myLogger = logger;
    }

    public bool IsValid(string confirmationStamp, bool channelTrusted)
    {
      if (!channelTrusted)
      {
        myLogger.Warn("Confirmation stamp refused: the channel is not trusted");
        return false;
      }
      if (string.IsNullOrEmpty(confirmationStamp))
      {
        myLogger.Warn("Confirmation stamp refused: the request carries none");
        return false;
      }
      if (myLicenseService.TryGetLicenseKey(myProductCode) == null)
      {
        myLogger.Warn($"Confirmation stamp refused: no licence of product {myProductCode}");
        return false;
      }
      myLogger.Warn("Confirmation stamp refused: stamps are not checked here");
      return false;
    }
  }
}
