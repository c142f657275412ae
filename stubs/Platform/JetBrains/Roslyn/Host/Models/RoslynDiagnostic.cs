// Stand-in for the vendor platform's RoslynDiagnostic: a diagnostic that an analyzer of a project
// can report, with its descriptor.
namespace JetBrains.Roslyn.Host.Models
{
  public sealed class RoslynDiagnostic
  {
    public RoslynDiagnostic(RoslynDiagnosticDescriptor descriptor) { Descriptor = descriptor; }

    public RoslynDiagnosticDescriptor Descriptor { get; }
  }
}
