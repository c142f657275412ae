// Stand-in for the vendor platform's ExternalAnnotationsFileProvider: the files of the code model's
// external annotations, a host.
namespace JetBrains.MelbeTra.Psi.Impl.Reflection2.ExternalAnnotations
{
  public class ExternalAnnotationsFileProvider
  {
  }
}
