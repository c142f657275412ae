/*
 * Registers the shared MetadataTools behaviour as a Cor debugger session component.
 */
using JetBrains.Annotations;
using Mono.Debugging.Autofac;
using Mono.Debugging.Tools.Impl;

namespace Mono.Debugging.Win32.Metadata
{
  [DebuggerSessionComponent(typeof(CorDebuggerType))]
  public class CorMetadataTools : MetadataTools
  {
  }
}
