/*
 * Options page, placed under the Rider options page, where the user picks the SSDT location that
 * the SQL project worker starts from. The choices come from the startup places the provider finds.
 * When there are none, the page shows only a warning and no editable option. Otherwise it shows a
 * header, a caption and a combo box bound to SqlProjSettings.SsdtLocation. Its items are built
 * from the startup places and shown by their primary path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Worker.StartupPlace.Models;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.IDE.UI.Extensions;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Options
{
  
  [OptionsPage(PID,
    "SqlProj",
    null,
    ParentId = "RiderOptionsPage",
    NameResourceType = typeof(Strings),
    NameResourceName = nameof(Strings.SqlProjOptionPageTitle)
    )]
  internal class RiderSqlProjOptionsPage : BeSimpleOptionsPage
  {
    private const string PID = "RiderSqlProjOptionsPage";
    private readonly IconHostBase myIconHost;

    public RiderSqlProjOptionsPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, IconHostBase iconHost,
      SqlProjWorkerPossibleStartupPlacesProvider sqlProjWorkerStartupPlacesProvider)
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext, false)
    {
      myIconHost = iconHost;
      var startupPlaces = sqlProjWorkerStartupPlacesProvider.GetPossibleWorkerStartupPlaces();
      // With no startup places the constructor returns early, so the combo box is never created
      // and AddComboBox never receives an empty list.
      if (startupPlaces.Count <= 0)
      {
        AddWarningText(Strings.SsdtIsNotInstalled_Text);
        return;
      }
     
      AddHeader(Strings.SqlProjects_Tools_Header_Text);
      AddText(Strings.SqlProjectsSsdtFolder_Text_Text, BeFontSize.Normal);
      AddComboBox(s => s.SsdtLocation, startupPlaces);
    }

    

    private void AddWarningText(string text)
    {
      // The warning icon keeps a fixed size next to its label, and the row is not allowed to
      // shrink.
      AddControl(BeControls.GetGrid()
            .AddElement(BeControls.GetBeIcon(CommonThemedIcons.Warning.Id,myIconHost), BeSizingType.Fixed)
            .AddElement(text.GetBeLabel()), allowShrink: false);
    }
    private void AddComboBox(
      System.Linq.Expressions.Expression<Func<SqlProjSettings, SsdtLocation>> setting,
      IReadOnlyCollection<SqlProjWorkerStartupPlace> defaultValues)
    {
      // This list is captured by the display and value-mapping lambdas below, so both see the same
      // items.
      var predefinedValues = new List<SsdtLocation>(defaultValues.Count);
      predefinedValues.AddRange(defaultValues.Select(CreateSsdtLocation));

      // The last lambda maps the stored setting onto the list. A location whose primary path
      // matches an item is kept, because equality compares PrimaryPath only. Anything else shows
      // as the first item, so a previously chosen folder that is no longer found falls back to the
      // first detected place.
      AddComboOption(setting, predefinedValues, q => new RichText(q.PrimaryPath),
        location => predefinedValues.Contains(location) ? location : predefinedValues.FirstOrDefault());
    }

    /// <summary>
    /// Stores the paths as full path strings, the form the XML-serialized setting holds.
    /// </summary>
    private static SsdtLocation CreateSsdtLocation(SqlProjWorkerStartupPlace startupPlace)
    {
      return new SsdtLocation
      {
        PrimaryPath = startupPlace.PrimaryPath.FullPath,
        SecondaryPaths = startupPlace.SecondaryPaths.Select(x => x.FullPath).ToList()
      };
    }
  }
}
