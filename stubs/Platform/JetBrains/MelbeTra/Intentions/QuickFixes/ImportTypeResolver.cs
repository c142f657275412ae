// Stand-in for the vendor platform's ImportTypeResolver: resolves, at a place of the code, the types
// that an import would bring in (the code model's caches give none here).
namespace JetBrains.MelbeTra.Intentions.QuickFixes
{
  public class ImportTypeResolver
  {
  }
}
