// Stand-in for the vendor platform's ISupportsJetBrainsAccount: a licensed entity that takes licences from the vendor's account service.
namespace JetBrains.Application.License2
{
  public interface ISupportsJetBrainsAccount
  {
  }
}
