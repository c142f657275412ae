namespace JetBrains.Rider.Backend.Resources
{

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static partial class Strings
    {

        /// <summary>
        ///   Looks up a localized string similar to *auto generated*.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Generated
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Generated", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Related Symbols.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Related_Symbols
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Related_Symbols", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Related Usages.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Related_Usages
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Related_Usages", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dynamic.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Dynamic
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Documentation.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Documentation
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Documentation", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dynamic (smart).
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dynamic (other).
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Dynamic__other_
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic__other_", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Other
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Other", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dependent code.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_DependentCode
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_DependentCode", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Macro body.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_MacroBody
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_MacroBody", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Inactive code.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_InactiveCode
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_InactiveCode", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Textual.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Textual
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Textual", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Textual (fuzzy).
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Compiled.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Compiled
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Compiled", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Extension for objects.
        /// </summary>
        public static string RiderUsageLocalizer_ToLocalizedString_Extension_for_objects
        {
            get
            {
                return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Extension_for_objects", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type Hierarchy: .
        /// </summary>
        public static string RiderBrowseTypeHierarchyAction_Title_Type_Hierarchy
        {
            get
            {
                return ResourceManager.GetString("RiderBrowseTypeHierarchyAction_Title_Type_Hierarchy", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Forces Rider to build any reference project. Leave disabled for faster user experience..
        /// </summary>
        public static string BuildOnReferenceProjectDescription
        {
            get
            {
                return ResourceManager.GetString("BuildOnReferenceProjectDescription", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Waiting for the first solution load.
        /// </summary>
        public static string WaitingForTheFirstSolutionLoad_Text
        {
            get
            {
                return ResourceManager.GetString("WaitingForTheFirstSolutionLoad_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Turning Off &lt;customErrors&gt; In Current Web.Config.
        /// </summary>
        public static string WebConfigErrorsDefaultSettings_Text
        {
            get
            {
                return ResourceManager.GetString("WebConfigErrorsDefaultSettings_Text", null);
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

        /// <summary>
        ///   Looks up a localized string similar to Show Class Instances.
        /// </summary>
        public static string ShowClassInstances_Text
        {
            get
            {
                return ResourceManager.GetString("ShowClassInstances_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show Instances of .
        /// </summary>
        public static string ShowInstancesOf__Text
        {
            get
            {
                return ResourceManager.GetString("ShowInstancesOf__Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Skip to Cursor.
        /// </summary>
        public static string SkipToCursor_Text
        {
            get
            {
                return ResourceManager.GetString("SkipToCursor_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run to Cursor.
        /// </summary>
        public static string RunToCursor_Text
        {
            get
            {
                return ResourceManager.GetString("RunToCursor_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smart Step Into.
        /// </summary>
        public static string SmartStepInto_Text
        {
            get
            {
                return ResourceManager.GetString("SmartStepInto_Text", null);
            }
        }

        public static string Decompress__Text
        {
            get
            {
                return ResourceManager.GetString("Decompress__Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use sources from symbol files when available.
        /// </summary>
        public static string UseSourcesFromSymbolFilesWhenAvailable_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("UseSourcesFromSymbolFilesWhenAvailable_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Allow downloading symbols from remote locations.
        /// </summary>
        public static string AllowDownloadingSymbolsFromRemoteLocations_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("AllowDownloadingSymbolsFromRemoteLocations_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable support of private source link servers.
        /// </summary>
        public static string EnablePrivateSourceLinkSupport_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("EnablePrivateSourceLinkSupport_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Decompile methods.
        /// </summary>
        public static string DecompileMethods_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("DecompileMethods_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Show non-public compiled items in &apos;Go to&apos; results.
        /// </summary>
        public static string ShowNonPublicCompiledItemsInGoToResults_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("ShowNonPublicCompiledItemsInGoToResults_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to WindowsFormsDesignerSaving.
        /// </summary>
        public static string WindowsFormsDesignerSaving_Caption
        {
            get
            {
                return ResourceManager.GetString("WindowsFormsDesignerSaving_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This change will take place after the current file is saved.
        /// </summary>
        public static string DesignerSaving_Text
        {
            get
            {
                return ResourceManager.GetString("DesignerSaving_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Saving .
        /// </summary>
        public static string Saving__Text
        {
            get
            {
                return ResourceManager.GetString("Saving__Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Windows Forms Designer.
        /// </summary>
        public static string EnableWindowsFormsDesigner_Text
        {
            get
            {
                return ResourceManager.GetString("EnableWindowsFormsDesigner_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rider needs to be restarted before the plugin will apply to   Do you want to restart now?.
        /// </summary>
        public static string RestartRequired_Text
        {
            get
            {
                return ResourceManager.GetString("RestartRequired_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Designer exceptions navigation.
        /// </summary>
        public static string EnableDesignerExceptionsNavigation_Text
        {
            get
            {
                return ResourceManager.GetString("EnableDesignerExceptionsNavigation_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Analysing solution .
        /// </summary>
        public static string AnalysingSolution__Caption
        {
            get
            {
                return ResourceManager.GetString("AnalysingSolution__Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Coupling analysis.
        /// </summary>
        public static string CouplingAnalysis_Text
        {
            get
            {
                return ResourceManager.GetString("CouplingAnalysis_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Build type dependencies map.
        /// </summary>
        public static string BuildTypeDependenciesMap_Text
        {
            get
            {
                return ResourceManager.GetString("BuildTypeDependenciesMap_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string Search_Text
        {
            get
            {
                return ResourceManager.GetString("Search_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select a folder.
        /// </summary>
        public static string SelectFolder_Text
        {
            get
            {
                return ResourceManager.GetString("SelectFolder_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select folders.
        /// </summary>
        public static string SelectFolders_Text
        {
            get
            {
                return ResourceManager.GetString("SelectFolders_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid Settings Template Format. Error: .
        /// </summary>
        public static string InvalidText_Error__Text
        {
            get
            {
                return ResourceManager.GetString("InvalidText_Error__Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Target OS.
        /// </summary>
        public static string TargetOS_Text
        {
            get
            {
                return ResourceManager.GetString("TargetOS_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Docker support in project.
        /// </summary>
        public static string EnableDockerSupportInProject__Caption
        {
            get
            {
                return ResourceManager.GetString("EnableDockerSupportInProject__Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Configure code style.
        /// </summary>
        public static string CodeStyleConfiguration_Caption
        {
            get
            {
                return ResourceManager.GetString("CodeStyleConfiguration_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Nothing to generate.
        /// </summary>
        public static string NothingToGenerate_Text
        {
            get
            {
                return ResourceManager.GetString("NothingToGenerate_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Go To.
        /// </summary>
        public static string GoTo__Caption
        {
            get
            {
                return ResourceManager.GetString("GoTo__Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Exception.
        /// </summary>
        public static string Exception_Text
        {
            get
            {
                return ResourceManager.GetString("Exception_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enter type name for navigation. Be aware, Find Usages is not yet support this navigation.
        /// </summary>
        public static string EnterTypeName_Text
        {
            get
            {
                return ResourceManager.GetString("EnterTypeName_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string DeclaredElementKind_Type_Text
        {
            get
            {
                return ResourceManager.GetString("DeclaredElementKind_Type_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string GeneralSettings_Text
        {
            get
            {
                return ResourceManager.GetString("GeneralSettings_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Hot Reload when debugging.
        /// </summary>
        public static string EnableHotReloadWhenDebugging_Text
        {
            get
            {
                return ResourceManager.GetString("EnableHotReloadWhenDebugging_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatically apply changes when stepping or resuming execution.
        /// </summary>
        public static string AutomaticallyApplyChangesOnStepAndResume_Text
        {
            get
            {
                return ResourceManager.GetString("AutomaticallyApplyChangesOnStepAndResume_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable Hot Reload when running without debugging.
        /// </summary>
        public static string EnableHotReloadWhenRunningWithoutDebugging_Text
        {
            get
            {
                return ResourceManager.GetString("EnableHotReloadWhenRunningWithoutDebugging_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .NET (Core) 8 and Later.
        /// </summary>
        public static string Net8AndLater_Text
        {
            get
            {
                return ResourceManager.GetString("Net8AndLater_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Excluding Mono.
        /// </summary>
        public static string ExcludingMono_Text
        {
            get
            {
                return ResourceManager.GetString("ExcludingMono_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enable XAML Hot Reload for Xamarin.Forms.
        /// </summary>
        public static string EnableXAMLHotReloadForXamarinForms_Text
        {
            get
            {
                return ResourceManager.GetString("EnableXAMLHotReloadForXamarinForms_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to How it works.
        /// </summary>
        public static string HowItWorks_Text
        {
            get
            {
                return ResourceManager.GetString("HowItWorks_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Find Similar Issues in Custom Scope.
        /// </summary>
        public static string FindSimilarIssuesInCustomScope_Text
        {
            get
            {
                return ResourceManager.GetString("FindSimilarIssuesInCustomScope_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Expand Current.
        /// </summary>
        public static string ExpandTreeNode_Text
        {
            get
            {
                return ResourceManager.GetString("ExpandTreeNode_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Getting Profiles.
        /// </summary>
        public static string GettingProfiles_Text
        {
            get
            {
                return ResourceManager.GetString("GettingProfiles_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tool settings.
        /// </summary>
        public static string ToolSettings_Header_Text
        {
            get
            {
                return ResourceManager.GetString("ToolSettings_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Arguments.
        /// </summary>
        public static string Arguments_Text
        {
            get
            {
                return ResourceManager.GetString("Arguments_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Tool window behavior.
        /// </summary>
        public static string ToolWindowBehavior_Header_Text
        {
            get
            {
                return ResourceManager.GetString("ToolWindowBehavior_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other_Header_Text
        {
            get
            {
                return ResourceManager.GetString("Other_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Opening CInteractive tool focuses tool window.
        /// </summary>
        public static string OpeningCInteractiveToolFocusesToolWindow_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("OpeningCInteractiveToolFocusesToolWindow_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Causes the CInteractive tool window to gain focus when the toolwindow is opened..
        /// </summary>
        public static string OpeningCInteractiveToolFocusesToolWindow_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("OpeningCInteractiveToolFocusesToolWindow_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Send Line to CInteractive&quot; focuses tool window.
        /// </summary>
        public static string SendLineFocusesToolWindow_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("SendLineFocusesToolWindow_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Sets focus via the keyboard shorcut &quot;Send Line to CInteractive&quot; action.   Note: sending a selection will keep the caret where it is..
        /// </summary>
        public static string SendLineFocusesToolWindow_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("SendLineFocusesToolWindow_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &quot;Send Line to CInteractive&quot; moves caret down.
        /// </summary>
        public static string SendLineMovesCaretDown_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("SendLineMovesCaretDown_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Moves the caret down when using the keyboard shorcut &quot;Send Line to CInteractive&quot; action..
        /// </summary>
        public static string SendLineMovesCaretDown_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("SendLineMovesCaretDown_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Action References in CInteractive Builds.
        /// </summary>
        public static string ActionReferenceInCInteractiveBuilds_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("ActionReferenceInCInteractiveBuilds_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Shows links to source file locations when that file is mentioned in build output..
        /// </summary>
        public static string ActionReferenceInCInteractiveBuilds_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("ActionReferenceInCInteractiveBuilds_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to CInteractive tool.
        /// </summary>
        public static string CInteractiveTool_Text
        {
            get
            {
                return ResourceManager.GetString("CInteractiveTool_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Path to the CInteractive tool executable.
        /// </summary>
        public static string PathToCInteractiveTool_FileChooserOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("PathToCInteractiveTool_FileChooserOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Rider requires a CInteractive tool such as dotnet fsi for F# or dotnet script for C#, available at https://aka.ms/vs/scripting..
        /// </summary>
        public static string RiderRequiresACInteractiveToolSuchAs_CommentText_Text
        {
            get
            {
                return ResourceManager.GetString("RiderRequiresACInteractiveToolSuchAs_CommentText_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The location where the creation of new file templates is available from.
        /// </summary>
        public static string DefaultRiderFileTemplates_Text
        {
            get
            {
                return ResourceManager.GetString("DefaultRiderFileTemplates_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All templates.
        /// </summary>
        public static string AllTemplates_Text
        {
            get
            {
                return ResourceManager.GetString("AllTemplates_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The location where the creation of new Razor file templates is available from.
        /// </summary>
        public static string RiderRazorFileTemplates_Text
        {
            get
            {
                return ResourceManager.GetString("RiderRazorFileTemplates_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hello World.
        /// </summary>
        public static string HelloWorld_Text
        {
            get
            {
                return ResourceManager.GetString("HelloWorld_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Any .NET projects.
        /// </summary>
        public static string AnyNETProjects_Text
        {
            get
            {
                return ResourceManager.GetString("AnyNETProjects_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .NET Framework projects.
        /// </summary>
        public static string NETFrameworkProjects_Text
        {
            get
            {
                return ResourceManager.GetString("NETFrameworkProjects_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .NET Standard projects.
        /// </summary>
        public static string NETStandardProjects_Text
        {
            get
            {
                return ResourceManager.GetString("NETStandardProjects_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .NET projects with SDK-style project file.
        /// </summary>
        public static string NETProjectsWithSDKStyleProjectFile_Text
        {
            get
            {
                return ResourceManager.GetString("NETProjectsWithSDKStyleProjectFile_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to .NET Core (.NET 5 and Later) projects.
        /// </summary>
        public static string NETCoreProjects_Text
        {
            get
            {
                return ResourceManager.GetString("NETCoreProjects_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Run to Cursor (Stories).
        /// </summary>
        public static string RunToCursorNonStop_Text
        {
            get
            {
                return ResourceManager.GetString("RunToCursorNonStop_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Windows Forms templates.
        /// </summary>
        public static string WinFormsRiderFileTemplates_Text
        {
            get
            {
                return ResourceManager.GetString("WinFormsRiderFileTemplates_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Solution.
        /// </summary>
        public static string Solution_Text
        {
            get
            {
                return ResourceManager.GetString("Solution_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This navigation is not implemented yet (only for programming languages, not for file and file folders)!.
        /// </summary>
        public static string ThisNavigationIsNotImplementedYet_Text
        {
            get
            {
                return ResourceManager.GetString("ThisNavigationIsNotImplementedYet_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  is not a valid NuGet project.
        /// </summary>
        public static string _IsNotAValidNuGetProject_Text
        {
            get
            {
                return ResourceManager.GetString("_IsNotAValidNuGetProject_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  There are no any packages in .
        /// </summary>
        public static string ThereAreNoAnyPackagesIn__Text
        {
            get
            {
                return ResourceManager.GetString("ThereAreNoAnyPackagesIn__Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  is not framework project.
        /// </summary>
        public static string _IsNotFrameworkProject_Text
        {
            get
            {
                return ResourceManager.GetString("_IsNotFrameworkProject_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  is already using PackageReferences.
        /// </summary>
        public static string _IsAlreadyUsingPackageReferences_Text
        {
            get
            {
                return ResourceManager.GetString("_IsAlreadyUsingPackageReferences_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to  can&apos;t use PackageReferences.
        /// </summary>
        public static string _CanTUsePackageReferences_Text
        {
            get
            {
                return ResourceManager.GetString("_CanTUsePackageReferences_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string Search_Header_Text
        {
            get
            {
                return ResourceManager.GetString("Search_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include prerelease.
        /// </summary>
        public static string IncludePrerelease_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("IncludePrerelease_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include prerelease versions of packages in the search results..
        /// </summary>
        public static string IncludePrereleaseVersionsOfPackages_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("IncludePrereleaseVersionsOfPackages_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include unlisted.
        /// </summary>
        public static string IncludeUnlisted_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("IncludeUnlisted_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Include unlisted versions of packages in the search results..
        /// </summary>
        public static string IncludeUnlistedVersionsOfPackagesIn_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("IncludeUnlistedVersionsOfPackagesIn_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Search in dotnetfeed-blob feeds (nuget.org).
        /// </summary>
        public static string SearchInDotnetfeedBlobFeeds_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("SearchInDotnetfeedBlobFeeds_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Enables NuGet search in dotnetfeed-blob feeds (including nuget.org)
        ///Disabling might cause it to return empty. Only applicable for Rider stable channel..
        /// </summary>
        public static string EnablePackageSearchInAzureBlobsNuGet_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("EnablePackageSearchInAzureBlobsNuGet_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install and update.
        /// </summary>
        public static string InstallAndUpdate_Header_Text
        {
            get
            {
                return ResourceManager.GetString("InstallAndUpdate_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore.
        /// </summary>
        public static string Ignore_Text
        {
            get
            {
                return ResourceManager.GetString("Ignore_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore dependencies skips installing any dependencies, independently of whether they are included in the package, or defined as dependent packages..
        /// </summary>
        public static string IgnoreDependenciesSkipsInstallingAny_ToolTip
        {
            get
            {
                return ResourceManager.GetString("IgnoreDependenciesSkipsInstallingAny_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lowest.
        /// </summary>
        public static string Lowest_Text
        {
            get
            {
                return ResourceManager.GetString("Lowest_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highest.
        /// </summary>
        public static string Highest_Text
        {
            get
            {
                return ResourceManager.GetString("Highest_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highest minor.
        /// </summary>
        public static string HighestMinor_Text
        {
            get
            {
                return ResourceManager.GetString("HighestMinor_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highest patch.
        /// </summary>
        public static string HighestPatch_Text
        {
            get
            {
                return ResourceManager.GetString("HighestPatch_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Lowest installs the dependency with the minimal version required, such as version 1.1.0 if the dependency is 1.1.0.
        ///Use this option if your solution or project has a minimum version target..
        /// </summary>
        public static string LowestInstallsTheDependencyWithTheMinimal_ToolTip
        {
            get
            {
                return ResourceManager.GetString("LowestInstallsTheDependencyWithTheMinimal_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highest patch installs the version with the same major and minor version numbers, and the highest available patch number, such as version 1.2.6 if your dependency is 1.2.0. This option provides newer patches, while not breaking API compatibility..
        /// </summary>
        public static string HighestPatchInstallsTheVersionWithThe_ToolTip
        {
            get
            {
                return ResourceManager.GetString("HighestPatchInstallsTheVersionWithThe_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highest minor installs the version with the same major version number, and the highest available minor and patch, such as version 1.3.1 if your dependency is 1.2.0. This leverages the newest updates, while not breaking API compatibility..
        /// </summary>
        public static string HighestMinorInstallsTheVersionWithThe_ToolTip
        {
            get
            {
                return ResourceManager.GetString("HighestMinorInstallsTheVersionWithThe_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Highest installs the highest available version, such as version 2.0.1 if your dependency is 1.3.1.
        ///Use this only if your solution or project intentionally releases breaking changes on every major version change. .
        /// </summary>
        public static string HighestInstallsTheHighestAvailableVersion_ToolTip
        {
            get
            {
                return ResourceManager.GetString("HighestInstallsTheHighestAvailableVersion_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prompt.
        /// </summary>
        public static string Prompt_Text
        {
            get
            {
                return ResourceManager.GetString("Prompt_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Prompt instructs NuGet to ask whether to keep or delete files when conflicts are encountered..
        /// </summary>
        public static string PromptInstructsNuGetToAskWhetherToKeep_ToolTip
        {
            get
            {
                return ResourceManager.GetString("PromptInstructsNuGetToAskWhetherToKeep_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore all.
        /// </summary>
        public static string IgnoreAll_Text
        {
            get
            {
                return ResourceManager.GetString("IgnoreAll_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overwrite all.
        /// </summary>
        public static string OverwriteAll_Text
        {
            get
            {
                return ResourceManager.GetString("OverwriteAll_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ignore all instructs NuGet to skip overwriting existing files..
        /// </summary>
        public static string IgnoreAllInstructsNuGetToSkipOverwriting_ToolTip
        {
            get
            {
                return ResourceManager.GetString("IgnoreAllInstructsNuGetToSkipOverwriting_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Overwrite all instructs NuGet to overwrite existing files..
        /// </summary>
        public static string OverwriteAllInstructsNuGetToOverwrite_ToolTip
        {
            get
            {
                return ResourceManager.GetString("OverwriteAllInstructsNuGetToOverwrite_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Uninstall.
        /// </summary>
        public static string Uninstall_Header_Text
        {
            get
            {
                return ResourceManager.GetString("Uninstall_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Remove dependencies.
        /// </summary>
        public static string RemoveDependencies_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("RemoveDependencies_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Force uninstall even if there are dependencies.
        /// </summary>
        public static string ForceUninstallEvenIfThereAreDependencies_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("ForceUninstallEvenIfThereAreDependencies_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When checked, removes any dependent packages that were initially installed when installing the package..
        /// </summary>
        public static string WhenCheckedRemovesAnyDependentPackages_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("WhenCheckedRemovesAnyDependentPackages_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to When checked, uninstalls a package even if other installed packages still list this package as a dependency..
        /// </summary>
        public static string WhenCheckedUninstallsAPackageEvenIf_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("WhenCheckedUninstallsAPackageEvenIf_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore.
        /// </summary>
        public static string Restore_Header_Text
        {
            get
            {
                return ResourceManager.GetString("Restore_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Allow R# to restore missing packages.
        /// </summary>
        public static string AllowRiderToRestoreMissingPackages_ComboEnum_Caption
        {
            get
            {
                return ResourceManager.GetString("AllowRiderToRestoreMissingPackages_ComboEnum_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Automatically restore missing packages.
        /// </summary>
        public static string AutomaticallyRestoreMissingPackages_ComboEnum_Caption
        {
            get
            {
                return ResourceManager.GetString("AutomaticallyRestoreMissingPackages_ComboEnum_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Restore engine.
        /// </summary>
        public static string PackageReferenceRestoreEngine_ComboEnum_Caption
        {
            get
            {
                return ResourceManager.GetString("PackageReferenceRestoreEngine_ComboEnum_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Smart restore on build.
        /// </summary>
        public static string SmartRestoreOnBuild_BoolOption_Text
        {
            get
            {
                return ResourceManager.GetString("SmartRestoreOnBuild_BoolOption_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use heuristics to determine whether a restore is required. When disabled the restore will always be executed on build..
        /// </summary>
        public static string UseHeuristicsToDetermineWhetherARestore_BoolOption_ToolTip
        {
            get
            {
                return ResourceManager.GetString("UseHeuristicsToDetermineWhetherARestore_BoolOption_ToolTip", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Package management.
        /// </summary>
        public static string PackageManagement_Header_Text
        {
            get
            {
                return ResourceManager.GetString("PackageManagement_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Default package management format.
        /// </summary>
        public static string DefaultPackageManagementFormat_ComboEnum_Caption
        {
            get
            {
                return ResourceManager.GetString("DefaultPackageManagementFormat_ComboEnum_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to . Change the package management format to PackageReference to use the built-in nuget tooling..
        /// </summary>
        public static string ReadMore_ComboEnum_TextSuffix
        {
            get
            {
                return ResourceManager.GetString("ReadMore_ComboEnum_TextSuffix", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Credential providers.
        /// </summary>
        public static string CredentialProviders_Header_Text
        {
            get
            {
                return ResourceManager.GetString("CredentialProviders_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Use credential providers.
        /// </summary>
        public static string UseCredentialProvidersRequiresRestart_ComboEnum_Caption
        {
            get
            {
                return ResourceManager.GetString("UseCredentialProvidersRequiresRestart_ComboEnum_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        public static string Internal_Header_Text
        {
            get
            {
                return ResourceManager.GetString("Internal_Header_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Package specification dump strategy.
        /// </summary>
        public static string PackageSpecDumpStrategy_ComboEnum_Caption
        {
            get
            {
                return ResourceManager.GetString("PackageSpecDumpStrategy_ComboEnum_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Dependency behavior.
        /// </summary>
        public static string DependencyBehavior_Text
        {
            get
            {
                return ResourceManager.GetString("DependencyBehavior_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File conflict action.
        /// </summary>
        public static string FileConflictAction_Text
        {
            get
            {
                return ResourceManager.GetString("FileConflictAction_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File conflict.
        /// </summary>
        public static string FileConflict_Caption
        {
            get
            {
                return ResourceManager.GetString("FileConflict_Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;Yes.
        /// </summary>
        public static string Yes_Text
        {
            get
            {
                return ResourceManager.GetString("Yes_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Yes to &amp;all.
        /// </summary>
        public static string YesToAll_Text
        {
            get
            {
                return ResourceManager.GetString("YesToAll_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to &amp;No.
        /// </summary>
        public static string No_Text
        {
            get
            {
                return ResourceManager.GetString("No_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No to a&amp;ll.
        /// </summary>
        public static string NoToAll_Text
        {
            get
            {
                return ResourceManager.GetString("NoToAll_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to NuGet - .
        /// </summary>
        public static string NuGet__Caption
        {
            get
            {
                return ResourceManager.GetString("NuGet__Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Mapped file or folder is not specified.
        /// </summary>
        public static string MappedFileOrFolderIsNotSpecified_Text
        {
            get
            {
                return ResourceManager.GetString("MappedFileOrFolderIsNotSpecified_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Illegal characters in path.
        /// </summary>
        public static string IllegalCharactersInPath_Text
        {
            get
            {
                return ResourceManager.GetString("IllegalCharactersInPath_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File or folder does not exist.
        /// </summary>
        public static string FileOrFolderDoesNotExist_Text
        {
            get
            {
                return ResourceManager.GetString("FileOrFolderDoesNotExist_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to File or folder is outside the current project.
        /// </summary>
        public static string FileOrFolderIsOutsideTheCurrentProject_Text
        {
            get
            {
                return ResourceManager.GetString("FileOrFolderIsOutsideTheCurrentProject_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Path mapping helps R# to analyze resources inside unit tests containing paths from original files or folders.. 
        /// </summary>
        public static string PathMappingHelpsRiderAnalyzeResources_Text
        {
            get
            {
                return ResourceManager.GetString("PathMappingHelpsRiderAnalyzeResources_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Path mapping for .
        /// </summary>
        public static string PathMappingFor__Caption
        {
            get
            {
                return ResourceManager.GetString("PathMappingFor__Caption", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Collecting and Instantiating problem diagnostics....
        /// </summary>
        public static string CollectingAndInstantiatingProblemDiagnostics_Text
        {
            get
            {
                return ResourceManager.GetString("CollectingAndInstantiatingProblemDiagnostics_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Processing assemblies....
        /// </summary>
        public static string ProcessingAssemblies_Text
        {
            get
            {
                return ResourceManager.GetString("ProcessingAssemblies_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Diagnostics without dump action found.
        /// </summary>
        public static string DiagnosticsWithoutDumpActionFound_Text
        {
            get
            {
                return ResourceManager.GetString("DiagnosticsWithoutDumpActionFound_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Diagnostic types: .
        /// </summary>
        public static string DiagnosticTypesN__Text
        {
            get
            {
                return ResourceManager.GetString("DiagnosticTypesN__Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internal.
        /// </summary>
        public static string Internal_Text
        {
            get
            {
                return ResourceManager.GetString("Internal_Text", null);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Error during loading solution: .
        /// </summary>
        public static string ErrorDuringLoadingSolution_Text
        {
            get
            {
                return ResourceManager.GetString("ErrorDuringLoadingSolution_Text", null);
            }
        }
    }
}
