/*
 * The view model for Rider's create-unit-test dialog. It reuses all base behaviour and only sets
 * the file template notification. Every constructor argument goes straight to the base view model.
 * Afterwards FileTemplateNotification is given a bindable property holding one informational
 * notification, which the dialog view later shows in a notification row.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Infra;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Threading;
using JetBrains.UI.Design;
using JetBrains.UI.RichText;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.UnitTesting.CreateTest
{
  public class RiderCreateUnitTestDialogViewModel : CreateUnitTestDialogViewModel
  {
    public RiderCreateUnitTestDialogViewModel(Lifetime lifetime, [NotNull] ITestClassGenerationContext ctx,
      [NotNull] ISolution solution, [NotNull] ISettingsStore settingsStore,
      [NotNull] IQueryProjectSupport queryProjectSupport, [NotNull] ITestGenerationTemplatesProvider templatesProvider,
      [NotNull] IUnitTestProviderManager unitTestProviderManager,
      [NotNull] ITestFrameworkReferenceExtractor frameworkExtractor,
      [NotNull] ICommonFileDialogs commonFileDialogs, [NotNull] IAssemblyInfoDatabase assemblyInfoDatabase,
      [NotNull] JetDispatcher dispatcher, [NotNull] IEnumerable<ITestMethodGenerator> methodGenerators)
      : base(lifetime, ctx, solution, settingsStore, queryProjectSupport, templatesProvider, unitTestProviderManager, frameworkExtractor, commonFileDialogs, assemblyInfoDatabase, dispatcher, methodGenerators)
    {
      // This runs after the base constructor, so this is the value the property holds when
      // construction returns. The text joins two resource strings with +: the first uses the
      // default style and the second uses an opaque dark grey foreground (RGB 64,64,64, alpha 255)
      // with a default background colour.
      FileTemplateNotification =
        new BindableProperty<INotification>(
          new Notification(BeNotificationType.Info,
            DesignSystemIcons.InformationIcons16.Id,
            new RichText(Strings.GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text) +
            new RichText(Strings.GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_EditorLocation,
              new TextStyle(JetRgbaColor.FromRgba(64, 64, 64, 255), default(JetRgbaColor))))
         );
    }
  }
}
