// Stand-in for the vendor platform's CustomComponentHostMixin: adds an object that the program
// made itself to the host's components.
using System;

namespace JetBrains.Common.Util.Shell.ConsoleHelpers
{
  public sealed class CustomComponentHostMixin
  {
    private readonly Func<object> myCreate;

    public CustomComponentHostMixin(Func<object> create) { myCreate = create; }

    public object CreateComponent() => myCreate();
  }
}
