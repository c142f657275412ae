// Stand-in for the vendor platform's RoslynDiagnosticDescriptor: what an analyzer's diagnostic is,
// by id, with its title.
namespace JetBrains.Roslyn.Host.Models
{
  public sealed class RoslynDiagnosticDescriptor
  {
    public RoslynDiagnosticDescriptor(string diagnosticDescriptorId, string title)
    {
      DiagnosticDescriptorId = diagnosticDescriptorId;
      Title = title;
    }

    public string DiagnosticDescriptorId { get; }
    public string Title { get; }
  }
}
