// Stand-in for the vendor platform's DebuggerThemedIcons: the icons of the debugger's actions, one
// class each, with its id.
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.Debugger.Host.Resources
{
  public static class DebuggerThemedIcons
  {
    public sealed class RunToCursor : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(RunToCursor));
    }

    public sealed class ForceRunToCursor : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(ForceRunToCursor));
    }

    public sealed class SetNextStatement : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(SetNextStatement));
    }

    public sealed class SmartStepInto : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(SmartStepInto));
    }
  }
}
