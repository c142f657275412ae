/*
 * Starts the hot reload agent with the given port, host addresses and WPF provider factory.
 */
using JetBrains.Lifetimes;

namespace LanraRio;

public static class HotReloadController
{
  public static void Create(int port, string hostAddresses)
  {
    HotReloadAgent.Create(port, hostAddresses, new Wpf.WpfProviderFactory());
  }
}
