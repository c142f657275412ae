// Stand-in for the vendor IDE's quick-fix helper that suppresses a warning with SuppressMessage:
// the attribute's name.
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Reader.Impl;

namespace JetBrains.MelbeTra.Intentions.CSharp.DisableWarning
{
  public static class DisableBySuppressMessageHelper
  {
    public static readonly IClrTypeName SuppressMessageAttributeFqn = new ClrTypeName("System.Diagnostics.CodeAnalysis.SuppressMessageAttribute");
  }
}
