/*
 * Records, as a usage statistics event, which project template was expanded, reducing every
 * template id to either an entry of a fixed allowlist or the placeholder "third.party". The
 * constructor registers one event group with a single event, whose id field accepts only allowlist
 * entries and whose version field accepts "None" or a dotted version string. LogTemplateExpanded
 * first looks the id up as it is. Failing that, it peels off trailing dot-separated segments that
 * look like version numbers and retries the shorter id, so an id with a version appended can still
 * be reported under its base name together with that version. GetGroup hands the registered group
 * to the statistics framework.
 */
using System.Linq;
using JetBrains.UsageStatistics.FUS.Collectors;
using JetBrains.UsageStatistics.FUS.EventLog;
using JetBrains.UsageStatistics.FUS.EventLog.Events;
using JetBrains.UsageStatistics.FUS.EventLog.Fus;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates.MsBuild
{
  /// <summary>
  /// Event counter collector whose only state is the group, its one registered event, the allowlist
  /// and the compiled version pattern.
  /// </summary>
  [CounterUsagesCollector]
  public class ProjectTemplatesUsagesCollector : CounterUsagesCollector
  {
    /// <summary>
    /// Created once in the constructor and returned by GetGroup; the expanded event is registered
    /// on it.
    /// </summary>
    private readonly EventLogGroup myGroup;
    /// <summary>
    /// Template ids that may be reported as they are; any other id is reported as "third.party".
    /// That placeholder is itself an entry, so the fallback value also passes the id field's check.
    /// </summary>
    public JetHashSet<string> AllowedTemplates = new JetHashSet<string>
    {
      "third.party",
      ".NetApp",
      ".NetConsoleApp",
      ".NetCoreConsoleApp",
      ".NetCoreLibrary",
      "AWS.AspNetCoreWebApp.CSharp",
      "AWS.Lambda.EmptyLambda.1.CSharp",
      "AWS.Lambda.Function.CustomRuntimeFunction.CSharp",
      "AWS.Lambda.Function.CustomRuntimeFunction.FSharp",
      "AWS.Lambda.Function.DetectImageLabels.CSharp",
      "AWS.Lambda.Function.DetectImageLabels.FSharp",
      "AWS.Lambda.Function.Empty.CSharp",
      "AWS.Lambda.Function.Empty.FSharp",
      "AWS.Lambda.Function.Image.Empty.CSharp",
      "AWS.Lambda.Function.Image.Empty.FSharp",
      "AWS.Lambda.Function.LexBookTripSample.CSharp",
      "AWS.Lambda.Function.OrderFlowersChatbot.CSharp",
      "AWS.Lambda.Function.SimpleApplicationLoadBalancerFunction.CSharp",
      "AWS.Lambda.Serverless.AspNetCore30WebAPI.CSharp",
      "AWS.Lambda.Serverless.AspNetCoreWebAPI.CSharp",
      "AWS.Lambda.Serverless.AspNetCoreWebAPI.FSharp",
      "AWS.Lambda.Serverless.AspNetCoreWebApp.CSharp",
      "AWS.Lambda.Serverless.DetectImageLabels.CSharp",
      "AWS.Lambda.Serverless.DynamoDBBlogAPI.CSharp",
      "AWS.Lambda.Serverless.Empty.CSharp",
      "AWS.Lambda.Serverless.Empty.FSharp",
      "AWS.Lambda.Serverless.Giraffe.FSharp",
      "AWS.Lambda.Serverless.Image.AspNetCoreWebAPI.CSharp",
      "AWS.Lambda.Serverless.Image.AspNetCoreWebAPI.FSharp",
      "AWS.Lambda.Serverless.Image.Empty.CSharp",
      "AWS.Lambda.Serverless.Image.Empty.FSharp",
      "AWS.Lambda.Serverless.StepFunctionsHelloWorld.CSharp",
      "AWS.Lambda.Serverless.StepFunctionsHelloWorld.FSharp",
      "AWS.Lambda.Serverless.WebSocketAPI.CSharp",
      "AWS.Lambda.Simple.DynamoDB.CSharp",
      "AWS.Lambda.Simple.DynamoDB.FSharp",
      "AWS.Lambda.Simple.Kinesis.CSharp",
      "AWS.Lambda.Simple.KinesisFirehose.CSharp",
      "AWS.Lambda.Simple.S3.CSharp",
      "AWS.Lambda.Simple.S3.FSharp",
      "AWS.Lambda.Simple.SNS.CSharp",
      "AWS.Lambda.Simple.SQS.CSharp",
      "AWS.Serverless.Simple.S3.CSharp",
      "AWS.Serverless.Simple.S3.FSharp",
      "AspNetCore.AdminLte3",
      "AspNetCore.Angular",
      "AspNetCore.Template",
      "AspNetCore.Vue.TypeScript.Template",
      "AspNetCoreHero.Boilerplate",
      "Avalonia.App",
      "Avalonia.App.FSharp",
      "Avalonia.App.Mvvm",
      "Avalonia.App.Mvvm.FSharp",
      "Avalonia.FuncUI.BasicTemplate",
      "Avalonia.FuncUI.FullTemplate",
      "Avalonia.FuncUI.QuickStart",
      "JetBrains.Android.BindingsLibrary.CSharp",
      "JetBrains.Android.BlankApp.CSharp",
      "JetBrains.Android.Library.CSharp",
      "JetBrains.Android.UnitTest.CSharp",
      "JetBrains.Android.WearApp.CSharp",
      "JetBrains.Common.Console.CSharp",
      "JetBrains.Common.Console.Cpp",
      "JetBrains.Common.Console.FSharp",
      "JetBrains.Common.Console.VB",
      "JetBrains.Common.Empty.CSharp",
      "JetBrains.Common.Empty.VB",
      "JetBrains.Common.Library.CSharp",
      "JetBrains.Common.Library.Cpp.Dynamic",
      "JetBrains.Common.Library.Cpp.Static",
      "JetBrains.Common.Library.FSharp",
      "JetBrains.Common.Library.VB",
      "JetBrains.Common.Shared.CSharp",
      "JetBrains.Common.Unity.Library.CSharp",
      "JetBrains.CrossPlatform.Xamarin.Forms.Library",
      "JetBrains.CrossPlatform.Xamarin.UITest.CSharp",
      "JetBrains.Desktop.UWP.CSharp",
      "JetBrains.Desktop.WPF.CSharp",
      "JetBrains.Desktop.WinForms.CSharp",
      "JetBrains.Desktop.WinForms.CSharp -- FILL",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.BlankApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.BlankApplicationMVVM",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.DashboardDesignerApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.DashboardViewerApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.FluentDesignApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.GridBasedUI",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.GridBasedUIOffice365",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.MapApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.PdfViewerApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.RibbonBasedApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.SchedulingApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.SpreadsheetApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.TabbedUIApplicationMVVM",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.TileApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.ToolbarBasedApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-HybridUI-BusinessObject",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-HybridUI-BusinessObjectCollection",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-HybridUI-Navigation",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-Outlook-BusinessObject",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-Outlook-BusinessObjectCollection",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-Outlook-Navigation",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-TabbedMDI-BusinessObject",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-TabbedMDI-BusinessObjectCollection",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.UIReadyForm-TabbedMDI-Navigation",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.WindowsUI.BlankApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.WizardApplication",
      "JetBrains.Desktop.WinForms.CSharp.DevExpress.WordProcessingApplication",
      "JetBrains.IOS.App.CSharp",
      "JetBrains.IOS.BindingsLibrary.CSharp",
      "JetBrains.IOS.ClassLibrary.CSharp",
      "JetBrains.IOS.UnitTest.CSharp",
      "JetBrains.MacOS.App.CSharp",
      "JetBrains.MacOS.App.FSharp",
      "JetBrains.MacOS.BindingsLibrary.CSharp",
      "JetBrains.MacOS.ClassLibrary.CSharp",
      "JetBrains.MacOS.ClassLibrary.FSharp",
      "JetBrains.Portable.Library",
      "JetBrains.MelbeTra.SamplePlugin",
      "JetBrains.Test.Google.Cpp",
      "JetBrains.Test.NUnit.CSharp",
      "JetBrains.Test.XUnit.CSharp",
      "JetBrains.TvOS.App.CSharp",
      "JetBrains.TvOS.BindingsLibrary.CSharp",
      "JetBrains.TvOS.ClassLibrary.CSharp",
      "JetBrains.Web.MVC.CSharp",
      "JetBrains.Xamarin.Forms.PCL.App",
      "JetBrains.Xamarin.Forms.Shared.App",
      "JetBrains.Xamarin.Forms.Standard.App",
      "JetBrains.Xamarin.Native.PCL.App",
      "JetBrains.Xamarin.Native.Shared.App",
      "JetBrains.Xamarin.WatchOS.App",
      "Microsoft.Android.AndroidApp",
      "Microsoft.Android.AndroidLib",
      "Microsoft.AspNetCore.SpaTemplates.Aurelia.CSharp",
      "Microsoft.AspNetCore.SpaTemplates.Knockout.CSharp",
      "Microsoft.AspNetCore.SpaTemplates.SPARieder.csharp",
      "Microsoft.AspNetCore.SpaTemplates.Vue.CSharp",
      "Microsoft.AzureFunctions.ProjectTemplate.CSharp",
      "Microsoft.AzureFunctions.ProjectTemplate.CSharp.Isolated",
      "Microsoft.AzureFunctions.ProjectTemplate.FSharp",
      "Microsoft.BotFramework.CSharp.CoreBot",
      "Microsoft.BotFramework.CSharp.EchoBot",
      "Microsoft.BotFramework.CSharp.EmptyBot",
      "Microsoft.Common.App.CSharp",
      "Microsoft.Common.Console.CSharp",
      "Microsoft.Common.Console.FSharp",
      "Microsoft.Common.Console.QSharp",
      "Microsoft.Common.Console.QSharp.Honeywell",
      "Microsoft.Common.Console.VisualBasic",
      "Microsoft.Common.Library.CSharp",
      "Microsoft.Common.Library.FSharp",
      "Microsoft.Common.Library.QSharp",
      "Microsoft.Common.Library.VisualBasic",
      "Microsoft.Common.WPF",
      "Microsoft.Common.WPF.Control.CSharp",
      "Microsoft.Common.WPF.Control.VisualBasic",
      "Microsoft.Common.WPF.CustomControl.CSharp",
      "Microsoft.Common.WPF.CustomControl.VisualBasic",
      "Microsoft.Common.WPF.Library.CSharp",
      "Microsoft.Common.WPF.Library.VisualBasic",
      "Microsoft.Common.WPF.VisualBasic",
      "Microsoft.Common.WinForms",
      "Microsoft.Common.WinForms.CSharp",
      "Microsoft.Common.WinForms.ControlLibrary.CSharp",
      "Microsoft.Common.WinForms.ControlLibrary.VisualBasic",
      "Microsoft.Common.WinForms.Library.CSharp",
      "Microsoft.Common.WinForms.Library.VisualBasic",
      "Microsoft.Common.WinForms.VisualBasic",
      "Microsoft.DotNet.Web.Spa.ProjectTemplates.Angular.CSharp",
      "Microsoft.DotNet.Web.Spa.ProjectTemplates.React.CSharp",
      "Microsoft.DotNet.Web.Spa.ProjectTemplates.React.CSharp",
      "Microsoft.DotNet.Web.Spa.ProjectTemplates.ReactRedux.CSharp",
      "Microsoft.Grpc.Service.CSharp",
      "Microsoft.Identity.Web.Blazor.Server.CSharp",
      "Microsoft.Identity.Web.Mvc.CSharp",
      "Microsoft.Identity.Web.RazorPages.CSharp",
      "Microsoft.Identity.Web.WebApi2.CSharp",
      "Microsoft.MacCatalyst.MacCatalystApp",
      "Microsoft.Maui.BlazorApp",
      "Microsoft.Maui.MauiApp",
      "Microsoft.Maui.MauiLib",
      "Microsoft.Maui.SingleProject",
      "Microsoft.MobileBlazorBindings.App.CSharp",
      "Microsoft.MobileBlazorBindings.HybridApp.CSharp",
      "Microsoft.PowerShell.Standard.Module.Template",
      "Microsoft.Test.MSTest.CSharp",
      "Microsoft.Test.MSTest.VisualBasic",
      "Microsoft.Test.xUnit.CSharp",
      "Microsoft.Test.xUnit.CSharp",
      "Microsoft.Test.xUnit.FSharp",
      "Microsoft.Test.xUnit.VisualBasic",
      "Microsoft.Web.Blazor.Hosted.CSharp",
      "Microsoft.Web.Blazor.Library.CSharp",
      "Microsoft.Web.Blazor.Server.CSharp",
      "Microsoft.Web.Blazor.ServerSide.CSharp",
      "Microsoft.Web.Blazor.Standalone.CSharp",
      "Microsoft.Web.Blazor.Wasm.CSharp",
      "Microsoft.Web.Blazor.Wasm.CSharp",
      "Microsoft.Web.Blazor.Wasm2.CSharp",
      "Microsoft.Web.Empty.CSharp",
      "Microsoft.Web.Empty.FSharp",
      "Microsoft.Web.Mvc.CSharp",
      "Microsoft.Web.Mvc.FSharp",
      "Microsoft.Web.Razor.Library.CSharp",
      "Microsoft.Web.RazorComponents.CSharp",
      "Microsoft.Web.RazorPages.CSharp",
      "Microsoft.Web.WebApi.CSharp",
      "Microsoft.Web.WebApi.FSharp",
      "Microsoft.Worker.Empty.CSharp",
      "Microsoft.Worker.Empty.FSharp",
      "Microsoft.iOS.iOSApp",
      "Microsoft.iOS.iOSLib",
      "Microsoft.macOS.macOSApp",
      "Microsoft.tvOS.tvOSApp",
      "MonoGame.Application.Android.CSharp",
      "MonoGame.Application.Bridge.CSharp",
      "MonoGame.Application.DesktopGL.CSharp",
      "MonoGame.Application.DesktopGL.FSharp",
      "MonoGame.Application.UWP.CoreApp.CSharp",
      "MonoGame.Application.UWP.XAML.CSharp",
      "MonoGame.Application.WindowsDX.CSharp",
      "MonoGame.Application.iOS.CSharp",
      "MonoGame.BlankApp.Android.CSharp",
      "MonoGame.BlankApp.CSharp",
      "MonoGame.BlankApp.DesktopGL.CSharp",
      "MonoGame.BlankApp.MacOS.CSharp",
      "MonoGame.BlankApp.NetStandard.CSharp",
      "MonoGame.BlankApp.Portable.CSharp",
      "MonoGame.BlankApp.Shared.CSharp",
      "MonoGame.BlankApp.UWP.CSharp",
      "MonoGame.BlankApp.Windows.CSharp",
      "MonoGame.BlankApp.iOS.CSharp",
      "MonoGame.Deprecated.CSharp",
      "MonoGame.DesktopGL.CSharp",
      "MonoGame.Library.NetStandard.CSharp",
      "MonoGame.Library.Pipeline.Extension.CSharp",
      "MonoGame.Library.Shared.CSharp",
      "MonoGame.Pipeline.Extension.CSharp",
      "NUnit3.DotNetNew.Template.CSharp",
      "NUnit3.DotNetNew.Template.FSharp",
      "NUnit3.DotNetNew.Template.VisualBasic",
      "OrchardCore.Templates.Cms.Module",
      "OrchardCore.Templates.Cms.Web",
      "OrchardCore.Templates.Module",
      "OrchardCore.Templates.Mvc.Module",
      "OrchardCore.Templates.Mvc.Web",
      "OrchardCore.Templates.Theme"
    };

    /// <summary>
    /// Two string fields, template id first and version second; LogTemplateExpanded passes its
    /// values in the same order.
    /// </summary>
    private readonly EventId2<string, string> myExpandedEvent;

    /// <summary>
    /// Field initializers, including AllowedTemplates and myRegex, run before this body, so the
    /// allowlist is already filled when it is turned into the id field's value list.
    /// </summary>
    public ProjectTemplatesUsagesCollector(FeatureUsageLogger featureUsageLogger)
    {
      myGroup = new EventLogGroup("rider.project.templates", "Rider Project Templates", 1, featureUsageLogger);
      // The id field takes a list copy of AllowedTemplates made here, while LogTemplateExpanded
      // checks the set itself. The version field accepts the literal "None" or the version
      // pattern, the two kinds of value the logging method can send.
      myExpandedEvent = myGroup.RegisterEvent<string, string>("expanded", "Expanded",
        (EventField<string>)EventFields.String("id", "Template ID", AllowedTemplates.ToList()),
        (EventField<string>)EventFields.StringValidatedByInlineRegexp("version", "Version", "None|" + ourVersionRegexp));
    }

    /// <summary>
    /// Logs the raw id only when it is an allowlist entry: the result is an exact entry with
    /// "None", a base entry with a matched version suffix, or "third.party" with "None". Example:
    /// "Microsoft.Web.Mvc.CSharp.1.2" misses the set. The first pass splits off "2", which matches,
    /// but "Microsoft.Web.Mvc.CSharp.1" is not listed. The second pass splits off "1.2", which
    /// matches, and "Microsoft.Web.Mvc.CSharp" is listed, so that id is logged with version "1.2".
    /// </summary>
    public void LogTemplateExpanded(string templateId)
    {
      // Defaults kept when nothing matches, for example for "My.Custom.Template", whose suffix
      // "Template" fails the version pattern on the first pass.
      string eventId = "third.party";
      string eventVersion = "None";

      // An exact hit keeps the version "None" even if the id happens to end in digits.
      if (AllowedTemplates.Contains(templateId))
      {
        eventId = templateId;
      }
      else
      {
        // In case the template is not directly available we will try checking against truncated id with valid version suffix.

        var end = templateId.Length - 1;
        // Counts trims that looked like versions but did not yield a listed base id; end marks the
        // last character still searched for a dot and moves left each pass.
        var dotCount = 0;
        while (dotCount < MAX_SUPPORTED_VERSION_COMPONENTS && end > 0)
        {
          // Searching backwards from end finds the dot just left of the previous one, so the
          // suffix grows by one component each pass.
          var idxOfDot = templateId.LastIndexOf('.', end);
          // No dot left means there is no shorter id to try.
          if (idxOfDot == -1)
          {
            break;
          }

          // The candidate is everything before the dot, and the suffix always runs to the end of
          // the whole id, not just to the previous dot.
          var templateIdCandidate = templateId.Substring(0, idxOfDot);
          var versionSuffixCandidate = templateId.Substring(idxOfDot + 1);

          // myRegex is anchored at both ends, so the whole suffix must be runs of digits or 'x'
          // separated by single dots, such as "2", "1.0" or "3.x"; a trailing dot fails.
          if (myRegex.IsMatch(versionSuffixCandidate))
          {
            // A version-like suffix alone is not enough; the remaining id must still be an
            // allowlist entry.
            if (AllowedTemplates.Contains(templateIdCandidate))
            {
              eventId = templateIdCandidate;
              eventVersion = versionSuffixCandidate;
              break;
            }

            ++dotCount;
            // The next LastIndexOf then finds an earlier dot; if this dot was at index 0, end
            // becomes -1 and the loop stops.
            end = idxOfDot - 1;
          }
          else
          {
            // Longer suffixes would end with this failing one and so would fail the anchored
            // pattern too, making further passes useless.
            break;
          }
        }
      }

      // Exactly one event is logged per call, whichever branch chose the values.
      myExpandedEvent.Log(eventId, eventVersion);
    }

    /// <summary>
    /// Returns the group built in the constructor, which carries the expanded event.
    /// </summary>
    public override EventLogGroup GetGroup()
      => myGroup;

    // SemVer (https://semver.org/) can have up to 3 version components
    const int MAX_SUPPORTED_VERSION_COMPONENTS = 3;

    // https://stackoverflow.com/a/15875500
    private const string ourVersionRegexp = "(((\\d|x)+\\.?)*(\\d|x)+)";

    /// <summary>
    /// Compiled once per collector; the version field registered in the constructor uses the same
    /// pattern without these anchors, combined with "None".
    /// </summary>
    private readonly System.Text.RegularExpressions.Regex
      myRegex = new System.Text.RegularExpressions.Regex("^" + ourVersionRegexp + "$");
  }
}
