// Stand-in for the vendor platform's IDeclaredElementDescriptionPresenter: the description of a declared element (its documentation's summary).
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.Descriptions
{
  public interface IDeclaredElementDescriptionPresenter
  {
    string GetDeclaredElementDescription(IDeclaredElement element);
  }
}
