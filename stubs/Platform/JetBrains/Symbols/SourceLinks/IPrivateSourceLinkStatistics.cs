// Stand-in for the vendor platform's IPrivateSourceLinkStatistics: counts how the user answers the
// notifications of source files that a server refused.
namespace JetBrains.Symbols.SourceLinks
{
  public interface IPrivateSourceLinkStatistics
  {
    void NoReaction();
    void Authorized();
  }
}
