// Stand-in for the vendor platform's INavigationPoint: somewhere the user can navigate to, with how a menu shows it.
using System.Threading.Tasks;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Navigation
{
  public interface INavigationPoint
  {
    Task<bool> Navigate(NavigationOptions options);
    IconId GetPresentationImage();
    RichText GetPresentationText();
    RichText GetSecondaryPresentationText();
  }
}
