// Stand-in for the vendor platform's JetBrains.TemplateEngine namespace, which files
// import without using a type of it so far: this internal type only makes the namespace exist.
namespace JetBrains.TemplateEngine
{
  internal static class NamespaceMarker
  {
  }
}
