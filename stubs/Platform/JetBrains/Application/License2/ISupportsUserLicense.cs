// Stand-in for the vendor platform's ISupportsUserLicense: a licensed entity that takes a user's licence key.
namespace JetBrains.Application.License2
{
  public interface ISupportsUserLicense
  {
  }
}
