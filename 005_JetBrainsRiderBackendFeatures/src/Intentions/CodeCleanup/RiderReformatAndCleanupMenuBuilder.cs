/*
 * Adjusts the reformat-and-cleanup menu for Razor files when a registry flag enables frontend
 * formatting. For such files, the top action, default-profile formatting and specific-profile
 * cleanup become FrontendCleanupAction instances. Where the current PSI tree is not C#, the
 * reindent, extra-profile and code-style configuration entries are also dropped. All other files
 * go through the base builder unchanged. A VB profile customizer here turns on import optimisation
 * for cleanup profiles.
 */
using System.Collections.Generic;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Feature.Services.VB.CodeCleanup;
using JetBrains.MelbeTra.Intentions.ContextActions.Cleanup;
using JetBrains.MelbeTra.Intentions.ContextActions.Cleanup.ContextActionsMenuBuilders;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Razor;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.Web;
using JetBrains.MelbeTra.Psi.Xaml;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Intentions.CodeCleanup
{
  [ShellComponent(Instantiation.DemandAnyThreadSafe)]
  public class RiderReformatAndCleanupMenuBuilder : ReformatAndCleanupMenuBuilder
  {
    private readonly IdeaRegistry myRegistry;

    public RiderReformatAndCleanupMenuBuilder(IdeaRegistry registry)
    {
      myRegistry = registry;
    }

    /// <summary>
    /// Both conditions must hold: the file's primary language is Razor and the registry flag is on.
    /// Either one alone keeps the base behaviour.
    /// </summary>
    private bool IsRazor(CleanupMenuBuildContext context)
    {
      return context.DataProvider.SourceFile.PrimaryPsiLanguage.Is<RazorLanguage>() &&
             myRegistry.IsRazorFrontendFormattedEnabled();
    }

    public override IEnumerable<IntentionAction> Build(CleanupMenuBuildContext context, ICleanupOnSelectionAction topmostAction)
    {
      if (IsRazor(context))
      {
        // The replacement keeps the original icon and text but has no profile, and the base
        // builder receives it in place of the original.
        var formatAction = new FrontendCleanupAction(topmostAction.GetIconId(), ((IBulbAction) topmostAction).Text, null, context);
        return base.Build(context, formatAction);
      }
      return base.Build(context, topmostAction);
    }

    protected override IBulbAction CreateFormatAction(CleanupMenuBuildContext context, string actionName,
      CodeFormatProfile profile)
    {
      // Only the DEFAULT format profile is redirected, using the default REFORMAT cleanup profile
      // from shell settings. Other profiles get the base action even for Razor.
      if (IsRazor(context) && profile == CodeFormatProfile.DEFAULT) 
      {
        var defaultProfile = Shell.Instance.GetComponent<CodeCleanupSettingsComponent>().GetDefaultProfile(CodeCleanupService.DefaultProfileType.REFORMAT);
        return new FrontendCleanupAction(null, actionName, defaultProfile, context);
      }
      return base.CreateFormatAction(context, actionName, profile);
    }
    
    protected override bool ShouldCreateFormattingActionForReindenting(CleanupMenuBuildContext context)
    {
      // This check uses the current PSI tree's language, not the file's primary language. So a
      // Razor file's C# tree keeps the base entries.
      if (IsRazor(context) && !context.DataProvider.PsiFile.Language.Is<CSharpLanguage>())
      {
        //Just an asp.net markup tree. Invisible in RD
        return false;
      }
      
      return base.ShouldCreateFormattingActionForReindenting(context);
    }
    
    protected override bool ShouldCreateFormattingActionsWithAdditionalProfiles(CleanupMenuBuildContext context)
    {
      if (IsRazor(context) && !context.DataProvider.PsiFile.Language.Is<CSharpLanguage>())
      {
        //Just an asp.net markup tree. Invisible in RD
        return false;
      }
      
      return base.ShouldCreateFormattingActionsWithAdditionalProfiles(context);
    }

    protected override IEnumerable<IntentionAction> CreateConfigureCodeStyleActions(CleanupMenuBuildContext context,
      IAnchor anchor)
    {
      // The shared empty list is returned rather than null, so callers can enumerate it.
      if (IsRazor(context) && !context.DataProvider.PsiFile.Language.Is<CSharpLanguage>())
      {
        //Just an asp.net markup tree. Invisible in RD
        return EmptyList<IntentionAction>.Instance;
      }
      
      return base.CreateConfigureCodeStyleActions(context, anchor);
    }

    protected override ICleanupOnSelectionAction CreateSpecificProfileCleanupSelectionAction(
      CleanupMenuBuildContext context, CodeCleanupProfile profile, string overridenName)
    {
      // Unlike the formatting checks, this replacement applies to every PSI tree of a Razor file.
      // It keeps the caller's profile and takes its text from the base naming helper.
      if (IsRazor(context))
      {
        var actionText = GetSpecificProfileActionText(profile, overridenName);
        return new FrontendCleanupAction(null, actionText, profile, context);
      }
      
      return base.CreateSpecificProfileCleanupSelectionAction(context, profile, overridenName);
    }
  }
  
  [Language(typeof(VBLanguage), Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageVBZone))]
  internal sealed class VBCodeCleanupProfileCustomizer : CodeCleanupProfileCustomizerBase
  {
    /// <summary>
    /// Only ForCleanupCode profiles are changed, enabling both using optimisation and reference
    /// shortening; other kinds are left untouched.
    /// </summary>
    public override void SetDefaultSetting(CodeCleanupProfile profile, CustomProfileKind kind)
    {
      if (kind == CustomProfileKind.ForCleanupCode)
      {
        profile.SetSetting(OptimizeImports.OptimizeUsingsDescriptor, true);
        profile.SetSetting(OptimizeImports.ShortenReferencesDescriptor, true);
      }
    }
  }
}
