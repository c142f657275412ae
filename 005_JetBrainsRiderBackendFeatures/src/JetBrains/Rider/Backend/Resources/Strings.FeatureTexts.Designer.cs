namespace JetBrains.Rider.Backend.Resources
{
  #region Namespace imports

  using System;
  using System.Globalization;

  #endregion

  public static partial class Strings
  {
    /// <summary>
    ///   Looks up a localized string similar to Type Hierarchy.
    /// </summary>
    public static string RiderBrowseTypeHierarchyAction_Title_Type_Hierarchy
    {
      get
      {
        return Strings.ResourceManager.GetString("RiderBrowseTypeHierarchyAction_Title_Type_Hierarchy", (CultureInfo) null);
      }
    }

    /// <summary>
    ///   Looks up a localized string similar to Starts a project build when you request a build of the project that references the current one.
    /// </summary>
    public static string BuildOnReferenceProjectDescription
    {
      get
      {
        return Strings.ResourceManager.GetString("BuildOnReferenceProjectDescription", (CultureInfo) null);
      }
    }

    public static string WaitingForTheFirstSolutionLoad_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("WaitingForTheFirstSolutionLoad_Text", (CultureInfo) null);
      }
    }

    public static string WebConfigErrorsDefaultSettings_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("WebConfigErrorsDefaultSettings_Text", (CultureInfo) null);
      }
    }

    public static string ShowClassInstances_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ShowClassInstances_Text", (CultureInfo) null);
      }
    }

    public static string ShowInstancesOf__Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ShowInstancesOf__Text", (CultureInfo) null);
      }
    }

    public static string SkipToCursor_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SkipToCursor_Text", (CultureInfo) null);
      }
    }

    public static string RunToCursor_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("RunToCursor_Text", (CultureInfo) null);
      }
    }

    public static string SmartStepInto_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SmartStepInto_Text", (CultureInfo) null);
      }
    }

    public static string Decompress__Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Decompress__Text", (CultureInfo) null);
      }
    }

    public static string UseSourcesFromSymbolFilesWhenAvailable_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("UseSourcesFromSymbolFilesWhenAvailable_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string AllowDownloadingSymbolsFromRemoteLocations_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("AllowDownloadingSymbolsFromRemoteLocations_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string EnablePrivateSourceLinkSupport_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnablePrivateSourceLinkSupport_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string DecompileMethods_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DecompileMethods_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string ShowNonPublicCompiledItemsInGoToResults_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ShowNonPublicCompiledItemsInGoToResults_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string WindowsFormsDesignerSaving_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("WindowsFormsDesignerSaving_Caption", (CultureInfo) null);
      }
    }

    public static string DesignerSaving_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DesignerSaving_Text", (CultureInfo) null);
      }
    }

    public static string Saving__Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Saving__Text", (CultureInfo) null);
      }
    }

    public static string EnableWindowsFormsDesigner_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnableWindowsFormsDesigner_Text", (CultureInfo) null);
      }
    }

    public static string RestartRequired_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("RestartRequired_Text", (CultureInfo) null);
      }
    }

    public static string EnableDesignerExceptionsNavigation_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnableDesignerExceptionsNavigation_Text", (CultureInfo) null);
      }
    }

    public static string AnalysingSolution__Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("AnalysingSolution__Caption", (CultureInfo) null);
      }
    }

    public static string CouplingAnalysis_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("CouplingAnalysis_Text", (CultureInfo) null);
      }
    }

    public static string BuildTypeDependenciesMap_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("BuildTypeDependenciesMap_Text", (CultureInfo) null);
      }
    }

    public static string Search_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Search_Text", (CultureInfo) null);
      }
    }

    public static string SelectFolder_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SelectFolder_Text", (CultureInfo) null);
      }
    }

    public static string SelectFolders_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SelectFolders_Text", (CultureInfo) null);
      }
    }

    public static string InvalidText_Error__Text
    {
      get
      {
        return Strings.ResourceManager.GetString("InvalidText_Error__Text", (CultureInfo) null);
      }
    }

    public static string TargetOS_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("TargetOS_Text", (CultureInfo) null);
      }
    }

    public static string EnableDockerSupportInProject__Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("EnableDockerSupportInProject__Caption", (CultureInfo) null);
      }
    }

    public static string CodeStyleConfiguration_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("CodeStyleConfiguration_Caption", (CultureInfo) null);
      }
    }

    public static string NothingToGenerate_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("NothingToGenerate_Text", (CultureInfo) null);
      }
    }

    public static string GoTo__Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("GoTo__Caption", (CultureInfo) null);
      }
    }

    public static string Exception_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Exception_Text", (CultureInfo) null);
      }
    }

    public static string EnterTypeName_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnterTypeName_Text", (CultureInfo) null);
      }
    }

    public static string DeclaredElementKind_Type_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DeclaredElementKind_Type_Text", (CultureInfo) null);
      }
    }

    public static string GeneralSettings_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("GeneralSettings_Text", (CultureInfo) null);
      }
    }

    public static string EnableHotReloadWhenDebugging_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnableHotReloadWhenDebugging_Text", (CultureInfo) null);
      }
    }

    public static string AutomaticallyApplyChangesOnStepAndResume_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("AutomaticallyApplyChangesOnStepAndResume_Text", (CultureInfo) null);
      }
    }

    public static string EnableHotReloadWhenRunningWithoutDebugging_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnableHotReloadWhenRunningWithoutDebugging_Text", (CultureInfo) null);
      }
    }

    public static string Net8AndLater_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Net8AndLater_Text", (CultureInfo) null);
      }
    }

    public static string ExcludingMono_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ExcludingMono_Text", (CultureInfo) null);
      }
    }

    public static string EnableXAMLHotReloadForXamarinForms_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("EnableXAMLHotReloadForXamarinForms_Text", (CultureInfo) null);
      }
    }

    public static string HowItWorks_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("HowItWorks_Text", (CultureInfo) null);
      }
    }

    public static string FindSimilarIssuesInCustomScope_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("FindSimilarIssuesInCustomScope_Text", (CultureInfo) null);
      }
    }

    public static string ExpandTreeNode_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ExpandTreeNode_Text", (CultureInfo) null);
      }
    }

    public static string GettingProfiles_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("GettingProfiles_Text", (CultureInfo) null);
      }
    }

    public static string ToolSettings_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ToolSettings_Header_Text", (CultureInfo) null);
      }
    }

    public static string Arguments_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Arguments_Text", (CultureInfo) null);
      }
    }

    public static string ToolWindowBehavior_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ToolWindowBehavior_Header_Text", (CultureInfo) null);
      }
    }

    public static string Other_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Other_Header_Text", (CultureInfo) null);
      }
    }

    public static string OpeningCInteractiveToolFocusesToolWindow_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("OpeningCInteractiveToolFocusesToolWindow_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string OpeningCInteractiveToolFocusesToolWindow_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("OpeningCInteractiveToolFocusesToolWindow_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string SendLineFocusesToolWindow_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SendLineFocusesToolWindow_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string SendLineFocusesToolWindow_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("SendLineFocusesToolWindow_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string SendLineMovesCaretDown_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SendLineMovesCaretDown_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string SendLineMovesCaretDown_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("SendLineMovesCaretDown_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string ActionReferenceInCInteractiveBuilds_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ActionReferenceInCInteractiveBuilds_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string ActionReferenceInCInteractiveBuilds_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("ActionReferenceInCInteractiveBuilds_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string CInteractiveTool_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("CInteractiveTool_Text", (CultureInfo) null);
      }
    }

    public static string PathToCInteractiveTool_FileChooserOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("PathToCInteractiveTool_FileChooserOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string RiderRequiresACInteractiveToolSuchAs_CommentText_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("RiderRequiresACInteractiveToolSuchAs_CommentText_Text", (CultureInfo) null);
      }
    }

    public static string DefaultRiderFileTemplates_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DefaultRiderFileTemplates_Text", (CultureInfo) null);
      }
    }

    public static string AllTemplates_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("AllTemplates_Text", (CultureInfo) null);
      }
    }

    public static string RiderRazorFileTemplates_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("RiderRazorFileTemplates_Text", (CultureInfo) null);
      }
    }

    public static string HelloWorld_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("HelloWorld_Text", (CultureInfo) null);
      }
    }

    public static string AnyNETProjects_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("AnyNETProjects_Text", (CultureInfo) null);
      }
    }

    public static string NETFrameworkProjects_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("NETFrameworkProjects_Text", (CultureInfo) null);
      }
    }

    public static string NETStandardProjects_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("NETStandardProjects_Text", (CultureInfo) null);
      }
    }

    public static string NETProjectsWithSDKStyleProjectFile_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("NETProjectsWithSDKStyleProjectFile_Text", (CultureInfo) null);
      }
    }

    public static string NETCoreProjects_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("NETCoreProjects_Text", (CultureInfo) null);
      }
    }

    public static string RunToCursorNonStop_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("RunToCursorNonStop_Text", (CultureInfo) null);
      }
    }

    public static string WinFormsRiderFileTemplates_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("WinFormsRiderFileTemplates_Text", (CultureInfo) null);
      }
    }

    public static string Solution_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Solution_Text", (CultureInfo) null);
      }
    }

    public static string ThisNavigationIsNotImplementedYet_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ThisNavigationIsNotImplementedYet_Text", (CultureInfo) null);
      }
    }

    public static string _IsNotAValidNuGetProject_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("_IsNotAValidNuGetProject_Text", (CultureInfo) null);
      }
    }

    public static string ThereAreNoAnyPackagesIn__Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ThereAreNoAnyPackagesIn__Text", (CultureInfo) null);
      }
    }

    public static string _IsNotFrameworkProject_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("_IsNotFrameworkProject_Text", (CultureInfo) null);
      }
    }

    public static string _IsAlreadyUsingPackageReferences_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("_IsAlreadyUsingPackageReferences_Text", (CultureInfo) null);
      }
    }

    public static string _CanTUsePackageReferences_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("_CanTUsePackageReferences_Text", (CultureInfo) null);
      }
    }

    public static string Search_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Search_Header_Text", (CultureInfo) null);
      }
    }

    public static string IncludePrerelease_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("IncludePrerelease_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string IncludePrereleaseVersionsOfPackages_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("IncludePrereleaseVersionsOfPackages_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string IncludeUnlisted_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("IncludeUnlisted_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string IncludeUnlistedVersionsOfPackagesIn_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("IncludeUnlistedVersionsOfPackagesIn_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string SearchInDotnetfeedBlobFeeds_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SearchInDotnetfeedBlobFeeds_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string EnablePackageSearchInAzureBlobsNuGet_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("EnablePackageSearchInAzureBlobsNuGet_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string InstallAndUpdate_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("InstallAndUpdate_Header_Text", (CultureInfo) null);
      }
    }

    public static string Ignore_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Ignore_Text", (CultureInfo) null);
      }
    }

    public static string IgnoreDependenciesSkipsInstallingAny_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("IgnoreDependenciesSkipsInstallingAny_ToolTip", (CultureInfo) null);
      }
    }

    public static string Lowest_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Lowest_Text", (CultureInfo) null);
      }
    }

    public static string Highest_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Highest_Text", (CultureInfo) null);
      }
    }

    public static string HighestMinor_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("HighestMinor_Text", (CultureInfo) null);
      }
    }

    public static string HighestPatch_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("HighestPatch_Text", (CultureInfo) null);
      }
    }

    public static string LowestInstallsTheDependencyWithTheMinimal_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("LowestInstallsTheDependencyWithTheMinimal_ToolTip", (CultureInfo) null);
      }
    }

    public static string HighestPatchInstallsTheVersionWithThe_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("HighestPatchInstallsTheVersionWithThe_ToolTip", (CultureInfo) null);
      }
    }

    public static string HighestMinorInstallsTheVersionWithThe_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("HighestMinorInstallsTheVersionWithThe_ToolTip", (CultureInfo) null);
      }
    }

    public static string HighestInstallsTheHighestAvailableVersion_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("HighestInstallsTheHighestAvailableVersion_ToolTip", (CultureInfo) null);
      }
    }

    public static string Prompt_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Prompt_Text", (CultureInfo) null);
      }
    }

    public static string PromptInstructsNuGetToAskWhetherToKeep_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("PromptInstructsNuGetToAskWhetherToKeep_ToolTip", (CultureInfo) null);
      }
    }

    public static string IgnoreAll_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("IgnoreAll_Text", (CultureInfo) null);
      }
    }

    public static string OverwriteAll_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("OverwriteAll_Text", (CultureInfo) null);
      }
    }

    public static string IgnoreAllInstructsNuGetToSkipOverwriting_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("IgnoreAllInstructsNuGetToSkipOverwriting_ToolTip", (CultureInfo) null);
      }
    }

    public static string OverwriteAllInstructsNuGetToOverwrite_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("OverwriteAllInstructsNuGetToOverwrite_ToolTip", (CultureInfo) null);
      }
    }

    public static string Uninstall_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Uninstall_Header_Text", (CultureInfo) null);
      }
    }

    public static string RemoveDependencies_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("RemoveDependencies_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string ForceUninstallEvenIfThereAreDependencies_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ForceUninstallEvenIfThereAreDependencies_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string WhenCheckedRemovesAnyDependentPackages_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("WhenCheckedRemovesAnyDependentPackages_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string WhenCheckedUninstallsAPackageEvenIf_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("WhenCheckedUninstallsAPackageEvenIf_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string Restore_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Restore_Header_Text", (CultureInfo) null);
      }
    }

    public static string AllowRiderToRestoreMissingPackages_ComboEnum_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("AllowRiderToRestoreMissingPackages_ComboEnum_Caption", (CultureInfo) null);
      }
    }

    public static string AutomaticallyRestoreMissingPackages_ComboEnum_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("AutomaticallyRestoreMissingPackages_ComboEnum_Caption", (CultureInfo) null);
      }
    }

    public static string PackageReferenceRestoreEngine_ComboEnum_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("PackageReferenceRestoreEngine_ComboEnum_Caption", (CultureInfo) null);
      }
    }

    public static string SmartRestoreOnBuild_BoolOption_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("SmartRestoreOnBuild_BoolOption_Text", (CultureInfo) null);
      }
    }

    public static string UseHeuristicsToDetermineWhetherARestore_BoolOption_ToolTip
    {
      get
      {
        return Strings.ResourceManager.GetString("UseHeuristicsToDetermineWhetherARestore_BoolOption_ToolTip", (CultureInfo) null);
      }
    }

    public static string PackageManagement_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("PackageManagement_Header_Text", (CultureInfo) null);
      }
    }

    public static string DefaultPackageManagementFormat_ComboEnum_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("DefaultPackageManagementFormat_ComboEnum_Caption", (CultureInfo) null);
      }
    }

    public static string ReadMore_ComboEnum_TextSuffix
    {
      get
      {
        return Strings.ResourceManager.GetString("ReadMore_ComboEnum_TextSuffix", (CultureInfo) null);
      }
    }

    public static string CredentialProviders_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("CredentialProviders_Header_Text", (CultureInfo) null);
      }
    }

    public static string UseCredentialProvidersRequiresRestart_ComboEnum_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("UseCredentialProvidersRequiresRestart_ComboEnum_Caption", (CultureInfo) null);
      }
    }

    public static string Internal_Header_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Internal_Header_Text", (CultureInfo) null);
      }
    }

    public static string PackageSpecDumpStrategy_ComboEnum_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("PackageSpecDumpStrategy_ComboEnum_Caption", (CultureInfo) null);
      }
    }

    public static string DependencyBehavior_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DependencyBehavior_Text", (CultureInfo) null);
      }
    }

    public static string FileConflictAction_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("FileConflictAction_Text", (CultureInfo) null);
      }
    }

    public static string FileConflict_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("FileConflict_Caption", (CultureInfo) null);
      }
    }

    public static string Yes_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Yes_Text", (CultureInfo) null);
      }
    }

    public static string YesToAll_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("YesToAll_Text", (CultureInfo) null);
      }
    }

    public static string No_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("No_Text", (CultureInfo) null);
      }
    }

    public static string NoToAll_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("NoToAll_Text", (CultureInfo) null);
      }
    }

    public static string NuGet__Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("NuGet__Caption", (CultureInfo) null);
      }
    }

    public static string MappedFileOrFolderIsNotSpecified_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("MappedFileOrFolderIsNotSpecified_Text", (CultureInfo) null);
      }
    }

    public static string IllegalCharactersInPath_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("IllegalCharactersInPath_Text", (CultureInfo) null);
      }
    }

    public static string FileOrFolderDoesNotExist_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("FileOrFolderDoesNotExist_Text", (CultureInfo) null);
      }
    }

    public static string FileOrFolderIsOutsideTheCurrentProject_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("FileOrFolderIsOutsideTheCurrentProject_Text", (CultureInfo) null);
      }
    }

    public static string PathMappingHelpsRiderAnalyzeResources_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("PathMappingHelpsRiderAnalyzeResources_Text", (CultureInfo) null);
      }
    }

    public static string PathMappingFor__Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("PathMappingFor__Caption", (CultureInfo) null);
      }
    }

    public static string CollectingAndInstantiatingProblemDiagnostics_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("CollectingAndInstantiatingProblemDiagnostics_Text", (CultureInfo) null);
      }
    }

    public static string ProcessingAssemblies_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ProcessingAssemblies_Text", (CultureInfo) null);
      }
    }

    public static string DiagnosticsWithoutDumpActionFound_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DiagnosticsWithoutDumpActionFound_Text", (CultureInfo) null);
      }
    }

    public static string DiagnosticTypesN__Text
    {
      get
      {
        return Strings.ResourceManager.GetString("DiagnosticTypesN__Text", (CultureInfo) null);
      }
    }

    public static string Internal_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("Internal_Text", (CultureInfo) null);
      }
    }

    public static string ErrorDuringLoadingSolution_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ErrorDuringLoadingSolution_Text", (CultureInfo) null);
      }
    }

    public static string WarningDuringLoadingSolution_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("WarningDuringLoadingSolution_Text", (CultureInfo) null);
      }
    }

    public static string ErrorDuringLoadingProject_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ErrorDuringLoadingProject_Text", (CultureInfo) null);
      }
    }

    public static string WarningDuringLoadingProject_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("WarningDuringLoadingProject_Text", (CultureInfo) null);
      }
    }

    public static string ExpandingProjectTemplateDots_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ExpandingProjectTemplateDots_Text", (CultureInfo) null);
      }
    }

    public static string CreatingSolutionFile_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("CreatingSolutionFile_Text", (CultureInfo) null);
      }
    }

    public static string CollectingProjectsInformation_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("CollectingProjectsInformation_Text", (CultureInfo) null);
      }
    }

    public static string GeneratingSolutionFile_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("GeneratingSolutionFile_Text", (CultureInfo) null);
      }
    }

    public static string ExpandingProjectTemplate_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ExpandingProjectTemplate_Text", (CultureInfo) null);
      }
    }

    public static string UniversalWindowsPlatformSDK_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("UniversalWindowsPlatformSDK_Text", (CultureInfo) null);
      }
    }

    public static string UniversalWindowsPlatformSDKIsRequired_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("UniversalWindowsPlatformSDKIsRequired_Caption", (CultureInfo) null);
      }
    }

    public static string UniversalWindowsPlatformSDKSupportedUnloadUWP_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("UniversalWindowsPlatformSDKSupportedUnloadUWP_Text", (CultureInfo) null);
      }
    }

    public static string UniversalWindowsPlatformSDKSupported_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("UniversalWindowsPlatformSDKSupported_Text", (CultureInfo) null);
      }
    }

    public static string UWPProjectIsBasedOnProjectJsonAndIs_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("UWPProjectIsBasedOnProjectJsonAndIs_Text", (CultureInfo) null);
      }
    }

    public static string TargetPlatformVersion_IsNotInstalled_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("TargetPlatformVersion_IsNotInstalled_Text", (CultureInfo) null);
      }
    }

    public static string JavaDevelopmentKit_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("JavaDevelopmentKit_Text", (CultureInfo) null);
      }
    }

    public static string ChangeJDKPathInRiderSettings_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("ChangeJDKPathInRiderSettings_Text", (CultureInfo) null);
      }
    }

    public static string AndroidSDKPlatformRequiredForProject_Caption
    {
      get
      {
        return Strings.ResourceManager.GetString("AndroidSDKPlatformRequiredForProject_Caption", (CultureInfo) null);
      }
    }

    public static string AndroidSDKPlatformForApplicationAPI_Text
    {
      get
      {
        return Strings.ResourceManager.GetString("AndroidSDKPlatformForApplicationAPI_Text", (CultureInfo) null);
      }
    }
        /// <summary>
        ///   Looks up a localized string similar to Turning Off &lt;customErrors&gt; In All Web.Configs In The Solution.
        /// </summary>
        public static string AspNetErrorsDefaultSettings_Text
        {
            get
            {
                return ResourceManager.GetString("AspNetErrorsDefaultSettings_Text", null);
            }
        }
  }
}
