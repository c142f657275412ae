/*
 * Converts between user NSObject classes and Xcode files: Write passes a type to ObjCTypeWriter to
 * produce a header and a source file, Read parses an Objective-C header, and ReadStoryboard parses
 * a storyboard, both yielding NSObjectUserType values. Both readers resolve names through the sync
 * context's type container and register types it does not know yet. Read merges each parsed class
 * with the user type already known for its CLI type, so CLI names and flags of matching actions
 * and outlets carry over. A class whose base, action or outlet types cannot be resolved is
 * reported to the context's output and left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.Sync;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop.ObjC;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop.Storyboard;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop
{
  public static class NSObjectTypeInterop
  {
    public static void Write([NotNull] NSObjectUserType type, [NotNull] VirtualFileSystemPath directory,
      out VirtualFileSystemPath headerFile, out VirtualFileSystemPath sourceFile)
    {
      var generator = new ObjCTypeWriter(type);
      generator.GenerateSources(directory, out headerFile, out sourceFile);
    }

    /// <summary>
    /// The extension is compared with ordinal string equality and without the dot, so "View.h"
    /// matches while "View.H" and "View.hpp" do not.
    /// </summary>
    public static bool IsHeaderFile([NotNull] VirtualFileSystemPath file) => file.ExtensionNoDot == "h";

    [NotNull]
    public static IReadOnlyCollection<NSObjectUserType> Read([NotNull] XCodeSyncContext context, [NotNull] VirtualFileSystemPath headerFile)
    {
      var output = context.Output;
      var container = context.TypeContainer;
      var models = new ObjCTypeParser(headerFile).Read(output);
      // A header that yields no parsed classes returns the shared empty instance instead of a new
      // list.
      if (models.IsEmpty())
        return EmptyList<NSObjectUserType>.Instance;

      var userTypes = new List<NSObjectUserType>();
      foreach (var model in models)
      {
        // The base class must already be in the container and, unlike the class itself, is never
        // created here, so a class deriving from an unregistered type is reported as an error and
        // dropped.
        var baseType = container.GetByNSType(model.BaseName);
        if (baseType == null)
          output.Error(headerFile, Strings.UnableToFindTheBaseType__Text.Format(model.BaseName.ToString().NON_LOCALIZABLE()));
        else
        {
          var type = container.GetOrCreateByNSType(model.Name);
          // The user type from an earlier sync is found by the CLI type and may be null for a
          // class seen for the first time.
          var existingUserType = context.GetUserType(type.CliType);
          // Both lists are materialized before the null check, so every action and outlet is bound
          // and every unresolvable type is logged before the class is rejected.
          var actions = model.Actions.Select(x => BindIBAction(x, container, output, existingUserType)).ToList();
          var outlets = model.Outlets.Select(x => BindIBOutlet(x, container, output, existingUserType)).ToList();

          if (actions.Any(x => x == null) || outlets.Any(x => x == null))
            output.Error(headerFile, Strings.ErrorDuringGenerationActionsOutlets_Text);
          else
          {
            // A class with no earlier user type counts as registered in the designer.
            var isRegisteredInDesigner = existingUserType?.IsRegisteredInDesigner ?? true;
            userTypes.Add(new NSObjectUserType(type, baseType, actions, outlets, isRegisteredInDesigner));
          }
        }
      }
      
      return userTypes;
    }

    /// <summary>
    /// Binds one parsed action. The CLI name and designer flag come from the earlier action with
    /// the same ObjC name, compared ignoring case; without one, the ObjC name and true are used.
    /// Returns null after a warning as soon as one parameter type cannot be resolved, and the
    /// remaining parameters are not checked.
    /// </summary>
    [CanBeNull]
    private static IBAction BindIBAction([NotNull] NSObjectTypeModel.IBActionModel action, 
      [NotNull] NSObjectTypeContainer container, [NotNull] XCodeOutput output, [CanBeNull] NSObjectUserType existingType)
    {
      var objCName = action.Name;
      var existingAction = existingType?.Actions.SingleItem(x => string.Equals(x.ObjCName, objCName, StringComparison.OrdinalIgnoreCase));
      var cliName = existingAction?.CliName ?? objCName;

      var parameters = new List<IBActionParameter>();
      foreach (var parameter in action.Parameters)
      {
        var parameterType = container.GetByNSType(parameter.TypeName);
        if (parameterType == null)
        {
          LogInvalidType(parameter.TypeName, output);
          return null;
        }

        parameters.Add(new IBActionParameter(parameter.Label, parameter.Name, parameterType));
      }

      var isDesigner = existingAction?.IsDesigner ?? true;
      return new IBAction(objCName, cliName, parameters, isDesigner);
    }

    /// <summary>
    /// Binds one parsed outlet, resolving its type first and returning null after a warning if the
    /// type is unknown. Settings of an earlier outlet with the same ObjC name, ignoring case, are
    /// kept. A new outlet "label" gets CLI name "label", designer flag true, private access and no
    /// generating tool.
    /// </summary>
    [CanBeNull]
    private static IBOutlet BindIBOutlet([NotNull] NSObjectTypeModel.IBOutletModel outlet, [NotNull] NSObjectTypeContainer container, 
      [NotNull] XCodeOutput output, [CanBeNull] NSObjectUserType existingType)
    {
      var type = container.GetByNSType(outlet.TypeName);
      if (type == null)
      {
        LogInvalidType(outlet.TypeName, output);
        return null;
      }

      var objCName = outlet.Name;
      var existingOutlet = existingType?.Outlets.SingleItem(x => string.Equals(x.ObjCName, objCName, StringComparison.OrdinalIgnoreCase));
      var cliName = existingOutlet?.CliName ?? objCName;
      var isDesigner = existingOutlet?.IsDesigner ?? true;
      var accessRights = existingOutlet?.AccessRights ?? AccessRights.PRIVATE;
      var generatingTool = existingOutlet?.GeneratingTool;

      return new IBOutlet(objCName, cliName, type, isDesigner, outlet.IsCollection, accessRights, generatingTool);
    }

    /// <summary>
    /// Produces user types only for storyboard classes whose ObjC name the container does not know
    /// yet, so classes that are already known yield nothing. The base is found by mapping the
    /// storyboard tag name to a CLI type name and then to a registered type; if either step fails,
    /// a warning is written rather than an error. New types start with no actions or outlets and
    /// are marked as registered in the designer.
    /// </summary>
    [NotNull]
    public static IReadOnlyCollection<NSObjectUserType> ReadStoryboard([NotNull] XCodeSyncContext context, [NotNull] VirtualFileSystemPath storyboardFile)
    {
      var info = context.Info;
      var container = context.TypeContainer;
      var distinctModels = new StoryboardParser(storyboardFile).Read(context.Output);

      var userTypes = new List<NSObjectUserType>();
      foreach (var model in distinctModels)
      {
        var existing = container.GetByNSType(model.Name);
        if (existing == null)
        {
          var baseTypeName = info.GetTypeFromStoryboardTagName(model.BaseName.Name);
          if (baseTypeName == null)
            context.Output.Warning(storyboardFile, Strings.UnableToFindTheBaseType_ForType__Text.Format(model.BaseName.ToString().NON_LOCALIZABLE(), model.Name.ToString().NON_LOCALIZABLE()));
          else
          {
            var baseType = container.GetByCliType(new CliTypeName(baseTypeName));
            if (baseType == null)
              context.Output.Warning(storyboardFile, Strings.UnableToFindTheBaseType_ForType__Text.Format(model.BaseName.ToString().NON_LOCALIZABLE(), model.Name.ToString().NON_LOCALIZABLE()));
            else
            {
              var type = container.GetOrCreateByNSType(model.Name);
              var userType = new NSObjectUserType(type, baseType, EmptyList<IBAction>.Instance, EmptyList<IBOutlet>.Instance, true);
              userTypes.Add(userType);
            }
          }
        }
      }

      return userTypes;
    }

    /// <summary>
    /// Shared by both binders; unlike the errors in Read, this warning is written without a file.
    /// </summary>
    private static void LogInvalidType(NSTypeName nsTypeName, [NotNull] XCodeOutput output) => output.Warning(Strings.UnableToFindTheCLITypeFor__Text.Format(nsTypeName.ToString().NON_LOCALIZABLE()));
  }
}
