/*
 * Builds the UI elements for archive pages: a header block for one archive, a directory picker
 * bound to an export path, and rich text that follows a property. The builders get the icon host,
 * and the picker also gets the file dialogs, from the shell's component container. The header's
 * date row comes from ProjectArchiveTools.GetPresentableCreationDate.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Commands;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.PathActions;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.Web.UIAutomation;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.UI.Validation;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives.Pages
{
  public static class ArchivesBeControlsFactory
  {
    public static BeGrid CreateArchiveControls(Lifetime lifetime, IProjectArchive archive)
    {
      var iconHost = Shell.Instance.GetComponent<IconHostBase>();
      // When the archive has no small package icon, the null-conditional passes null as the
      // label's icon.
      var nameLabel = archive.Name.NON_LOCALIZABLE().GetBeLabel(archive.SmallPackageIcon?.GetIcon(iconHost));
      nameLabel.Settings.FontSize.Value = BeFontSize.BIG;
      // Rows stack top to bottom: the name, the creation date text (for example the Today text
      // followed by a short time), and then a label with empty text.
      return BeControls.GetGrid(GridOrientation.Vertical)
        .AddElements(
          nameLabel,
          ProjectArchiveTools.GetPresentableCreationDate(archive).GetBeLabel(),
          string.Empty.NON_LOCALIZABLE().GetBeLabel());
    }

    public static BeGrid CreateExportPathControl(Lifetime lifetime, Property<string> exportPath)
    {
      var iconHost = Shell.Instance.GetComponent<IconHostBase>();
      var fileDialogs = Shell.Instance.GetComponent<ICommonFileDialogs>();

      // Typed or browsed values are written into exportPath, and browsing selects only
      // directories. All three rules report failures as errors, and the propagation mode shows the
      // first state that is not OK, or the first state when every rule passes.
      return BeControls.GetPathSelectionElement(
        new TextBoxPathSelectionActionData(exportPath,
          BeInvalidValuePropagation.FirstValidationStateWhichIsNotOkOrAlwaysFirst,
          options: BrowsePathOptions.Directory,
          validationRules: new[]
          {
            (BeSimplePathValidationRules.IsNotReadOnly, ValidationStates.Error),
            (BeSimplePathValidationRules.CanWrite, ValidationStates.Error),
            (BeSimplePathValidationRules.RootDirectoryExists, ValidationStates.Error),
          }),
        lifetime,
        iconHost,
        fileDialogs);
    }

    /// <summary>
    /// Rich text whose content follows the property: each value is run through converter and styled
    /// with style for as long as lifetime lasts.
    /// </summary>
    public static BeRichText GetRichText<T>(IProperty<T> description, Lifetime lifetime, 
      Func<T, string> converter,
      TextStyle style,
      [CanBeNull] IconModel icon = null, 
      bool wrap = false)
    {
      // Select maps each value of description to model rich text for as long as lifetime lasts, so
      // the control updates whenever the property changes.
      var be = BeCreationExtensions.GetBeRichText(IPropertyEx.Select(description, lifetime, "BeRichText.ConvertFromString",
        (_, s) => new RichText(converter(s), style).ToModelRichText()), lifetime, wrap);
      // Without an icon, the control's Icon property keeps the value it was created with.
      if (icon != null)
        be.Icon.Value = icon;
      return be;
    }
  }
}
