/*
 * Exposes the code annotations options page to the frontend as an RdCodeAnnotationsPage built from
 * the page's view model. Convert copies the display texts and namespace list into the model and
 * wires each editable value to the view model for the given lifetime. The default namespace and
 * propagation flags sync in both directions, the internal and conditional flags are seeded from
 * the view model and then only written back to it, and two frontend signals run view model
 * commands. ConvertOption builds one entry per annotation namespace and binds its enabled flag.
 */
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel;
using JetBrains.Rider.Model;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.Inspections
{
  [ShellComponent]
  public class CodeAnnotationsPageConverter : IOptionPageConverter
  {
    /// <summary>
    /// Turns view model icon ids into icon values the frontend model can carry, in ConvertOption.
    /// </summary>
    private readonly IconHostBase myIconHost;
    public CodeAnnotationsPageConverter(IconHostBase iconHost)
    {
      myIconHost = iconHost;
    }
    
    public int Priority => 0;

    public bool IsApplicable(IOptionsPage page)
    {
      return page is CodeAnnotationsPage;
    }

    /// <summary>
    /// Returns null for pages that are not CodeAnnotationsPage; every binding made here ends with
    /// the lifetime.
    /// </summary>
    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var annotationsPage = page as CodeAnnotationsPage;
      if (annotationsPage == null)
        return null;
      // Relies on the page being a SimpleOptionsPage whose first option entity is a CustomOption
      // automated by the view model; any other shape throws InvalidCastException.
      var viewModel = (CodeAnnotationsPageViewModel)((CustomOption)((SimpleOptionsPage)annotationsPage).OptionEntities[0]).Automation;

      var model = new RdCodeAnnotationsPage(viewModel.GeneralAnnotationsText.ToModelRichText(),
        viewModel.AnnotationPackageText,
        viewModel.AnnotationSourceText,
        viewModel.CustomNamespaceText.ToModelRichText(),
        viewModel.CopyAnnotationsText,
        viewModel.PropagateAnnotationsText,
        "".NON_LOCALIZABLE().ToModelRichText(),
        viewModel.DefaultAnnotationNamespaceText,
        viewModel.AnnotationNamespaceNames.ToList(),
        viewModel.AnnotationNamespaces.ToList(it => ConvertOption(lifetime, it)));

      viewModel.DefaultAnnotationNamespaceProperty.BindTwoWay(lifetime, model.SelectedDefaultNamespace);
      viewModel.PropagateAnnotationsProperty.BindTwoWay(lifetime, model.PropagateAnnotations);
      
      // The value is seeded first so the frontend starts with the current setting, after which
      // frontend changes are pushed back to the view model.
      model.MakeInternal.Value = viewModel.MakeAnnotationsInternal;
      model.MakeInternal.Advise(lifetime, b => viewModel.MakeAnnotationsInternal = b);

      model.MakeConditional.Value = viewModel.MakeAnnotationsConditional;
      model.MakeConditional.Advise(lifetime, b => viewModel.MakeAnnotationsConditional = b);

      // Signal payloads are ignored; each fire runs the command once.
      model.CopyCode.Advise(lifetime, _ => viewModel.CopyCommand.Execute(null));
      model.GotoPackage.Advise(lifetime, _ => viewModel.ShowPackageCommand.Execute(null));
      
      return model;
    }
    
    private RdCodeAnnotationsNamespace ConvertOption(Lifetime lifetime, AnnotationNamespaceViewModel model)
    {
      // Each namespace entry gets its label as rich text and its icon mapped through the icon
      // host; its enabled state then syncs both ways.
      var ns = new RdCodeAnnotationsNamespace(model.Name.TODO().ToModelRichText(), myIconHost.Transform(model.IconId));
      model.IsEnabled.BindTwoWay(lifetime, ns.IsEnabled);
      return ns;
    }
  }
}
