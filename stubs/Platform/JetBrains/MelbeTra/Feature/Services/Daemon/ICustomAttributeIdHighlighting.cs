// Stand-in for the vendor platform's ICustomAttributeIdHighlighting: a highlighting shown with the
// attributes of its own id.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface ICustomAttributeIdHighlighting : IHighlighting
  {
    string AttributeId { get; }
  }
}
