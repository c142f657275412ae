/*
 * Declares the state and operations shared between the IDE frontend and the backend over the Rd
 * protocol. It holds the chosen PowerShell instance, the NuGet source and default-project lists
 * and their selections, request/response calls for tool install, update and restore, opening logs
 * and starting a module server, and one fire-and-forget signal. The private constructor checks
 * each child, marks the properties, and registers every child by name in BindableChildren. The
 * internal parameterless constructor supplies each child with its serializers. The extension
 * method gives each Solution one instance, created on first request under a fixed key.
 */
#nullable enable
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Rider.Model;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Serialization;
using JetBrains.Threading;


namespace JetBrains.Rider.PMC.Plugin.Model.Frontend {
  public class RdFrontendBackendModel : RdExtBase {
    /// <summary>
    /// Wraps element serializers so a null PSInstance or selected item can cross the wire and whole
    /// lists are written element by element.
    /// </summary>
    public static CtxReadDelegate<PSInstance?> ReadPSInstanceNullable = SerializersEx.NullableClass<PSInstance>(PSInstance.Read);
    public static CtxReadDelegate<List<RdSelectableItem>> ReadRdSelectableItemList = SerializersEx.List<RdSelectableItem>(RdSelectableItem.Read);
    public static CtxReadDelegate<RdSelectableItem?> ReadRdSelectableItemNullable = SerializersEx.NullableClass<RdSelectableItem>(RdSelectableItem.Read);
    
    public static CtxWriteDelegate<PSInstance?> WritePSInstanceNullable = SerializersEx.NullableClass<PSInstance>(PSInstance.Write);
    public static CtxWriteDelegate<List<RdSelectableItem>> WriteRdSelectableItemList = SerializersEx.List<RdSelectableItem>(RdSelectableItem.Write);
    public static CtxWriteDelegate<RdSelectableItem?> WriteRdSelectableItemNullable = SerializersEx.NullableClass<RdSelectableItem>(RdSelectableItem.Write);

    
    /// <summary>
    /// Concrete Rd objects are kept private. Callers see only the interface views declared below.
    /// </summary>
    [NotNull] private readonly RdProperty<PSInstance?> _PowerShellInstance;
    /// <summary>
    /// The request carries no data (Unit). The response is a PSConnectionInfo, i.e. a port.
    /// </summary>
    [NotNull] private readonly RdCall<Unit, PSConnectionInfo> _StartPsModuleBackendServer;
    [NotNull] private readonly RdProperty<List<RdSelectableItem>> _NuGetSources;
    [NotNull] private readonly RdProperty<List<RdSelectableItem>> _DefaultProjects;
    [NotNull] private readonly RdProperty<RdSelectableItem?> _SelectedNuGetSource;
    [NotNull] private readonly RdProperty<RdSelectableItem?> _SelectedDefaultProject;
    /// <summary>
    /// Both calls send a Boolean argument and get a Boolean result back. RestoreTool and OpenLogs
    /// take no argument.
    /// </summary>
    [NotNull] private readonly RdCall<Boolean, Boolean> _InstallTool;
    [NotNull] private readonly RdCall<Boolean, Boolean> _UpdateTool;
    [NotNull] private readonly RdCall<Unit, Boolean> _RestoreTool;
    [NotNull] private readonly RdCall<Unit, Boolean> _OpenLogs;
    /// <summary>
    /// A signal has no response, unlike the calls above.
    /// </summary>
    [NotNull] private readonly RdSignal<Unit> _ShowPMC;

    
    [NotNull] public IViewableProperty<PSInstance?> PowerShellInstance => _PowerShellInstance;
    /// <summary>
    /// Exposed only as an endpoint, so code on this side registers the handler that answers the
    /// request rather than starting it.
    /// </summary>
    [NotNull] public IRdEndpoint<Unit, PSConnectionInfo> StartPsModuleBackendServer => _StartPsModuleBackendServer;
    [NotNull] public IViewableProperty<List<RdSelectableItem>> NuGetSources => _NuGetSources;
    [NotNull] public IViewableProperty<List<RdSelectableItem>> DefaultProjects => _DefaultProjects;
    [NotNull] public IViewableProperty<RdSelectableItem?> SelectedNuGetSource => _SelectedNuGetSource;
    [NotNull] public IViewableProperty<RdSelectableItem?> SelectedDefaultProject => _SelectedDefaultProject;
    /// <summary>
    /// Exposed as IRdCall, so code on this side starts these calls and awaits the Boolean the other
    /// side returns.
    /// </summary>
    [NotNull] public IRdCall<Boolean, Boolean> InstallTool => _InstallTool;
    [NotNull] public IRdCall<Boolean, Boolean> UpdateTool => _UpdateTool;
    [NotNull] public IRdCall<Unit, Boolean> RestoreTool => _RestoreTool;
    [NotNull] public IRdCall<Unit, Boolean> OpenLogs => _OpenLogs;

    public void ShowPMC()
    {
      // The signal carries no payload. Firing it only notifies subscribers on the other side.
      _ShowPMC.Fire(new Unit());
    }
    
    private RdFrontendBackendModel(
      [NotNull] RdProperty<PSInstance?> powerShellInstance,
      [NotNull] RdCall<Unit, PSConnectionInfo> startPsModuleBackendServer,
      [NotNull] RdProperty<List<RdSelectableItem>> nuGetSources,
      [NotNull] RdProperty<List<RdSelectableItem>> defaultProjects,
      [NotNull] RdProperty<RdSelectableItem?> selectedNuGetSource,
      [NotNull] RdProperty<RdSelectableItem?> selectedDefaultProject,
      [NotNull] RdCall<Boolean, Boolean> installTool,
      [NotNull] RdCall<Boolean, Boolean> updateTool,
      [NotNull] RdCall<Unit, Boolean> restoreTool,
      [NotNull] RdCall<Unit, Boolean> openLogs,
      [NotNull] RdSignal<Unit> showPMC
    )
    {
      // Every child must exist; a null argument fails construction before any field is set.
      if (powerShellInstance == null) throw new ArgumentNullException("powerShellInstance");
      if (startPsModuleBackendServer == null) throw new ArgumentNullException("startPsModuleBackendServer");
      if (nuGetSources == null) throw new ArgumentNullException("nuGetSources");
      if (defaultProjects == null) throw new ArgumentNullException("defaultProjects");
      if (selectedNuGetSource == null) throw new ArgumentNullException("selectedNuGetSource");
      if (selectedDefaultProject == null) throw new ArgumentNullException("selectedDefaultProject");
      if (installTool == null) throw new ArgumentNullException("installTool");
      if (updateTool == null) throw new ArgumentNullException("updateTool");
      if (restoreTool == null) throw new ArgumentNullException("restoreTool");
      if (openLogs == null) throw new ArgumentNullException("openLogs");
      if (showPMC == null) throw new ArgumentNullException("showPMC");
      
      _PowerShellInstance = powerShellInstance;
      _StartPsModuleBackendServer = startPsModuleBackendServer;
      _NuGetSources = nuGetSources;
      _DefaultProjects = defaultProjects;
      _SelectedNuGetSource = selectedNuGetSource;
      _SelectedDefaultProject = selectedDefaultProject;
      _InstallTool = installTool;
      _UpdateTool = updateTool;
      _RestoreTool = restoreTool;
      _OpenLogs = openLogs;
      _ShowPMC = showPMC;
      
      // Set on all five properties but on none of the calls or the signal.
      _PowerShellInstance.OptimizeNested = true;
      _NuGetSources.OptimizeNested = true;
      _DefaultProjects.OptimizeNested = true;
      _SelectedNuGetSource.OptimizeNested = true;
      _SelectedDefaultProject.OptimizeNested = true;
      
      // Only the three single-value properties may hold null. The two list properties are not
      // marked, so they are expected to hold a list.
      _PowerShellInstance.ValueCanBeNull = true;
      _SelectedNuGetSource.ValueCanBeNull = true;
      _SelectedDefaultProject.ValueCanBeNull = true;
      
      // Each child is added under its string name. These names and the child set must match the
      // counterpart model for the two sides to pair up.
      BindableChildren.Add(new KeyValuePair<string, object?>("powerShellInstance", _PowerShellInstance));
      BindableChildren.Add(new KeyValuePair<string, object?>("startPsModuleBackendServer", _StartPsModuleBackendServer));
      BindableChildren.Add(new KeyValuePair<string, object?>("nuGetSources", _NuGetSources));
      BindableChildren.Add(new KeyValuePair<string, object?>("defaultProjects", _DefaultProjects));
      BindableChildren.Add(new KeyValuePair<string, object?>("selectedNuGetSource", _SelectedNuGetSource));
      BindableChildren.Add(new KeyValuePair<string, object?>("selectedDefaultProject", _SelectedDefaultProject));
      BindableChildren.Add(new KeyValuePair<string, object?>("installTool", _InstallTool));
      BindableChildren.Add(new KeyValuePair<string, object?>("updateTool", _UpdateTool));
      BindableChildren.Add(new KeyValuePair<string, object?>("restoreTool", _RestoreTool));
      BindableChildren.Add(new KeyValuePair<string, object?>("openLogs", _OpenLogs));
      BindableChildren.Add(new KeyValuePair<string, object?>("showPMC", _ShowPMC));
    }
    
    /// <summary>
    /// Void serializers stand in for Unit arguments and results. PSConnectionInfo.Read/Write handle
    /// the server call's response, and Boolean serializers handle the tool calls.
    /// </summary>
    internal RdFrontendBackendModel() : this(
      new RdProperty<PSInstance?>(ReadPSInstanceNullable, WritePSInstanceNullable),
      new RdCall<Unit, PSConnectionInfo>(Serializers.ReadVoid, Serializers.WriteVoid, PSConnectionInfo.Read, PSConnectionInfo.Write),
      new RdProperty<List<RdSelectableItem>>(ReadRdSelectableItemList, WriteRdSelectableItemList),
      new RdProperty<List<RdSelectableItem>>(ReadRdSelectableItemList, WriteRdSelectableItemList),
      new RdProperty<RdSelectableItem?>(ReadRdSelectableItemNullable, WriteRdSelectableItemNullable),
      new RdProperty<RdSelectableItem?>(ReadRdSelectableItemNullable, WriteRdSelectableItemNullable),
      new RdCall<Boolean, Boolean>(Serializers.ReadBool, Serializers.WriteBool, Serializers.ReadBool, Serializers.WriteBool),
      new RdCall<Boolean, Boolean>(Serializers.ReadBool, Serializers.WriteBool, Serializers.ReadBool, Serializers.WriteBool),
      new RdCall<Unit, Boolean>(Serializers.ReadVoid, Serializers.WriteVoid, Serializers.ReadBool, Serializers.WriteBool),
      new RdCall<Unit, Boolean>(Serializers.ReadVoid, Serializers.WriteVoid, Serializers.ReadBool, Serializers.WriteBool),
      new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid)
    )
    {}
    
    /// <summary>
    /// This constant must equal the counterpart model's hash. Changing the declared children or
    /// types on one side only breaks compatibility.
    /// </summary>
    protected override long SerializationHash => 5389975366740463188L;
    
    /// <summary>
    /// Points the base class at the method below, so the PSInstance subtypes are known before any
    /// value is read.
    /// </summary>
    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
    
    /// <summary>
    /// Registers each concrete PSInstance subtype so a value typed as PSInstance can be written and
    /// read back as its actual subtype. PSInstance_Unknown is registered alongside the known
    /// variants.
    /// </summary>
    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
      serializers.Register(PSNoValidInstance.Read, PSNoValidInstance.Write);
      serializers.Register(PSToolInstance.Read, PSToolInstance.Write);
      serializers.Register(PSCustomInstance.Read, PSCustomInstance.Write);
      serializers.Register(PSInstance_Unknown.Read, PSInstance_Unknown.Write);
      // RegisterToplevelOnce keys on typeof(IdeRoot), so the IdeRoot serializers are added once
      // even if several models request them.
      serializers.RegisterToplevelOnce(typeof(IdeRoot), IdeRoot.RegisterDeclaredTypesSerializers);
    }
    
    public override void Print(PrettyPrinter printer)
    {
      // Prints children in the same order they were registered, one per indented line.
      printer.Println("RdFrontendBackendModel (");
      using (printer.IndentCookie())
      {
        printer.Print("powerShellInstance = "); _PowerShellInstance.PrintEx(printer); printer.Println();
        printer.Print("startPsModuleBackendServer = "); _StartPsModuleBackendServer.PrintEx(printer); printer.Println();
        printer.Print("nuGetSources = "); _NuGetSources.PrintEx(printer); printer.Println();
        printer.Print("defaultProjects = "); _DefaultProjects.PrintEx(printer); printer.Println();
        printer.Print("selectedNuGetSource = "); _SelectedNuGetSource.PrintEx(printer); printer.Println();
        printer.Print("selectedDefaultProject = "); _SelectedDefaultProject.PrintEx(printer); printer.Println();
        printer.Print("installTool = "); _InstallTool.PrintEx(printer); printer.Println();
        printer.Print("updateTool = "); _UpdateTool.PrintEx(printer); printer.Println();
        printer.Print("restoreTool = "); _RestoreTool.PrintEx(printer); printer.Println();
        printer.Print("openLogs = "); _OpenLogs.PrintEx(printer); printer.Println();
        printer.Print("showPMC = "); _ShowPMC.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      // Reuses Print with a single-line printer to produce a compact one-line description.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
  
  public static class SolutionRdFrontendBackendModelEx {
    /// <summary>
    /// GetOrCreateExtension returns the model already attached to this Solution under
    /// "rdFrontendBackendModel", or builds one with the factory. Repeated calls on one Solution
    /// therefore share a single instance.
    /// </summary>
    public static RdFrontendBackendModel GetRdFrontendBackendModel(this Solution solution)
    {
      return solution.GetOrCreateExtension<RdFrontendBackendModel>("rdFrontendBackendModel", () =>
      {
        return new RdFrontendBackendModel();
      }
      );
    }
  }
}
