// Stand-in for the vendor platform's DataAccess: a kind of data that a product shares with its
// vendor, whose privacy policy the user accepts.
namespace JetBrains.Application.JetBrainsShared
{
  public sealed class DataAccess
  {
    public DataAccess(string id) { Id = id; }
    public string Id { get; }
  }
}
