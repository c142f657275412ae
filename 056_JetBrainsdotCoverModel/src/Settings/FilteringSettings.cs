/*
 * Gives typed get and set access to two filtering strings kept under FilteringSettingsKey: the
 * excluded assemblies and the excluded attributes. The only state the class holds is the injected
 * settings store. Every method binds that store to the application-wide context anew, then reads
 * or writes a single entry through a lambda that names it, so no call depends on another having
 * run first.
 */
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.dotCover.Core.Util;
using JetBrains.dotCover.Model.Interface.Settings;

namespace JetBrains.dotCover.Model.Settings
{
  /// <summary>
  /// Created on demand by the shell component container and marked as usable from any thread; its
  /// only field is set once in the constructor.
  /// </summary>
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  internal class FilteringSettings : IFilteringSettings
  {
    private readonly ISettingsStore mySettingsStore;

    public FilteringSettings(ISettingsStore settingsStore)
    {
      mySettingsStore = settingsStore.AssertNotNull("settingsStore");
    }

    #region IReadOnlyFilteringSettings implementation

    public string GetExcludedAssembliesString()
    {
      var settingsWithTransient = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      var result = settingsWithTransient.GetValue((FilteringSettingsKey key) => key.ExcludedAssembliesString);
      return result;
    }

    public string GetExcludedAttributesString()
    {
      var settingsWithTransient = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      var result = settingsWithTransient.GetValue((FilteringSettingsKey key) => key.ExcludedAttributesString);
      return result;
    }

    #endregion

    #region IFilteringSettings implementation

    public void SetExcludedAssembliesString(string value)
    {
      var settingsWithTransient = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      settingsWithTransient.SetValue((FilteringSettingsKey key) => key.ExcludedAssembliesString, value);
    }

    public void SetExcludedAttributesString(string value)
    {
      var settingsWithTransient = mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide);
      settingsWithTransient.SetValue((FilteringSettingsKey key) => key.ExcludedAttributesString, value);
    }

    #endregion
  }
}
