// Stand-in for the vendor platform's ICustomConfigurableSeverityIdHighlighting: a highlighting that names the id of its
// severity itself.
namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  public interface ICustomConfigurableSeverityIdHighlighting : IHighlighting
  {
    string ConfigurableSeverityId { get; }
  }
}
