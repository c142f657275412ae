// Stand-in for the vendor platform's DaemonTooltipProviderAttribute: the provider of a highlighting's tooltip.
using System;

namespace JetBrains.MelbeTra.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class DaemonTooltipProviderAttribute : Attribute
  {
    public DaemonTooltipProviderAttribute(Type providerType) { ProviderType = providerType; }

    public Type ProviderType { get; }
  }
}
