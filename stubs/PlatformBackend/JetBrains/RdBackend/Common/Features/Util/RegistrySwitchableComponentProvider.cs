// Stand-in for the vendor platform's RegistrySwitchableComponentProvider: one of two components,
// chosen by a boolean key of the IDE's registry: the first when the key is on, else the second. The
// registry's values reach the backend as environment variables of its process, named after the key.
using System;
using JetBrains.Application.Components;
using JetBrains.Util;

namespace JetBrains.RdBackend.Common.Features.Util
{
  public class RegistrySwitchableComponentProvider<TInterface, TOn, TOff> where TOn : TInterface where TOff : TInterface
  {
    private readonly string myRegistryKey;
    private readonly ILogger myLogger;
    private readonly IComponentContainer myContainer;

    public RegistrySwitchableComponentProvider(string registryKey, ILogger logger, IComponentContainer container)
    {
      myRegistryKey = registryKey;
      myLogger = logger;
      myContainer = container;
    }

    public TInterface GetInstance()
    {
      var on = bool.TryParse(Environment.GetEnvironmentVariable(myRegistryKey), out var value) && value;
      myLogger.Verbose($"Registry key {myRegistryKey} is {(on ? "on" : "off")}");
      return on ? (TInterface)myContainer.GetComponent(typeof(TOn)) : (TInterface)myContainer.GetComponent(typeof(TOff));
    }
  }
}
