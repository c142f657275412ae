/*
 * Copies WinForms designer, IIS Express binary path and solution-builder view settings from the
 * bound settings store into `SettingsModel` properties. `AdviseOnExtraSettings` hands each of
 * these three settings key types to the base `AdviseOn`, together with the sync method for that
 * type. `SyncExtraSettings` runs the same three sync methods in one pass. Each sync method reads
 * its key from the store and assigns the model's `Value` properties; it does not write anything
 * back to the store.
 */
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Designer.WinForms.Settings;
using JetBrains.Rider.Backend.Features.Web.Options;
using JetBrains.Rider.Backend.Features.Web.WebServerPathFinders;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Dialog;
using JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype;

namespace JetBrains.Rider.Backend.Features.Settings.IdeaSettingsInterop
{
  [SolutionComponent]
  public class RiderExtraBackSettingsSynchronizer : RiderBackSettingsSynchronizer
  {
    public RiderExtraBackSettingsSynchronizer(Lifetime lifetime,
      [NotNull] ISolution solution,
      [NotNull] ISettingsStore settingsStore,
      [NotNull] SettingsModel settingsModel,
      [NotNull] ISettingsOptimization settingsOptimization,
      [NotNull] JetBrains.Application.Threading.IThreading threading)
      : base(lifetime, solution, settingsStore, settingsModel, settingsOptimization, threading)
    {
    }

    protected override void AdviseOnExtraSettings(Lifetime lifetime,
      ISettingsStore settingsStore,
      IContextBoundSettingsStoreLive boundSettingsStoreLive,
      JetBrains.Application.Threading.IThreading threading,
      ISettingsOptimization settingsOptimization,
      SettingsModel settingsModel)
    {
      // The callback gets only the model and the store, so this lambda captures
      // `settingsOptimization` for the designer sync.
      AdviseOn<WinFormsDesignerSettings>(lifetime, settingsStore, boundSettingsStoreLive, threading, settingsOptimization, settingsModel, (a, b) => { SyncDesignerSettingsWithIj(a, b, settingsOptimization); });
      // `SyncIisExpressSettings` already matches the two-argument callback shape, so it is passed
      // as a method group.
      AdviseOn<IisExpressSettings>(lifetime, settingsStore, boundSettingsStoreLive, threading, settingsOptimization, settingsModel, SyncIisExpressSettings);
      AdviseOn<SolBuilderDuoViewSettings>(lifetime, settingsStore, boundSettingsStoreLive, threading, settingsOptimization, settingsModel, (model, store) => { SyncSolBuilderDuoViewSettingsWithIj(model, store, settingsOptimization); });
    }

    private void SyncSolBuilderDuoViewSettingsWithIj(SettingsModel model, IContextBoundSettingsStoreLive store, ISettingsOptimization settingsOptimization)
    {
      // Reads the whole key in one call, so both fields below come from the same read.
      var viewSettings = store.GetKey<SolBuilderDuoViewSettings>(settingsOptimization);

      model.GetRiderSettingsModel().ShowFullPathsInConsole.Value = viewSettings.ShowFullPathsInConsole;
      // The store field and the model property have different names here; they are paired only by
      // this assignment.
      model.GetRiderSettingsModel().SolBuilderShowToolWindowWithoutSmartness.Value = viewSettings.ShowBuildProgressInToolWindowDumb;
    }

    protected override void SyncExtraSettings(SettingsModel settingsModel, IContextBoundSettingsStoreLive mapDelegate, ISettingsOptimization settingsOptimization)
    {
      // Same three syncs in the same order as the handlers above, so this pass and the handlers
      // write the same model properties.
      SyncDesignerSettingsWithIj(settingsModel, mapDelegate, settingsOptimization);
      SyncIisExpressSettings(settingsModel, mapDelegate);
      SyncSolBuilderDuoViewSettingsWithIj(settingsModel, mapDelegate, settingsOptimization);
    }

    private static void SyncDesignerSettingsWithIj(SettingsModel model, IContextBoundSettingsStoreLive store, ISettingsOptimization settingsOptimization)
    {
      var winFormsDesignerSettings = store.GetKey<WinFormsDesignerSettings>(settingsOptimization);
      model.WinFormsEnabled.Value = winFormsDesignerSettings.Enabled;
      model.ShowDesignerExceptions.Value = winFormsDesignerSettings.IsDesignerExceptionPopupActive;
    }

    private static void SyncIisExpressSettings(SettingsModel model, IContextBoundSettingsStoreLive store)
    {
      // Despite the `32` in its name, this object holds both the 32-bit and the 64-bit path.
      RdIisExpressSettings riderModel32 = model.GetRiderSettingsModel().IisExpress;
      // Each path is converted with `ToString`, so the model always receives a string, one per
      // `IisExpressKind`.
      riderModel32.BinaryPath32Bit.Value = store.GetIisExpressBinaryPath(IisExpressKind.Only32Bit).ToString();
      riderModel32.BinaryPath64Bit.Value = store.GetIisExpressBinaryPath(IisExpressKind.Only64Bit).ToString();
    }
  }
}
