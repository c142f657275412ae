// Stand-in for the vendor platform's IWindowBranding: how the product's windows look (a host: this
// one shows no window).
namespace JetBrains.Application.BuildScript.Application
{
  public interface IWindowBranding
  {
  }
}
