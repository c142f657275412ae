// Stand-in for the vendor platform's helpers of source file pointers.
namespace JetBrains.MelbeTra.Psi.Pointers
{
  public static class SourceFilePtrEx
  {
    public static SourceFilePtr Ptr(this IPsiSourceFile file) => new SourceFilePtr(file);
  }
}
