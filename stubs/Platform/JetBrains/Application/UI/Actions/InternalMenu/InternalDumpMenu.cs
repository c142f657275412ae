// Stand-in for the vendor platform's InternalDumpMenu: the internal menu of dumps.

namespace JetBrains.Application.UI.Actions.InternalMenu
{
  public sealed class InternalDumpMenu
  {
  }
}
