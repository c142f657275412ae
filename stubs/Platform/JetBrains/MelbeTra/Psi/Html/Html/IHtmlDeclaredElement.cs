// Stand-in for the vendor platform's IHtmlDeclaredElement: an element declared in HTML markup.
namespace JetBrains.MelbeTra.Psi.Html.Html
{
  public interface IHtmlDeclaredElement : IDeclaredElement
  {
  }
}
