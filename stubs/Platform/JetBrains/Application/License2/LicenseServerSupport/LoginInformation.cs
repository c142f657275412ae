// Stand-in for the vendor platform's LoginInformation: who submits to the vendor's services, or
// that the submission is anonymous.
namespace JetBrains.Application.License2.LicenseServerSupport
{
  public sealed class LoginInformation
  {
    public string UserName { get; set; }
    public bool SubmitAnonymously { get; set; }
  }
}
