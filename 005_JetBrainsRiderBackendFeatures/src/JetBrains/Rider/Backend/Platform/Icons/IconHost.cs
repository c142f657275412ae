/*
 * Converts icon identifiers into protocol IconModel objects for the frontend. IconHost.Transform
 * looks each id up in a 1024-slot cache and computes misses through IconSerializationVisitor,
 * which dispatches on the concrete IconId type and recurses into composite, rotated and effect
 * icons. TransformAsSvgBody renders a compiled icon in a light and a dark theme, converts both to
 * SVG and stores the pair as an image model per id in a concurrent dictionary. An internal menu
 * action runs a timing test that gathers icon ids from loaded assemblies and transforms them in
 * three passes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.Icons;
using JetBrains.Application.Icons.Animation;
using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.Application.Icons.EffectsOnIcons;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions.InternalMenu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Icons;
using JetBrains.Application.UI.Icons.ColorIcons;
using JetBrains.Application.UI.Icons.ComposedIcons;
using JetBrains.Application.UI.Icons.Shell;
using JetBrains.Application.UI.Icons.ToolWindowLocationIcons;
using JetBrains.Application.UI.Icons.Types.Context;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.MelbeTra.Feature.Services.SymbolIcons;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Icons;
using JetBrains.UI.Icons;
using JetBrains.UI.Icons.CompiledIcons;
using JetBrains.Util;
using JetBrains.Util.Caches;
using JetBrains.Util.Extension;
using JetBrains.Util.Icons;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Platform.Icons
{
  [ShellComponent]
  public class IconHost : IconHostBase
  {
    private readonly RdShellModel myShellModel;
    private readonly IconSerializationVisitor myIconSerializationVisitor;
    private readonly ILogger myLogger;
    /// <summary>
    /// Results are kept in a fixed 1024-slot cache, so an id whose entry is no longer held is
    /// simply recomputed by the visitor.
    /// </summary>
    private readonly DirectMappedCache<IconId, IconModel> myCache = new DirectMappedCache<IconId, IconModel>(1024);
    private readonly IconTheme myLightTheme;
    private readonly IconTheme myDarkTheme;
    /// <summary>
    /// Per-id SVG models live for the lifetime of the host; the performance test is the only code
    /// shown that clears them.
    /// </summary>
    private readonly ConcurrentDictionary<CompiledIconCsId, ImageIconModel> myExtractedSvgStrings = new ConcurrentDictionary<CompiledIconCsId, ImageIconModel>();
    private readonly IIconIdOwner2 myCompiledIconOwner;
    /// <summary>
    /// Incremented atomically in TransformAsSvgBody, so each wrapper gets a distinct identity
    /// starting at 1.
    /// </summary>
    private long mySvgIdentity;

    public IconHost(Lifetime lifetime,
      IShellLocks shellLocks,
      RdShellModel shellModel,
      IProtocol protocol,
      ILogger logger,
      CompiledIconCsIdOwner compiledIconOwner) : base(shellLocks, protocol)
    {
      // The light and dark themes select which variant of a compiled icon TryGetImage2 renders in
      // TransformAsSvgBody.
      this.myLightTheme = IconTheme.FromAspectsUnsorted(new[]
      {
        PsiSymbolIconThemeAspect.SymbolsVs11Gray,
        GenericIconThemeAspect.Gray,
        new IconThemeAspect("Rider", 2, "RiderLight")
      });
      this.myDarkTheme = IconTheme.FromAspectsUnsorted(new[]
      {
        PsiSymbolIconThemeAspect.SymbolsVs11GrayDark,
        GenericIconThemeAspect.GrayDark,
        new IconThemeAspect("Rider", 2, "RiderDark")
      });
      this.myShellModel = shellModel;
      this.myLogger = logger;
      this.myCompiledIconOwner = compiledIconOwner;
      // The visitor keeps a back reference to this host.
      this.myIconSerializationVisitor = new IconSerializationVisitor(this);
    }

    public override IconModel Transform(IconId iconId)
    {
      // A null id returns null without touching the cache, because the visitor path expects a
      // non-null id.
      if (iconId == null)
        return null;
      // The visitor is passed as the state argument, so the lambda captures nothing and only runs
      // on a cache miss.
      return this.myCache.GetOrCreate(iconId, this.myIconSerializationVisitor, (input, visitor) => visitor.Accept(input));
    }

    internal void TestTransformPerformance()
    {
      var iconIds = new List<IconId>();

      using (LoggerStructuredEx.StopwatchCookie(this.myLogger, "PerfTest.Collect"))
      {
        foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
        {
          try
          {
            // Only the first module of each assembly is scanned, for types deriving from
            // CompiledIconCsClass.
            foreach (var iconClassType in a.Modules.First().FindTypes(
                (type, b) => typeof(CompiledIconCsClass).IsAssignableFrom(type), null))
            {
              try
              {
                var f = iconClassType.GetField("Id", BindingFlags.Public | BindingFlags.Static);
                // Icon classes without a public static Id field are skipped rather than treated as
                // errors.
                if (f == null) continue;

                var iconId = (IconId)f.GetValue(null);
                iconIds.Add(iconId);
              }
              catch (Exception e)
              {
                // A failure on one type is logged and the scan moves on to the next type.
                myLogger.Error(e);
              }
            }
          }
          catch (Exception e)
          {
            // A failure while enumerating an assembly is logged and the remaining assemblies are
            // still scanned.
            myLogger.Error(e);
          }
        }
      }
      // Clearing the SVG dictionary makes later SVG extraction start cold, but myCache is not
      // cleared, so the first pass can still hit models cached by earlier use.
      myExtractedSvgStrings.Clear();
      tiToSvgTotalTime = 0;
      using (LoggerStructuredEx.StopwatchCookie(this.myLogger, "PerfTest.Transform.First", $"Transforming {iconIds.Count} icons"))
      {
        foreach (var iconId in iconIds)
          Transform(iconId);
      }
      // Converts accumulated Stopwatch ticks to milliseconds; for example, 25,000,000 ticks at a
      // frequency of 10,000,000 gives 2500.
      LoggerStructuredEx.LogMeasuredTime(this.myLogger, "PerfTest.Transform.First.TiToSvg",tiToSvgTotalTime * 1000 / Stopwatch.Frequency);

      tiToSvgTotalTime = 0;
      // The second pass repeats the same ids, so most results should come from the cache unless
      // their slots were overwritten.
      using (LoggerStructuredEx.StopwatchCookie(this.myLogger, "PerfTest.Transform.Second", $"Transforming {iconIds.Count} icons"))
      {
        foreach (var iconId in iconIds)
          Transform(iconId);
      }
      LoggerStructuredEx.LogMeasuredTime(this.myLogger, "PerfTest.Transform.Second.TiToSvg",tiToSvgTotalTime * 1000 / Stopwatch.Frequency);

      tiToSvgTotalTime = 0;
      using (LoggerStructuredEx.StopwatchCookie(this.myLogger, "PerfTest.Transform.Double", $"Transforming {iconIds.Count} icons"))
      {
        foreach (var iconId in iconIds)
        {
          // Each id is transformed twice in a row, so the second call reads the slot the first
          // call just filled.
          Transform(iconId);
          Transform(iconId);
        }
      }
      LoggerStructuredEx.LogMeasuredTime(this.myLogger, "PerfTest.Transform.Double.TiToSvg",tiToSvgTotalTime * 1000 / Stopwatch.Frequency);
    }

    private long tiToSvgTotalTime;

    internal IconModel TransformAsSvgBody(CompiledIconCsId compiledIconCsId)
    {
      // ConcurrentDictionary.GetOrAdd may run the factory more than once under concurrent calls,
      // but only one model is stored and returned for each id.
      return myExtractedSvgStrings.GetOrAdd(compiledIconCsId, (id) =>
      {
        var light = myCompiledIconOwner.TryGetImage2(compiledIconCsId, myLightTheme, null, OnError.LogException);
        var dark = myCompiledIconOwner.TryGetImage2(compiledIconCsId, myDarkTheme, null, OnError.LogException);
        var t1 = Stopwatch.GetTimestamp();

        tiToSvgTotalTime += Stopwatch.GetTimestamp() - t1;

        // For a FullName of "Foo.svg" this yields "Foo" and ".svg", so the dark source is named
        // "Foo_dark.svg".
        var nameWithoutExtension = compiledIconCsId.FullName.SubstringBeforeLast(".");
        var extension = compiledIconCsId.FullName.SubstringAfterLast(".");
        // An empty extension stays empty, so no trailing dot is added to the dark name.
        if (extension.Length > 0)
          extension = "." + extension;

        var svgLight = TiImageConverter.ToTiSvg(light, OnError.LogException);
        var svgDark = TiImageConverter.ToTiSvg(dark, OnError.LogException);
        
        // The light SVG is stored under the full name and the dark SVG under the derived name;
        // both are UTF-8 bytes.
        var iconInternWrapper = new ImageIconInternWrapper(Interlocked.Increment(ref mySvgIdentity),
          compiledIconCsId.FullName, 0,
          new List<IconSource>() {
            new IconSource(compiledIconCsId.FullName, Encoding.UTF8.GetBytes(svgLight)), 
            new IconSource(nameWithoutExtension + "_dark" + extension, Encoding.UTF8.GetBytes(svgDark)),
          });
        return new ImageIconModel(iconInternWrapper, null);
      });
    }
  }

  /// <summary>
  /// Adds an entry to the internal actions menu; Update always returns true, so the entry is always
  /// available.
  /// </summary>
  internal class TestIconTransformationPerformanceAction : IExecutableAction, IInsertLast<InternalActionsMenu>
  {
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      return true;
    }

    public void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      // Resolves the shell-wide IconHost component and runs the timing test on it.
      Shell.Instance.GetComponent<IconHost>().TestTransformPerformance();
    }
  }

  internal class IconSerializationVisitor
  {
    private readonly IconHost myIconHost;

    public IconSerializationVisitor(IconHost iconHost)
    {
      myIconHost = iconHost;
    }

    [NotNull]
    public IconModel Accept(IconId iconId) => Visit(iconId);

    [NotNull]
    private IconModel Visit([NotNull] IconId iconId)
    {
      // Each case converts one IconId kind; unsupported kinds fail the assertion in the default
      // branch.
      switch (iconId)
      {
        case CompositeIconId composite:
          return VisitComposite(composite);
        case CompiledIconId compiled:
          return VisitCompiled(compiled);
        case CompiledIconCsId compiledCs:
          return VisitCompiledCs(compiledCs);
        case RotatedIconId rotated:
          return VisitRotated(rotated);
        case ShellFileIconId shellFileIdenUnspecified:
          return VisitShellFileIconId(shellFileIdenUnspecified);
        case EffectOnIconId effectOnIconId:
          return VisitEffectOnIconId(effectOnIconId);
        case ColorIconId colorIconId:
          return VisitColorIconId(colorIconId);
        case ToolWindowLocationIconId toolWindowLocationIconId:
          return VisitToolWindowLocationIconId(toolWindowLocationIconId);
        case FrontendIconId frontendIconId:
          return VisitRiderIconId(frontendIconId);
        default:
          Assertion.Fail("Unsupported IconId type {0}", iconId.GetType().FullName);
          return null;
      }
    }

    private static IconModel VisitRiderIconId(FrontendIconId frontendIconId)
    {
      // The frontend id's path is passed through unchanged for the frontend to resolve.
      return new FrontendIconModel(frontendIconId.Path);
    }

    [NotNull]
    private static IconModel VisitColorIconId(ColorIconId colorIconId)
    {
      // All four channels, including alpha, are copied into the protocol color.
      var color = new RgbaColor(colorIconId.Color.R, colorIconId.Color.G, colorIconId.Color.B, colorIconId.Color.A);
      return new ColorIconModel(color);
    }

    [NotNull]
    private static IconModel VisitToolWindowLocationIconId(ToolWindowLocationIconId locationIconId)
    {
      // Only the tool window id is sent, so the location image is left for the receiver to
      // resolve.
      return new ToolWindowLocationIconModel(locationIconId.ToolWindowId);
    }

    [NotNull]
    private IconModel VisitShellFileIconId(ShellFileIconId shellFileIconId)
    {
      // The icon is identified only by its file extension, dot included.
      return new ShellIconModel(shellFileIconId.ExtensionWithDot);
    }

    [NotNull]
    private IconModel VisitComposite(CompositeIconId compositeIconId)
    {
      // Each part is converted recursively, so nested composites become nested
      // CompositionIconModels.
      var composingModels = compositeIconId.Parts.Select(Visit).ToList();
      var relativeOffsetsXes = new List<int>(composingModels.Count);
      var relativeOffsetsYes = new List<int>(composingModels.Count);
      // fill with 0s
      for (int i = 0; i < composingModels.Count; i++)
      {
        relativeOffsetsXes.Add(0);
        relativeOffsetsYes.Add(0);
      }
      return new CompositionIconModel(composingModels, relativeOffsetsXes, relativeOffsetsYes);
    }

    [NotNull]
    private IconModel VisitCompiled(CompiledIconId compiledIconId)
    {
      // The icon is sent by pack and name rather than as image data.
      return new ImageSourceIconModel(compiledIconId.IconPack.Value, compiledIconId.IconName);
    }

    [NotNull]
    private IconModel VisitCompiledCs(CompiledIconCsId compiledIconCsId)
    {
      var iconClassRuntimeType = compiledIconCsId.BindToIconClassRuntimeType();
      // The pack identifier comes from the enclosing type's name; top-level icon classes fall into
      // "Ungrouped".
      var packIdentifier = iconClassRuntimeType.DeclaringType != null
        ? ThemedIconConventions.MakeIconPackIdentifier(iconClassRuntimeType.DeclaringType.Name)
        : "Ungrouped";
      var name = iconClassRuntimeType.Name;
      return new ImageSourceIconModel(packIdentifier, name);
    }

    [NotNull]
    private IconModel VisitEffectOnIconId(EffectOnIconId effectOnIconId)
    {
      // The effect is dropped and only the base icon is serialized.
      return Visit(effectOnIconId.BaseIcon);
    }

    [NotNull]
    private IconModel VisitRotated(RotatedIconId rotatedIconId)
    {
      // The static icon is converted first, then wrapped so that the receiver can apply the
      // rotation.
      var iconModel = Visit(rotatedIconId.StaticIcon);
      return new RotatedIconModel(iconModel);
    }
  }
}
