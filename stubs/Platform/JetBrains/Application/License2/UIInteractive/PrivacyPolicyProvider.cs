// Stand-in for the vendor platform's PrivacyPolicyProvider: the privacy policy of a kind of shared
// data counts as accepted when the product always accepts it or the user has given consent.
using JetBrains.Application.Components;
using JetBrains.Application.JetBrainsShared;
using JetBrains.Application.License2.ConsentOptions;
using JetBrains.Application.License2.LicenseServerSupport.JBAccount;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.Application.License2.UIInteractive
{
  public abstract class PrivacyPolicyProvider
  {
    private readonly DataAccess myDataAccess;
    private readonly IConsentOptions myConsentOptions;

    protected PrivacyPolicyProvider(Lifetime lifetime, ILogger logger, DataAccess dataAccess, IThreading threading,
      ILazy<IJetBrainsLicenseServerAccessor> serverAccessor, IConsentOptions consentOptions)
    {
      myDataAccess = dataAccess;
      myConsentOptions = consentOptions;
    }

    public bool IsAccepted => IsAlwaysAccepted(myDataAccess) || myConsentOptions.IsConsentGiven(myDataAccess);

    protected virtual bool IsAlwaysAccepted(DataAccess dataAccess) => false;
  }
}
