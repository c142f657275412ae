/*
 * Declares the marker type C# needs to compile init-only setters.
 */
namespace System.Runtime.CompilerServices
{
  internal static class IsExternalInit
  {
  }
}
