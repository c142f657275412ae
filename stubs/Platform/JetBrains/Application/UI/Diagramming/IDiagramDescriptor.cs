// Stand-in for the vendor platform's IDiagramDescriptor: a diagram that the platform's own diagram window shows.
namespace JetBrains.Application.UI.Diagramming
{
  public interface IDiagramDescriptor
  {
  }
}
