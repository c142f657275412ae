// Stand-in for the vendor platform's UnitTestHost: the host providers of the shell, by id (Process is the older name of Run).
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  [ShellComponent]
  public sealed class UnitTestHost
  {
    private static UnitTestHost ourInstance;
    private readonly IReadOnlyList<IHostProvider> myProviders;

    public UnitTestHost(IEnumerable<IHostProvider> providers)
    {
      myProviders = providers.ToList();
      ourInstance = this;
    }

    public static UnitTestHost Instance => ourInstance ?? Shell.Instance.GetComponent<UnitTestHost>();

    public IHostProvider GetProvider(string id)
    {
      if (id == "Process") id = "Run";
      return myProviders.FirstOrDefault(p => p.ID == id) ?? throw new ArgumentException($"No host provider '{id}'");
    }

    public IHostProviderDescriptor GetProviderDescriptor(string id) => new Descriptor(GetProvider(id));

    private sealed class Descriptor : IHostProviderDescriptor
    {
      public Descriptor(IHostProvider provider) => Provider = provider;
      public IHostProvider Provider { get; }
      public string Format => Provider.ID + " {0}";
    }
  }
}
