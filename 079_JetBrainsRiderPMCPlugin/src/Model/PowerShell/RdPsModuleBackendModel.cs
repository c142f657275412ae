/*
 * Declares the protocol model that lets a PowerShell module side and the backend exchange package
 * manager console requests over the JetBrains Rd protocol. The private parameterless constructor
 * builds every call, signal and property together with its serializers. The main constructor
 * checks them, sets their flags and lists each one as a named child. The public constructor then
 * gives the model a root id and binds it to a protocol for a lifetime. The static delegates
 * compose the list, nullable and polymorphic serializers those entities share. The public getters
 * expose each entity through an interface that shows which side starts it and which side answers
 * it.
 */
#nullable enable
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// Model <c>RdPsModuleBackendModel</c> <p>delegates Powershell module cmdlets onto backend.</p>
  /// </summary>
  public class RdPsModuleBackendModel : RdExtBase
  {
    //companion
    
    public static CtxReadDelegate<CompletionArguments> ReadCompletionArguments = Polymorphic<CompletionArguments>.ReadAbstract(CompletionArguments_Unknown.Read);
    
    /// <summary>
    /// Result reader shared by all eight completion calls. It applies RdCompletionResult.Read to
    /// each element of the incoming list.
    /// </summary>
    public static CtxReadDelegate<List<RdCompletionResult>> ReadRdCompletionResultList = SerializersEx.List(RdCompletionResult.Read);
    
    /// <summary>
    /// Polymorphic reader: the incoming value carries a type id. When that id matches no registered
    /// subtype, the reader falls back to InstalledPackageIdCompletionArguments_Unknown.Read, so a
    /// subtype this side does not know still deserializes.
    /// </summary>
    public static CtxReadDelegate<InstalledPackageIdCompletionArguments> ReadInstalledPackageIdCompletionArguments = Polymorphic<InstalledPackageIdCompletionArguments>.ReadAbstract(InstalledPackageIdCompletionArguments_Unknown.Read);
    
    /// <summary>
    /// Uses the same fallback scheme for RemotePackageIdCompletionArguments. The two
    /// version-completion argument types have no polymorphic wrapper here; the private constructor
    /// reads them with their own Read methods.
    /// </summary>
    public static CtxReadDelegate<RemotePackageIdCompletionArguments> ReadRemotePackageIdCompletionArguments = Polymorphic<RemotePackageIdCompletionArguments>.ReadAbstract(RemotePackageIdCompletionArguments_Unknown.Read);
    
    /// <summary>
    /// List of plain strings, used both for package assembly references and for project type GUIDs.
    /// </summary>
    public static CtxReadDelegate<List<string>> ReadStringList = SerializersEx.List(Serializers.ReadString);
    
    /// <summary>
    /// Reply reader for GetPackageFiles; it applies RdScriptPackageFile.Read to each element.
    /// </summary>
    public static CtxReadDelegate<List<RdScriptPackageFile>> ReadRdScriptPackageFileList = SerializersEx.List(RdScriptPackageFile.Read);
    
    /// <summary>
    /// Nullable wrapper for strings. It lets the getEnvironmentVariable and getProjectProperty
    /// calls carry a null reply as well as a string.
    /// </summary>
    public static CtxReadDelegate<string?> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
    
    /// <summary>
    /// Nullable wrapper for RdProject, so the lookup by unique name can answer with null instead of
    /// a project.
    /// </summary>
    public static CtxReadDelegate<RdProject?> ReadRdProjectNullable = SerializersEx.NullableClass(RdProject.Read);
    
    /// <summary>
    /// Reply reader for GetLoadedProjects; it applies RdProject.Read to each element.
    /// </summary>
    public static CtxReadDelegate<List<RdProject>> ReadRdProjectList = SerializersEx.List(RdProject.Read);
    
    /// <summary>
    /// Reply reader shared by GetAvailableSourceItems and GetAvailableProjectItems.
    /// </summary>
    public static CtxReadDelegate<List<RdSelectableItem>> ReadRdSelectableItemList = SerializersEx.List(RdSelectableItem.Read);
    
    /// <summary>
    /// Enum values travel through ReadEnum. The struct-nullable wrapper lets pmcMode hold null as a
    /// state separate from every enum value, and it works only together with the ValueCanBeNull
    /// flag set on that property in the constructor.
    /// </summary>
    public static CtxReadDelegate<RdPmcMode?> ReadRdPmcModeNullable = SerializersEx.NullableStruct<RdPmcMode>(Serializers.ReadEnum<RdPmcMode>);
    
    /// <summary>
    /// The writers mirror the readers above, one for one. Each pair must stay symmetric, because a
    /// value written in one layout and read in another cannot be decoded by the peer.
    /// </summary>
    public static CtxWriteDelegate<CompletionArguments> WriteCompletionArguments = Polymorphic<CompletionArguments>.Write;
    
    public static CtxWriteDelegate<List<RdCompletionResult>> WriteRdCompletionResultList = SerializersEx.List(RdCompletionResult.Write);
    
    /// <summary>
    /// The polymorphic writer puts the concrete runtime type id ahead of the payload. That id is
    /// what lets the matching reader pick a registered subtype or the _Unknown fallback.
    /// </summary>
    public static CtxWriteDelegate<InstalledPackageIdCompletionArguments> WriteInstalledPackageIdCompletionArguments = Polymorphic<InstalledPackageIdCompletionArguments>.Write;
    
    public static CtxWriteDelegate<RemotePackageIdCompletionArguments> WriteRemotePackageIdCompletionArguments = Polymorphic<RemotePackageIdCompletionArguments>.Write;
    
    /// <summary>
    /// Writer counterpart of ReadStringList, used for both string-list replies.
    /// </summary>
    public static CtxWriteDelegate<List<string>> WriteStringList = SerializersEx.List(Serializers.WriteString);
    
    public static CtxWriteDelegate<List<RdScriptPackageFile>> WriteRdScriptPackageFileList = SerializersEx.List(RdScriptPackageFile.Write);
    
    /// <summary>
    /// Writer counterpart of ReadStringNullable; it must keep the same presence layout so that null
    /// survives the round trip.
    /// </summary>
    public static CtxWriteDelegate<string?> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    
    public static CtxWriteDelegate<RdProject?> WriteRdProjectNullable = SerializersEx.NullableClass(RdProject.Write);
    
    public static CtxWriteDelegate<List<RdProject>> WriteRdProjectList = SerializersEx.List(RdProject.Write);
    
    public static CtxWriteDelegate<List<RdSelectableItem>> WriteRdSelectableItemList = SerializersEx.List(RdSelectableItem.Write);
    
    /// <summary>
    /// Writer counterpart of ReadRdPmcModeNullable, used only by the pmcMode property.
    /// </summary>
    public static CtxWriteDelegate<RdPmcMode?> WriteRdPmcModeNullable = SerializersEx.NullableStruct<RdPmcMode>(Serializers.WriteEnum<RdPmcMode>);
    
    /// <summary>
    /// Hands the base class the registration routine, so the base can add the declared types to the
    /// protocol's serializers when it sets the model up.
    /// </summary>
    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
    
    /// <summary>
    /// Adds a reader/writer pair for each data type the model declares, so a polymorphic field can
    /// find a concrete type by its id when a message arrives. A new type carried in these messages
    /// needs a registration here on both ends; otherwise the peer cannot resolve its id.
    /// </summary>
    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
      // Project and package types come first, followed by the input-data types for each cmdlet.
      serializers.Register(RdProject.Read, RdProject.Write);
      serializers.Register(RdPowerShellPackage.Read, RdPowerShellPackage.Write);
      serializers.Register(RdPowerShellRemotePackage.Read, RdPowerShellRemotePackage.Write);
      serializers.Register(RdPowerShellUpdatePackage.Read, RdPowerShellUpdatePackage.Write);
      serializers.Register(RdPowerShellInstalledPackage.Read, RdPowerShellInstalledPackage.Write);
      serializers.Register(RdAssemblyBinding.Read, RdAssemblyBinding.Write);
      serializers.Register(FindPackageInputData.Read, FindPackageInputData.Write);
      serializers.Register(GetPackageInputData.Read, GetPackageInputData.Write);
      serializers.Register(PackageActionInputData.Read, PackageActionInputData.Write);
      serializers.Register(SyncPackageInputData.Read, SyncPackageInputData.Write);
      serializers.Register(InstallPackageInputData.Read, InstallPackageInputData.Write);
      serializers.Register(UpdatePackageInputData.Read, UpdatePackageInputData.Write);
      serializers.Register(AddBindingRedirectInputData.Read, AddBindingRedirectInputData.Write);
      serializers.Register(UninstallPackageInputData.Read, UninstallPackageInputData.Write);
      serializers.Register(GetProjectInputData.Read, GetProjectInputData.Write);
      serializers.Register(CompleteRemotePackageIdInputData.Read, CompleteRemotePackageIdInputData.Write);
      serializers.Register(CompleteRemotePackageVersionInputData.Read, CompleteRemotePackageVersionInputData.Write);
      
      // Completion result and argument types; the argument base types are registered next to their
      // subclasses.
      serializers.Register(RdCompletionResult.Read, RdCompletionResult.Write);
      serializers.Register(CompletionArguments.Read, CompletionArguments.Write);
      serializers.Register(InstalledPackageIdCompletionArguments.Read, InstalledPackageIdCompletionArguments.Write);
      serializers.Register(InstalledPackageVersionCompletionArguments.Read, InstalledPackageVersionCompletionArguments.Write);
      serializers.Register(RemotePackageIdCompletionArguments.Read, RemotePackageIdCompletionArguments.Write);
      serializers.Register(RemotePackageVersionCompletionArguments.Read, RemotePackageVersionCompletionArguments.Write);
      
      // Registers the _Unknown fallback types, which stand for values whose type id matches no
      // registered subtype.
      serializers.Register(RdPowerShellOutputType_Unknown.Read, RdPowerShellOutputType_Unknown.Write);
      serializers.Register(RdPowerShellPackage_Unknown.Read, RdPowerShellPackage_Unknown.Write);
      
      serializers.Register(PowerShellInputData_Unknown.Read, PowerShellInputData_Unknown.Write);
      serializers.Register(PackageActionInputData_Unknown.Read, PackageActionInputData_Unknown.Write);
      serializers.Register(CompleteRemotePackageIdInputData_Unknown.Read, CompleteRemotePackageIdInputData_Unknown.Write);
      
      serializers.Register(CompletionArguments_Unknown.Read, CompletionArguments_Unknown.Write);
      serializers.Register(InstalledPackageIdCompletionArguments_Unknown.Read, InstalledPackageIdCompletionArguments_Unknown.Write);
      serializers.Register(RemotePackageIdCompletionArguments_Unknown.Read, RemotePackageIdCompletionArguments_Unknown.Write);
      
      // RegisterToplevelOnce is keyed on the model type and receives this same routine. The
      // registry therefore tracks registration for this model instead of running it again on every
      // call.
      serializers.RegisterToplevelOnce(typeof(RdPsModuleBackendModel), RegisterDeclaredTypesSerializers);
    }
    
    
    /// <summary>
    /// Fixed fingerprint of the model's declared shape, used by the base class when pairing this
    /// extension with the peer's copy. Both ends need the same value.
    /// </summary>
    protected override long SerializationHash => -8721814667654548737L;
    
    #region Constructors

    /// <summary>
    /// Takes every entity already built, rejects any null, stores it, then sets flags and lists it
    /// as a bindable child. The private parameterless constructor passes its arguments by position.
    /// Reordering parameters here without reordering there would silently swap entities of equal
    /// type, for example two of the ten RdCall&lt;Unit, CmdletProcessingSession&gt; session calls.
    /// </summary>
    private RdPsModuleBackendModel(
      [NotNull] RdCall<Unit, CmdletProcessingSession> createFindPackageProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createGetPackageProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createSyncPackageProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createInstallPackageProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createUpdatePackageProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createAddBindingRedirectProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createUninstallPackageProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createGetProjectProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createCompleteRemotePackageIdProcessingSession,
      [NotNull] RdCall<Unit, CmdletProcessingSession> createCompleteRemotePackageVersionProcessingSession,
      [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completePackageSource,
      [NotNull] RdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>> completeInstalledPackageId,
      [NotNull] RdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>> completeInstalledPackageVersion,
      [NotNull] RdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>> completeRemotePackageId,
      [NotNull] RdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>> completeRemotePackageVersion,
      [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completeProjectName,
      [NotNull] RdCall<RdScriptPackage, List<string>> getPackageAssemblyReferences,
      [NotNull] RdCall<RdScriptPackage, List<RdScriptPackageFile>> getPackageFiles,
      [NotNull] RdCall<RdInitScriptExecutionRequest, Unit> executeInitScript,
      [NotNull] RdCall<string, string?> getEnvironmentVariable,
      [NotNull] RdCall<SetEnvironmentVariableArgs, Unit> setEnvironmentVariable,
      [NotNull] RdCall<GetProjectNameArgs, string> getProjectName,
      [NotNull] RdCall<GetProjectPropertyArgs, string?> getProjectProperty,
      [NotNull] RdCall<string, RdProject?> getProjectByUniqueName,
      [NotNull] RdCall<RdProject, List<string>> getProjectTypeGuids,
      [NotNull] RdCall<Unit, List<RdProject>> getLoadedProjects,
      [NotNull] RdCall<RdProject, string> getProjectFullPath,
      [NotNull] RdCall<RdProject, bool> isCPSProject,
      [NotNull] RdSignal<Unit> showPMC,
      [NotNull] RdCall<Unit, int> startEnvDteHost,
      [NotNull] RdProperty<RdSelectedItemPair> selectedSourceItem,
      [NotNull] RdProperty<RdSelectedItemPair> selectedProjectItem,
      [NotNull] RdCall<Unit, List<RdSelectableItem>> getAvailableSourceItems,
      [NotNull] RdCall<Unit, List<RdSelectableItem>> getAvailableProjectItems,
      [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completeSourceItem,
      [NotNull] RdCall<CompletionArguments, List<RdCompletionResult>> completeProjectItem,
      [NotNull] RdProperty<RdPmcMode?> pmcMode,
      [NotNull] RdProperty<int> sessionId,
      [NotNull] RdProperty<bool> powerShellInitialized,
      [NotNull] RdProperty<bool> initialScriptExecutionComplete,
      [NotNull] RdProperty<bool> selectableItemsAvailable
    ) : base()
    {
      // Every null check comes before the first field assignment. A null argument therefore throws
      // ArgumentNullException naming that parameter, and no field has been set when it does.
      if (createFindPackageProcessingSession == null) throw new ArgumentNullException("createFindPackageProcessingSession");
      if (createGetPackageProcessingSession == null) throw new ArgumentNullException("createGetPackageProcessingSession");
      if (createSyncPackageProcessingSession == null) throw new ArgumentNullException("createSyncPackageProcessingSession");
      if (createInstallPackageProcessingSession == null) throw new ArgumentNullException("createInstallPackageProcessingSession");
      if (createUpdatePackageProcessingSession == null) throw new ArgumentNullException("createUpdatePackageProcessingSession");
      if (createAddBindingRedirectProcessingSession == null) throw new ArgumentNullException("createAddBindingRedirectProcessingSession");
      if (createUninstallPackageProcessingSession == null) throw new ArgumentNullException("createUninstallPackageProcessingSession");
      if (createGetProjectProcessingSession == null) throw new ArgumentNullException("createGetProjectProcessingSession");
      if (createCompleteRemotePackageIdProcessingSession == null) throw new ArgumentNullException("createCompleteRemotePackageIdProcessingSession");
      if (createCompleteRemotePackageVersionProcessingSession == null) throw new ArgumentNullException("createCompleteRemotePackageVersionProcessingSession");
      if (completePackageSource == null) throw new ArgumentNullException("completePackageSource");
      if (completeInstalledPackageId == null) throw new ArgumentNullException("completeInstalledPackageId");
      if (completeInstalledPackageVersion == null) throw new ArgumentNullException("completeInstalledPackageVersion");
      if (completeRemotePackageId == null) throw new ArgumentNullException("completeRemotePackageId");
      if (completeRemotePackageVersion == null) throw new ArgumentNullException("completeRemotePackageVersion");
      if (completeProjectName == null) throw new ArgumentNullException("completeProjectName");
      if (getPackageAssemblyReferences == null) throw new ArgumentNullException("getPackageAssemblyReferences");
      if (getPackageFiles == null) throw new ArgumentNullException("getPackageFiles");
      if (executeInitScript == null) throw new ArgumentNullException("executeInitScript");
      if (getEnvironmentVariable == null) throw new ArgumentNullException("getEnvironmentVariable");
      if (setEnvironmentVariable == null) throw new ArgumentNullException("setEnvironmentVariable");
      if (getProjectName == null) throw new ArgumentNullException("getProjectName");
      if (getProjectProperty == null) throw new ArgumentNullException("getProjectProperty");
      if (getProjectByUniqueName == null) throw new ArgumentNullException("getProjectByUniqueName");
      if (getProjectTypeGuids == null) throw new ArgumentNullException("getProjectTypeGuids");
      if (getLoadedProjects == null) throw new ArgumentNullException("getLoadedProjects");
      if (getProjectFullPath == null) throw new ArgumentNullException("getProjectFullPath");
      if (isCPSProject == null) throw new ArgumentNullException("isCPSProject");
      if (showPMC == null) throw new ArgumentNullException("showPMC");
      if (startEnvDteHost == null) throw new ArgumentNullException("startEnvDteHost");
      if (selectedSourceItem == null) throw new ArgumentNullException("selectedSourceItem");
      if (selectedProjectItem == null) throw new ArgumentNullException("selectedProjectItem");
      if (getAvailableSourceItems == null) throw new ArgumentNullException("getAvailableSourceItems");
      if (getAvailableProjectItems == null) throw new ArgumentNullException("getAvailableProjectItems");
      if (completeSourceItem == null) throw new ArgumentNullException("completeSourceItem");
      if (completeProjectItem == null) throw new ArgumentNullException("completeProjectItem");
      if (pmcMode == null) throw new ArgumentNullException("pmcMode");
      if (sessionId == null) throw new ArgumentNullException("sessionId");
      if (powerShellInitialized == null) throw new ArgumentNullException("powerShellInitialized");
      if (initialScriptExecutionComplete == null) throw new ArgumentNullException("initialScriptExecutionComplete");
      if (selectableItemsAvailable == null) throw new ArgumentNullException("selectableItemsAvailable");
      // Fields are assigned in parameter order. Every field is readonly, so the getters below
      // return the same entity for the model's whole life.
      _CreateFindPackageProcessingSession = createFindPackageProcessingSession;
      _CreateGetPackageProcessingSession = createGetPackageProcessingSession;
      _CreateSyncPackageProcessingSession = createSyncPackageProcessingSession;
      _CreateInstallPackageProcessingSession = createInstallPackageProcessingSession;
      _CreateUpdatePackageProcessingSession = createUpdatePackageProcessingSession;
      _CreateAddBindingRedirectProcessingSession = createAddBindingRedirectProcessingSession;
      _CreateUninstallPackageProcessingSession = createUninstallPackageProcessingSession;
      _CreateGetProjectProcessingSession = createGetProjectProcessingSession;
      _CreateCompleteRemotePackageIdProcessingSession = createCompleteRemotePackageIdProcessingSession;
      _CreateCompleteRemotePackageVersionProcessingSession = createCompleteRemotePackageVersionProcessingSession;
      _CompletePackageSource = completePackageSource;
      _CompleteInstalledPackageId = completeInstalledPackageId;
      _CompleteInstalledPackageVersion = completeInstalledPackageVersion;
      _CompleteRemotePackageId = completeRemotePackageId;
      _CompleteRemotePackageVersion = completeRemotePackageVersion;
      _CompleteProjectName = completeProjectName;
      _GetPackageAssemblyReferences = getPackageAssemblyReferences;
      _GetPackageFiles = getPackageFiles;
      _ExecuteInitScript = executeInitScript;
      _GetEnvironmentVariable = getEnvironmentVariable;
      _SetEnvironmentVariable = setEnvironmentVariable;
      _GetProjectName = getProjectName;
      _GetProjectProperty = getProjectProperty;
      _GetProjectByUniqueName = getProjectByUniqueName;
      _GetProjectTypeGuids = getProjectTypeGuids;
      _GetLoadedProjects = getLoadedProjects;
      _GetProjectFullPath = getProjectFullPath;
      _IsCPSProject = isCPSProject;
      _ShowPMC = showPMC;
      _StartEnvDteHost = startEnvDteHost;
      _SelectedSourceItem = selectedSourceItem;
      _SelectedProjectItem = selectedProjectItem;
      _GetAvailableSourceItems = getAvailableSourceItems;
      _GetAvailableProjectItems = getAvailableProjectItems;
      _CompleteSourceItem = completeSourceItem;
      _CompleteProjectItem = completeProjectItem;
      _PmcMode = pmcMode;
      _SessionId = sessionId;
      _PowerShellInitialized = powerShellInitialized;
      _InitialScriptExecutionComplete = initialScriptExecutionComplete;
      _SelectableItemsAvailable = selectableItemsAvailable;
      // OptimizeNested is set only on the five properties whose values are an int, a bool or a
      // nullable enum. Such values hold no nested Rd entities, so the property can skip binding
      // its value. The two RdSelectedItemPair properties do not get this flag.
      _PmcMode.OptimizeNested = true;
      _SessionId.OptimizeNested = true;
      _PowerShellInitialized.OptimizeNested = true;
      _InitialScriptExecutionComplete.OptimizeNested = true;
      _SelectableItemsAvailable.OptimizeNested = true;
      // Async is set on each of the 41 entities. They can then send and handle messages without
      // being tied to the protocol scheduler's thread, so a handler set on one of these endpoints
      // may run off that thread.
      _CreateFindPackageProcessingSession.Async = true;
      _CreateGetPackageProcessingSession.Async = true;
      _CreateSyncPackageProcessingSession.Async = true;
      _CreateInstallPackageProcessingSession.Async = true;
      _CreateUpdatePackageProcessingSession.Async = true;
      _CreateAddBindingRedirectProcessingSession.Async = true;
      _CreateUninstallPackageProcessingSession.Async = true;
      _CreateGetProjectProcessingSession.Async = true;
      _CreateCompleteRemotePackageIdProcessingSession.Async = true;
      _CreateCompleteRemotePackageVersionProcessingSession.Async = true;
      _CompletePackageSource.Async = true;
      _CompleteInstalledPackageId.Async = true;
      _CompleteInstalledPackageVersion.Async = true;
      _CompleteRemotePackageId.Async = true;
      _CompleteRemotePackageVersion.Async = true;
      _CompleteProjectName.Async = true;
      _GetPackageAssemblyReferences.Async = true;
      _GetPackageFiles.Async = true;
      _ExecuteInitScript.Async = true;
      _GetEnvironmentVariable.Async = true;
      _SetEnvironmentVariable.Async = true;
      _GetProjectName.Async = true;
      _GetProjectProperty.Async = true;
      _GetProjectByUniqueName.Async = true;
      _GetProjectTypeGuids.Async = true;
      _GetLoadedProjects.Async = true;
      _GetProjectFullPath.Async = true;
      _IsCPSProject.Async = true;
      _ShowPMC.Async = true;
      _StartEnvDteHost.Async = true;
      // Properties and the signal get the same Async flag as the calls, so a property change may
      // be delivered off the scheduler thread too.
      _SelectedSourceItem.Async = true;
      _SelectedProjectItem.Async = true;
      _GetAvailableSourceItems.Async = true;
      _GetAvailableProjectItems.Async = true;
      _CompleteSourceItem.Async = true;
      _CompleteProjectItem.Async = true;
      _PmcMode.Async = true;
      _SessionId.Async = true;
      _PowerShellInitialized.Async = true;
      _InitialScriptExecutionComplete.Async = true;
      _SelectableItemsAvailable.Async = true;
      // ValueCanBeNull is set on exactly the entities whose value type is nullable: the two
      // string? replies, the RdProject? reply and the nullable pmcMode. Without it, the library
      // treats a null value on these as an error even though their serializers can carry one.
      _GetEnvironmentVariable.ValueCanBeNull = true;
      _GetProjectProperty.ValueCanBeNull = true;
      _GetProjectByUniqueName.ValueCanBeNull = true;
      _PmcMode.ValueCanBeNull = true;
      // Each child is registered under a key that feeds into the id the library derives for it
      // from the model's id, so these names must match the peer's names exactly. The list has to
      // cover every entity; an entity left out is never bound, and its messages have nowhere to
      // go.
      BindableChildren.Add(new KeyValuePair<string, object>("createFindPackageProcessingSession", _CreateFindPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createGetPackageProcessingSession", _CreateGetPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createSyncPackageProcessingSession", _CreateSyncPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createInstallPackageProcessingSession", _CreateInstallPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createUpdatePackageProcessingSession", _CreateUpdatePackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createAddBindingRedirectProcessingSession", _CreateAddBindingRedirectProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createUninstallPackageProcessingSession", _CreateUninstallPackageProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createGetProjectProcessingSession", _CreateGetProjectProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createCompleteRemotePackageIdProcessingSession", _CreateCompleteRemotePackageIdProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("createCompleteRemotePackageVersionProcessingSession", _CreateCompleteRemotePackageVersionProcessingSession));
      BindableChildren.Add(new KeyValuePair<string, object>("completePackageSource", _CompletePackageSource));
      BindableChildren.Add(new KeyValuePair<string, object>("completeInstalledPackageId", _CompleteInstalledPackageId));
      BindableChildren.Add(new KeyValuePair<string, object>("completeInstalledPackageVersion", _CompleteInstalledPackageVersion));
      BindableChildren.Add(new KeyValuePair<string, object>("completeRemotePackageId", _CompleteRemotePackageId));
      BindableChildren.Add(new KeyValuePair<string, object>("completeRemotePackageVersion", _CompleteRemotePackageVersion));
      BindableChildren.Add(new KeyValuePair<string, object>("completeProjectName", _CompleteProjectName));
      BindableChildren.Add(new KeyValuePair<string, object>("getPackageAssemblyReferences", _GetPackageAssemblyReferences));
      BindableChildren.Add(new KeyValuePair<string, object>("getPackageFiles", _GetPackageFiles));
      BindableChildren.Add(new KeyValuePair<string, object>("executeInitScript", _ExecuteInitScript));
      BindableChildren.Add(new KeyValuePair<string, object>("getEnvironmentVariable", _GetEnvironmentVariable));
      BindableChildren.Add(new KeyValuePair<string, object>("setEnvironmentVariable", _SetEnvironmentVariable));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectName", _GetProjectName));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectProperty", _GetProjectProperty));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectByUniqueName", _GetProjectByUniqueName));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectTypeGuids", _GetProjectTypeGuids));
      BindableChildren.Add(new KeyValuePair<string, object>("getLoadedProjects", _GetLoadedProjects));
      BindableChildren.Add(new KeyValuePair<string, object>("getProjectFullPath", _GetProjectFullPath));
      BindableChildren.Add(new KeyValuePair<string, object>("isCPSProject", _IsCPSProject));
      BindableChildren.Add(new KeyValuePair<string, object>("showPMC", _ShowPMC));
      BindableChildren.Add(new KeyValuePair<string, object>("startEnvDteHost", _StartEnvDteHost));
      BindableChildren.Add(new KeyValuePair<string, object>("selectedSourceItem", _SelectedSourceItem));
      BindableChildren.Add(new KeyValuePair<string, object>("selectedProjectItem", _SelectedProjectItem));
      BindableChildren.Add(new KeyValuePair<string, object>("getAvailableSourceItems", _GetAvailableSourceItems));
      BindableChildren.Add(new KeyValuePair<string, object>("getAvailableProjectItems", _GetAvailableProjectItems));
      BindableChildren.Add(new KeyValuePair<string, object>("completeSourceItem", _CompleteSourceItem));
      BindableChildren.Add(new KeyValuePair<string, object>("completeProjectItem", _CompleteProjectItem));
      // The five shared-state properties are listed last, after every call and the signal, in the
      // same order as the constructor parameters.
      BindableChildren.Add(new KeyValuePair<string, object>("pmcMode", _PmcMode));
      BindableChildren.Add(new KeyValuePair<string, object>("sessionId", _SessionId));
      BindableChildren.Add(new KeyValuePair<string, object>("powerShellInitialized", _PowerShellInitialized));
      BindableChildren.Add(new KeyValuePair<string, object>("initialScriptExecutionComplete", _InitialScriptExecutionComplete));
      BindableChildren.Add(new KeyValuePair<string, object>("selectableItemsAvailable", _SelectableItemsAvailable));
    }
    
    /// <summary>
    /// Builds each entity with the reader and writer pair for its argument and its reply, in the
    /// order the main constructor's parameters expect. Entities with a Unit argument or reply use
    /// ReadVoid and WriteVoid for that side. The polymorphic argument types use the static
    /// delegates above, while the other types use their own Read and Write methods.
    /// </summary>
    private RdPsModuleBackendModel() : this(
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<Unit, CmdletProcessingSession>(Serializers.ReadVoid, Serializers.WriteVoid, CmdletProcessingSession.Read, CmdletProcessingSession.Write),
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>>(ReadInstalledPackageIdCompletionArguments, WriteInstalledPackageIdCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>>(InstalledPackageVersionCompletionArguments.Read, InstalledPackageVersionCompletionArguments.Write, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>>(ReadRemotePackageIdCompletionArguments, WriteRemotePackageIdCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>>(RemotePackageVersionCompletionArguments.Read, RemotePackageVersionCompletionArguments.Write, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<RdScriptPackage, List<string>>(RdScriptPackage.Read, RdScriptPackage.Write, ReadStringList, WriteStringList),
      new RdCall<RdScriptPackage, List<RdScriptPackageFile>>(RdScriptPackage.Read, RdScriptPackage.Write, ReadRdScriptPackageFileList, WriteRdScriptPackageFileList),
      new RdCall<RdInitScriptExecutionRequest, Unit>(RdInitScriptExecutionRequest.Read, RdInitScriptExecutionRequest.Write, Serializers.ReadVoid, Serializers.WriteVoid),
      new RdCall<string, string?>(Serializers.ReadString, Serializers.WriteString, ReadStringNullable, WriteStringNullable),
      new RdCall<SetEnvironmentVariableArgs, Unit>(SetEnvironmentVariableArgs.Read, SetEnvironmentVariableArgs.Write, Serializers.ReadVoid, Serializers.WriteVoid),
      new RdCall<GetProjectNameArgs, string>(GetProjectNameArgs.Read, GetProjectNameArgs.Write, Serializers.ReadString, Serializers.WriteString),
      new RdCall<GetProjectPropertyArgs, string?>(GetProjectPropertyArgs.Read, GetProjectPropertyArgs.Write, ReadStringNullable, WriteStringNullable),
      new RdCall<string, RdProject?>(Serializers.ReadString, Serializers.WriteString, ReadRdProjectNullable, WriteRdProjectNullable),
      new RdCall<RdProject, List<string>>(RdProject.Read, RdProject.Write, ReadStringList, WriteStringList),
      new RdCall<Unit, List<RdProject>>(Serializers.ReadVoid, Serializers.WriteVoid, ReadRdProjectList, WriteRdProjectList),
      new RdCall<RdProject, string>(RdProject.Read, RdProject.Write, Serializers.ReadString, Serializers.WriteString),
      new RdCall<RdProject, bool>(RdProject.Read, RdProject.Write, Serializers.ReadBool, Serializers.WriteBool),
      new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid),
      new RdCall<Unit, int>(Serializers.ReadVoid, Serializers.WriteVoid, Serializers.ReadInt, Serializers.WriteInt),
      new RdProperty<RdSelectedItemPair>(RdSelectedItemPair.Read, RdSelectedItemPair.Write),
      new RdProperty<RdSelectedItemPair>(RdSelectedItemPair.Read, RdSelectedItemPair.Write),
      new RdCall<Unit, List<RdSelectableItem>>(Serializers.ReadVoid, Serializers.WriteVoid, ReadRdSelectableItemList, WriteRdSelectableItemList),
      new RdCall<Unit, List<RdSelectableItem>>(Serializers.ReadVoid, Serializers.WriteVoid, ReadRdSelectableItemList, WriteRdSelectableItemList),
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdCall<CompletionArguments, List<RdCompletionResult>>(ReadCompletionArguments, WriteCompletionArguments, ReadRdCompletionResultList, WriteRdCompletionResultList),
      new RdProperty<RdPmcMode?>(ReadRdPmcModeNullable, WriteRdPmcModeNullable),
      new RdProperty<int>(Serializers.ReadInt, Serializers.WriteInt),
      new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool),
      new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool),
      new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool)
    )
    {
    }
    #endregion
    
    #region Properties
    
    /// <summary>
    /// Each of the ten Create...ProcessingSession calls takes no argument and answers with a
    /// CmdletProcessingSession. Their types are identical, so a request reaches the handler for the
    /// matching cmdlet only through the child name it is bound under.
    /// </summary>
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateFindPackageProcessingSession;
    
    /// <summary>
    /// Exposed as IRdEndpoint, the interface for the side that supplies the handler. The same
    /// pattern marks each entity here that the peer invokes and this side answers.
    /// </summary>
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateFindPackageProcessingSession => _CreateFindPackageProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateGetPackageProcessingSession;
    
    /// <summary>
    /// Same shape as the find-package session above; only the bound name
    /// "createGetPackageProcessingSession" tells the two apart on the wire.
    /// </summary>
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateGetPackageProcessingSession => _CreateGetPackageProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateSyncPackageProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateSyncPackageProcessingSession => _CreateSyncPackageProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateInstallPackageProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateInstallPackageProcessingSession => _CreateInstallPackageProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateUpdatePackageProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateUpdatePackageProcessingSession => _CreateUpdatePackageProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateAddBindingRedirectProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateAddBindingRedirectProcessingSession => _CreateAddBindingRedirectProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateUninstallPackageProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateUninstallPackageProcessingSession => _CreateUninstallPackageProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateGetProjectProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateGetProjectProcessingSession => _CreateGetProjectProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateCompleteRemotePackageIdProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateCompleteRemotePackageIdProcessingSession => _CreateCompleteRemotePackageIdProcessingSession;
    
    [NotNull]
    private readonly RdCall<Unit, CmdletProcessingSession> _CreateCompleteRemotePackageVersionProcessingSession;
    
    [NotNull]
    public IRdEndpoint<Unit, CmdletProcessingSession> CreateCompleteRemotePackageVersionProcessingSession => _CreateCompleteRemotePackageVersionProcessingSession;
    
    /// <summary>
    /// Completion endpoints share one shape: an argument object in, a list of RdCompletionResult
    /// out. CompletePackageSource, CompleteProjectName, CompleteSourceItem and CompleteProjectItem
    /// all take the base CompletionArguments, so whatever subtype the sender writes arrives through
    /// the polymorphic reader.
    /// </summary>
    [NotNull]
    private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompletePackageSource;
    
    [NotNull]
    public IRdEndpoint<CompletionArguments, List<RdCompletionResult>> CompletePackageSource => _CompletePackageSource;
    
    /// <summary>
    /// This argument type is read polymorphically. A handler may therefore receive a subtype or the
    /// _Unknown fallback rather than exactly the declared class.
    /// </summary>
    [NotNull]
    private readonly RdCall<InstalledPackageIdCompletionArguments, List<RdCompletionResult>> _CompleteInstalledPackageId;
    
    [NotNull]
    public IRdEndpoint<InstalledPackageIdCompletionArguments, List<RdCompletionResult>> CompleteInstalledPackageId => _CompleteInstalledPackageId;
    
    /// <summary>
    /// The version-completion argument type is read with its own Read method rather than a
    /// polymorphic reader.
    /// </summary>
    [NotNull]
    private readonly RdCall<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>> _CompleteInstalledPackageVersion;
    
    [NotNull]
    public IRdEndpoint<InstalledPackageVersionCompletionArguments, List<RdCompletionResult>> CompleteInstalledPackageVersion => _CompleteInstalledPackageVersion;
    
    /// <summary>
    /// Read polymorphically like the installed-package id arguments, so the same subtype and
    /// fallback cases reach this handler.
    /// </summary>
    [NotNull]
    private readonly RdCall<RemotePackageIdCompletionArguments, List<RdCompletionResult>> _CompleteRemotePackageId;
    
    [NotNull]
    public IRdEndpoint<RemotePackageIdCompletionArguments, List<RdCompletionResult>> CompleteRemotePackageId => _CompleteRemotePackageId;
    
    [NotNull]
    private readonly RdCall<RemotePackageVersionCompletionArguments, List<RdCompletionResult>> _CompleteRemotePackageVersion;
    
    [NotNull]
    public IRdEndpoint<RemotePackageVersionCompletionArguments, List<RdCompletionResult>> CompleteRemotePackageVersion => _CompleteRemotePackageVersion;
    
    [NotNull]
    private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompleteProjectName;
    
    [NotNull]
    public IRdEndpoint<CompletionArguments, List<RdCompletionResult>> CompleteProjectName => _CompleteProjectName;
    
    /// <summary>
    /// Both package queries take an RdScriptPackage. This one answers with plain strings;
    /// GetPackageFiles answers with RdScriptPackageFile entries.
    /// </summary>
    [NotNull]
    private readonly RdCall<RdScriptPackage, List<string>> _GetPackageAssemblyReferences;
    
    [NotNull]
    public IRdEndpoint<RdScriptPackage, List<string>> GetPackageAssemblyReferences => _GetPackageAssemblyReferences;
    
    [NotNull]
    private readonly RdCall<RdScriptPackage, List<RdScriptPackageFile>> _GetPackageFiles;
    
    [NotNull]
    public IRdEndpoint<RdScriptPackage, List<RdScriptPackageFile>> GetPackageFiles => _GetPackageFiles;
    
    /// <summary>
    /// ExecuteInitScript, GetEnvironmentVariable and SetEnvironmentVariable are exposed as IRdCall
    /// rather than IRdEndpoint. This side starts these calls and the peer answers them, the reverse
    /// of the endpoints around them.
    /// </summary>
    [NotNull]
    private readonly RdCall<RdInitScriptExecutionRequest, Unit> _ExecuteInitScript;
    
    /// <summary>
    /// Returns Unit, so the caller learns only whether the peer completed the request or failed,
    /// with no value.
    /// </summary>
    [NotNull]
    public IRdCall<RdInitScriptExecutionRequest, Unit> ExecuteInitScript => _ExecuteInitScript;
    
    [NotNull]
    private readonly RdCall<string, string?> _GetEnvironmentVariable;
    
    /// <summary>
    /// The reply may be null, which is why this call sets ValueCanBeNull and uses the nullable
    /// string serializers; callers must handle a null result.
    /// </summary>
    [NotNull]
    public IRdCall<string, string?> GetEnvironmentVariable => _GetEnvironmentVariable;
    
    [NotNull]
    private readonly RdCall<SetEnvironmentVariableArgs, Unit> _SetEnvironmentVariable;
    
    /// <summary>
    /// Also returns Unit; SetEnvironmentVariableArgs carries everything the peer needs in one
    /// object.
    /// </summary>
    [NotNull]
    public IRdCall<SetEnvironmentVariableArgs, Unit> SetEnvironmentVariable => _SetEnvironmentVariable;
    
    [NotNull]
    private readonly RdCall<GetProjectNameArgs, string> _GetProjectName;
    
    /// <summary>
    /// Answers with a non-null string: its reply uses the plain string serializers, not the
    /// nullable ones.
    /// </summary>
    [NotNull]
    public IRdEndpoint<GetProjectNameArgs, string> GetProjectName => _GetProjectName;
    
    [NotNull]
    private readonly RdCall<GetProjectPropertyArgs, string?> _GetProjectProperty;
    
    /// <summary>
    /// Unlike GetProjectName, this reply may be null, matching its nullable serializers and
    /// ValueCanBeNull flag.
    /// </summary>
    [NotNull]
    public IRdEndpoint<GetProjectPropertyArgs, string?> GetProjectProperty => _GetProjectProperty;
    
    [NotNull]
    private readonly RdCall<string, RdProject?> _GetProjectByUniqueName;
    
    /// <summary>
    /// Takes a plain string and may answer with null instead of an RdProject.
    /// </summary>
    [NotNull]
    public IRdEndpoint<string, RdProject?> GetProjectByUniqueName => _GetProjectByUniqueName;
    
    [NotNull]
    private readonly RdCall<RdProject, List<string>> _GetProjectTypeGuids;
    
    /// <summary>
    /// Takes a project and answers with a list of strings read by ReadStringList.
    /// </summary>
    [NotNull]
    public IRdEndpoint<RdProject, List<string>> GetProjectTypeGuids => _GetProjectTypeGuids;
    
    [NotNull]
    private readonly RdCall<Unit, List<RdProject>> _GetLoadedProjects;
    
    /// <summary>
    /// Takes no argument; the answer is the list of RdProject values the handler returns.
    /// </summary>
    [NotNull]
    public IRdEndpoint<Unit, List<RdProject>> GetLoadedProjects => _GetLoadedProjects;
    
    [NotNull]
    private readonly RdCall<RdProject, string> _GetProjectFullPath;
    
    [NotNull]
    public IRdEndpoint<RdProject, string> GetProjectFullPath => _GetProjectFullPath;
    
    [NotNull]
    private readonly RdCall<RdProject, bool> _IsCPSProject;
    
    [NotNull]
    public IRdEndpoint<RdProject, bool> IsCPSProject => _IsCPSProject;
    
    /// <summary>
    /// ShowPMC is the only signal in the model. A signal carries no reply, so the sender gets no
    /// confirmation that anything handled it.
    /// </summary>
    [NotNull]
    private readonly RdSignal<Unit> _ShowPMC;
    
    [NotNull]
    public ISignal<Unit> ShowPMC => _ShowPMC;
    
    [NotNull]
    private readonly RdCall<Unit, int> _StartEnvDteHost;
    
    /// <summary>
    /// Unit in and int out, answered on this side like the other endpoints.
    /// </summary>
    [NotNull]
    public IRdEndpoint<Unit, int> StartEnvDteHost => _StartEnvDteHost;
    
    /// <summary>
    /// The selected source and project items are properties shared by both peers. A value set on
    /// either side is propagated to the other, and observers of the IViewableProperty see each
    /// change.
    /// </summary>
    [NotNull]
    private readonly RdProperty<RdSelectedItemPair> _SelectedSourceItem;
    
    [NotNull]
    public IViewableProperty<RdSelectedItemPair> SelectedSourceItem => _SelectedSourceItem;
    
    [NotNull]
    private readonly RdProperty<RdSelectedItemPair> _SelectedProjectItem;
    
    [NotNull]
    public IViewableProperty<RdSelectedItemPair> SelectedProjectItem => _SelectedProjectItem;
    
    /// <summary>
    /// The available items are fetched on request as RdSelectableItem lists, apart from the
    /// selected-item properties.
    /// </summary>
    [NotNull]
    private readonly RdCall<Unit, List<RdSelectableItem>> _GetAvailableSourceItems;
    
    [NotNull]
    public IRdEndpoint<Unit, List<RdSelectableItem>> GetAvailableSourceItems => _GetAvailableSourceItems;
    
    [NotNull]
    private readonly RdCall<Unit, List<RdSelectableItem>> _GetAvailableProjectItems;
    
    [NotNull]
    public IRdEndpoint<Unit, List<RdSelectableItem>> GetAvailableProjectItems => _GetAvailableProjectItems;
    
    /// <summary>
    /// Completion for source and project items uses the base CompletionArguments and the shared
    /// completion-result reply.
    /// </summary>
    [NotNull]
    private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompleteSourceItem;
    
    [NotNull]
    public IRdEndpoint<CompletionArguments, List<RdCompletionResult>> CompleteSourceItem => _CompleteSourceItem;
    
    [NotNull]
    private readonly RdCall<CompletionArguments, List<RdCompletionResult>> _CompleteProjectItem;
    
    [NotNull]
    public IRdEndpoint<CompletionArguments, List<RdCompletionResult>> CompleteProjectItem => _CompleteProjectItem;
    
    /// <summary>
    /// pmcMode is the only property that accepts null, so observers may see null as well as any
    /// RdPmcMode value.
    /// </summary>
    [NotNull]
    private readonly RdProperty<RdPmcMode?> _PmcMode;
    
    [NotNull]
    public IViewableProperty<RdPmcMode?> PmcMode => _PmcMode;
    
    /// <summary>
    /// Shared int property; changes made on either peer reach the other.
    /// </summary>
    [NotNull]
    private readonly RdProperty<int> _SessionId;
    
    [NotNull]
    public IViewableProperty<int> SessionId => _SessionId;
    
    /// <summary>
    /// The three bool properties are shared flags. A change made on one side reaches the other and
    /// can be observed through the viewable-property interface.
    /// </summary>
    [NotNull]
    private readonly RdProperty<bool> _PowerShellInitialized;
    
    [NotNull]
    public IViewableProperty<bool> PowerShellInitialized => _PowerShellInitialized;
    
    [NotNull]
    private readonly RdProperty<bool> _InitialScriptExecutionComplete;
    
    [NotNull]
    public IViewableProperty<bool> InitialScriptExecutionComplete => _InitialScriptExecutionComplete;
    
    [NotNull]
    private readonly RdProperty<bool> _SelectableItemsAvailable;
    
    [NotNull]
    public IViewableProperty<bool> SelectableItemsAvailable => _SelectableItemsAvailable;
    #endregion
    
    /// <summary>
    /// Creates the model on a live protocol. It first builds all entities through the parameterless
    /// constructor, then assigns ids, then binds. The order matters because binding relies on the
    /// ids assigned just before. The model stays bound until the given lifetime ends.
    /// </summary>
    public RdPsModuleBackendModel(Lifetime lifetime, IProtocol protocol) : this()
    {
      // The root id is mixed from the fixed model name, so both peers arrive at the same id
      // without exchanging it. The children's ids then follow from their keys in BindableChildren.
      Identify(protocol.Identities, RdId.Root.Mix("RdPsModuleBackendModel"));
      // Binds the model and its children to the protocol under the same fixed name. Each side must
      // do this before it can exchange messages on these entities.
      BindTopLevel(lifetime, protocol, "RdPsModuleBackendModel");
    }
    
    /// <summary>
    /// Writes a multi-line dump: the model name, then one indented "name = value" line per entity
    /// in constructor order, then a closing parenthesis.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPsModuleBackendModel (");
      // IndentCookie indents the member lines and restores the previous indent when the using
      // block ends, including when a PrintEx call throws.
      using (printer.IndentCookie())
      {
        printer.Print("createFindPackageProcessingSession = "); _CreateFindPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createGetPackageProcessingSession = "); _CreateGetPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createSyncPackageProcessingSession = "); _CreateSyncPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createInstallPackageProcessingSession = "); _CreateInstallPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createUpdatePackageProcessingSession = "); _CreateUpdatePackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createAddBindingRedirectProcessingSession = "); _CreateAddBindingRedirectProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createUninstallPackageProcessingSession = "); _CreateUninstallPackageProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createGetProjectProcessingSession = "); _CreateGetProjectProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createCompleteRemotePackageIdProcessingSession = "); _CreateCompleteRemotePackageIdProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("createCompleteRemotePackageVersionProcessingSession = "); _CreateCompleteRemotePackageVersionProcessingSession.PrintEx(printer); printer.Println();
        printer.Print("completePackageSource = "); _CompletePackageSource.PrintEx(printer); printer.Println();
        printer.Print("completeInstalledPackageId = "); _CompleteInstalledPackageId.PrintEx(printer); printer.Println();
        printer.Print("completeInstalledPackageVersion = "); _CompleteInstalledPackageVersion.PrintEx(printer); printer.Println();
        printer.Print("completeRemotePackageId = "); _CompleteRemotePackageId.PrintEx(printer); printer.Println();
        printer.Print("completeRemotePackageVersion = "); _CompleteRemotePackageVersion.PrintEx(printer); printer.Println();
        printer.Print("completeProjectName = "); _CompleteProjectName.PrintEx(printer); printer.Println();
        printer.Print("getPackageAssemblyReferences = "); _GetPackageAssemblyReferences.PrintEx(printer); printer.Println();
        printer.Print("getPackageFiles = "); _GetPackageFiles.PrintEx(printer); printer.Println();
        printer.Print("executeInitScript = "); _ExecuteInitScript.PrintEx(printer); printer.Println();
        printer.Print("getEnvironmentVariable = "); _GetEnvironmentVariable.PrintEx(printer); printer.Println();
        printer.Print("setEnvironmentVariable = "); _SetEnvironmentVariable.PrintEx(printer); printer.Println();
        printer.Print("getProjectName = "); _GetProjectName.PrintEx(printer); printer.Println();
        printer.Print("getProjectProperty = "); _GetProjectProperty.PrintEx(printer); printer.Println();
        printer.Print("getProjectByUniqueName = "); _GetProjectByUniqueName.PrintEx(printer); printer.Println();
        printer.Print("getProjectTypeGuids = "); _GetProjectTypeGuids.PrintEx(printer); printer.Println();
        printer.Print("getLoadedProjects = "); _GetLoadedProjects.PrintEx(printer); printer.Println();
        printer.Print("getProjectFullPath = "); _GetProjectFullPath.PrintEx(printer); printer.Println();
        printer.Print("isCPSProject = "); _IsCPSProject.PrintEx(printer); printer.Println();
        printer.Print("showPMC = "); _ShowPMC.PrintEx(printer); printer.Println();
        printer.Print("startEnvDteHost = "); _StartEnvDteHost.PrintEx(printer); printer.Println();
        printer.Print("selectedSourceItem = "); _SelectedSourceItem.PrintEx(printer); printer.Println();
        printer.Print("selectedProjectItem = "); _SelectedProjectItem.PrintEx(printer); printer.Println();
        printer.Print("getAvailableSourceItems = "); _GetAvailableSourceItems.PrintEx(printer); printer.Println();
        printer.Print("getAvailableProjectItems = "); _GetAvailableProjectItems.PrintEx(printer); printer.Println();
        printer.Print("completeSourceItem = "); _CompleteSourceItem.PrintEx(printer); printer.Println();
        printer.Print("completeProjectItem = "); _CompleteProjectItem.PrintEx(printer); printer.Println();
        printer.Print("pmcMode = "); _PmcMode.PrintEx(printer); printer.Println();
        printer.Print("sessionId = "); _SessionId.PrintEx(printer); printer.Println();
        printer.Print("powerShellInitialized = "); _PowerShellInitialized.PrintEx(printer); printer.Println();
        printer.Print("initialScriptExecutionComplete = "); _InitialScriptExecutionComplete.PrintEx(printer); printer.Println();
        printer.Print("selectableItemsAvailable = "); _SelectableItemsAvailable.PrintEx(printer); printer.Println();
      }
      // The closing parenthesis is printed without a line break, so a caller can keep writing on
      // the same line.
      printer.Print(")");
    }
    
    /// <summary>
    /// Runs Print with a SingleLinePrettyPrinter, so ToString gives the same member dump on one
    /// line.
    /// </summary>
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
}
