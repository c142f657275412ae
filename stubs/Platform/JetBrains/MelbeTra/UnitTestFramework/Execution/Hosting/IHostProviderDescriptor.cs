// Stand-in for the vendor platform's IHostProviderDescriptor: a host provider with the format of the actions that use it.

namespace JetBrains.MelbeTra.UnitTestFramework.Execution.Hosting
{
  public interface IHostProviderDescriptor
  {
    IHostProvider Provider { get; }

    /// <summary>How an action names what it does with the provider: "{0}" is what it runs.</summary>
    string Format { get; }
  }
}
