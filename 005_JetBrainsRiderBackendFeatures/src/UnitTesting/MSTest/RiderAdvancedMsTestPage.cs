/*
 * Adds an MSTest options page, nested as a child of the MSTest page, where the user picks the
 * Visual Studio folder that running MSTest tests depends on. Controls are added only when running
 * under Windows; on other platforms this constructor adds none. The folder chooser is bound to
 * RiderUnitTestMsTestOptions.VisualStudioRootFolder. It offers the install folders of the Visual
 * Studio instances found on the machine as suggestions.
 */
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Options;
using JetBrains.IDE.UI.Options.Specialized;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Resources;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;
using JetBrains.Util.DataStructures.Collections;
using JetBrains.Util.DevEnv;

namespace JetBrains.Rider.Backend.Features.UnitTesting.MSTest
{
  [OptionsPage(PID, "MSTest", typeof(UnitTestingThemedIcons.Mstest), 
    ParentId = "MSTest", NestingType = OptionPageNestingType.CHILD_PAGE,
    IsAlignedWithParent = true, NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.MSTestOptionPageTitle))]
  // MelbeTra disable once InconsistentNaming
  public class RiderAdvancedMsTestPage : BeSimpleOptionsPage
  {
    private readonly IconHostBase myIconHostBase;
    private readonly ICommonFileDialogs myCommonFileDialogs;
    /// <summary>
    /// Page id used in the OptionsPage attribute above.
    /// </summary>
    private const string PID = "Rider.MSTest";

    public RiderAdvancedMsTestPage(
      Lifetime lifetime, 
      OptionsDialog.OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext,
      IconHostBase iconHostBase,
      ICommonFileDialogs commonFileDialogs) : base(lifetime, optionsPageContext, optionsSettingsSmartContext)
    {
      // Both fields must be assigned before AddMsTestAndVsIntegrationControls runs, because the
      // folder chooser is built from them.
      myIconHostBase = iconHostBase;
      myCommonFileDialogs = commonFileDialogs; 
      if (PlatformUtil.IsRunningUnderWindows)
      {
        AddMsTestAndVsIntegrationControls();
      }
    }
    

    private void AddMsTestAndVsIntegrationControls()
    {
      AddHeader(Strings.MSTestAndVisualStudioIntegration_Header_Text);
      AddText(Strings.InOrderToRunMSTestTestsRiderNeedsTo_Text_Text);
      // A non-localizable empty text line that acts as a blank spacer between the two paragraphs.
      AddText("".NON_LOCALIZABLE());
      AddText(Strings.ChooseTheIDEFolderInsideTheVisualStudio_Text_Text);
      // The default value is FileSystemPath.Empty. The suggestion list holds InstallDir for each
      // instance that DevenvHostDiscovery.EnumInstalledVs reports.
      AddFolderChooserOption<RiderUnitTestMsTestOptions, string>(s => s.VisualStudioRootFolder, nameof(RiderUnitTestMsTestOptions.VisualStudioRootFolder), FileSystemPath.Empty, myIconHostBase, myCommonFileDialogs, DevenvHostDiscovery.EnumInstalledVs().Select<DevenvHostDiscovery.InstalledVs, FileSystemPath>(x => x.InstallDir).ToList());
    }
  }
}
