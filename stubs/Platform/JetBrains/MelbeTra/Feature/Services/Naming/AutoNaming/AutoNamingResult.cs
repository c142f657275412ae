// Stand-in for the vendor platform's AutoNamingResult: naming rules that a detection found, with
// the options page that shows them.
namespace JetBrains.MelbeTra.Feature.Services.Naming.AutoNaming
{
  public class AutoNamingResult
  {
    public AutoNamingResult(string pageHyperlink) => PageHyperlink = pageHyperlink;

    public string PageHyperlink { get; }
  }
}
