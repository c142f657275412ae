// Stand-in for the vendor platform's IConsentOptions: the consents the user has given.
using JetBrains.Application.JetBrainsShared;

namespace JetBrains.Application.License2.ConsentOptions
{
  public interface IConsentOptions
  {
    bool IsConsentGiven(DataAccess dataAccess);
  }
}
