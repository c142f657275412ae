/*
 * Supplies the Rider variant of the create-unit-test dialog. The factory takes the same services
 * as the base factory and declares that it hides the base implementation. On Create it builds a
 * RiderCreateUnitTestDialogViewModel from the fields the base class keeps, plus the dispatcher
 * taken from the shell locks. The view model passes every dependency to the base view model. It
 * then sets FileTemplateNotification to an informational notice saying the file template can be
 * edited and where.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Infra;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.BindableLinq;
using JetBrains.Application.UI.BindableLinq.Interfaces;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Help.HelpSystem;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Finish;
using JetBrains.MelbeTra.Feature.Services.Navigation.Requests;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.ReferenceHandling;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Dialog;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Placement;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.References;
using JetBrains.MelbeTra.UnitTestFramework.Features.TestLinker.CreateTest.Templates;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.MelbeTra.UnitTestFramework.Resources.Icons;
using JetBrains.Threading;
using JetBrains.UI.Design;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Features.CreateTest
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  internal class RiderCreateUnitTestDialogFactory : CreateUnitTestDialogFactory, IHideImplementation<CreateUnitTestDialogFactory>
  {
    /// <summary>
    /// Every dependency goes straight to the base constructor. Create later reads them back through
    /// the base class's my-prefixed fields.
    /// </summary>
    public RiderCreateUnitTestDialogFactory([NotNull] ISolution solution,
      [NotNull] IShellLocks locks,
      [NotNull] ISettingsStore settingsStore,
      [NotNull] IQueryProjectSupport queryProjectSupport,
      [NotNull] IUnitTestProviderManager unitTestProviderManager,
      [NotNull] ITestGenerationTemplatesProvider templatesProvider,
      [NotNull] ITestFrameworkReferenceExtractor referenceExtractor,
      [NotNull] ICommonFileDialogs commonFileDialogs,
      [NotNull] IAssemblyInfoDatabase assemblyInfoDatabase,
      [NotNull] IEnumerable<ITestMethodGenerator> methodGenerators) :
      base(solution, locks, settingsStore, queryProjectSupport, unitTestProviderManager, templatesProvider,
      referenceExtractor, commonFileDialogs, assemblyInfoDatabase, methodGenerators)
    {
    }

    public override ICreateUnitTestDialog Create(Lifetime lifetime, ITestClassGenerationContext ctx)
    {
      // The read lock is held only while the view model is being constructed, and the cookie is
      // disposed as soon as the constructor returns. The view model takes the templates provider
      // before the provider manager, unlike this factory's constructor, so keep that order when
      // adding or moving arguments.
      using (ReadLockCookie.Create())
        return new RiderCreateUnitTestDialogViewModel(lifetime, ctx,
          mySolution, mySettingsStore, myQueryProjectSupport, myTemplatesProvider, myUnitTestProviderManager,
          myReferenceExtractor, myCommonFileDialogs, myAssemblyInfoDatabase, myLocks.Dispatcher, myMethodGenerators);
    }
  }

  public class RiderCreateUnitTestDialogViewModel : CreateUnitTestDialogViewModel
  {
    public RiderCreateUnitTestDialogViewModel(Lifetime lifetime,
      [NotNull] ITestClassGenerationContext ctx, [NotNull] ISolution solution,
      [NotNull] ISettingsStore settingsStore, [NotNull] IQueryProjectSupport queryProjectSupport,
      [NotNull] ITestGenerationTemplatesProvider templatesProvider,
      [NotNull] IUnitTestProviderManager unitTestProviderManager,
      [NotNull] ITestFrameworkReferenceExtractor frameworkExtractor,
      [NotNull] ICommonFileDialogs commonFileDialogs, [NotNull] IAssemblyInfoDatabase assemblyInfoDatabase,
      [NotNull] JetDispatcher dispatcher,
      [NotNull] IEnumerable<ITestMethodGenerator> methodGenerators) :
      base(lifetime, ctx, solution, settingsStore, queryProjectSupport, templatesProvider, unitTestProviderManager,
      frameworkExtractor, commonFileDialogs, assemblyInfoDatabase, dispatcher, methodGenerators)
    {
      // The notice joins two rich text pieces with +: the general message in default style and the
      // editor location in opaque dark grey (RGBA 64, 64, 64, 255). This assignment runs after the
      // base constructor, so it is the value the property holds once construction finishes.
      FileTemplateNotification = new BindableProperty<INotification>(new Notification(
        Rider.Model.UIAutomation.BeNotificationType.Information,
        DesignSystemIcons.InformationIcons16.Id, new RichText(
          Resources.Strings.GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text) +
        new RichText(
          Resources.Strings.GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_EditorLocation,
          new TextStyle(JetRgbaColor.FromRgba(64, 64, 64, 255)))));
    }
  }
}
