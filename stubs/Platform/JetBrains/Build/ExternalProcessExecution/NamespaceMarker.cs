// Stand-in for the vendor platform's JetBrains.Build.ExternalProcessExecution namespace, which
// files import without using a type of it so far: this internal type only makes the namespace
// exist.

namespace JetBrains.Build.ExternalProcessExecution
{
  internal static class NamespaceMarker
  {
  }
}
