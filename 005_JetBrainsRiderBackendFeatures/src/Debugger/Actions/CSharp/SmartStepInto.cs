/*
 * Supplies the C# versions of the debugger's context actions. Each class binds a generic debugger
 * action base to the C# context-action data provider and adds a C#-specific syntax check where the
 * base asks for one. The browse-instances action looks for a type declaration under the caret
 * whose type can have instances. The three cursor actions decide which statements count as
 * targets. The smart step-into action adds nothing beyond its constructor.
 */
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.CSharp.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.Debugger.Actions;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Platform.RdFramework;
using JetBrains.MelbeTra.Psi.CSharp.Util;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions.CSharp
{
  [ContextAction(Group = "C#", ResourceType = typeof(Strings), NameResourceName = "DebuggerShowClassInstancesContextAction_Name", DescriptionResourceName = "DebuggerShowClassInstancesContextAction_Description", AllowedInNonUserFiles = true)]
  public class CSharpBrowseClassInstancesContextAction : BrowseClassInstancesContextAction
  {
    /// <summary>
    /// Kept in its C# type so that GetConcreteClassDeclaration can query C# syntax nodes at the
    /// caret.
    /// </summary>
    private readonly ICSharpContextActionDataProvider myProvider;

    public CSharpBrowseClassInstancesContextAction(ICSharpContextActionDataProvider provider)
      : base(provider)
    {
      myProvider = provider;
    }

    /// <summary>
    /// Returns the struct or class declaration at the caret when its declared type can be
    /// instantiated, and null in every other case, including when the caret lies inside the type's
    /// own body.
    /// </summary>
    protected override ITypeDeclaration GetConcreteClassDeclaration()
    {
      var classLikeDeclaration = myProvider.GetSelectedElement<IClassLikeDeclaration>(true, true);
      if (classLikeDeclaration == null)
        return null;
      // If the selected class body is this declaration's own body, the caret is among the members
      // rather than on the header, so the action is not offered.
      var classBody = myProvider.GetSelectedElement<IClassBody>(true, true);
      if (classBody != null && classBody == classLikeDeclaration.Body)
        return null;
      switch (classLikeDeclaration)
      {
        // A struct qualifies only when its declared element resolved and is not abstract.
        case IStructDeclaration structDeclaration:
          var structElement = structDeclaration.DeclaredElement;
          if (structElement != null && !structElement.IsAbstract)
            return classLikeDeclaration;
          break;
        // A class qualifies only when its declared element resolved and is neither abstract nor
        // static, since neither kind is created directly.
        case IClassDeclaration classDeclaration:
          var classElement = classDeclaration.DeclaredElement;
          if (classElement != null && !classElement.IsAbstract && !classElement.IsStaticClass())
            return classLikeDeclaration;
          break;
      }

      // Declarations of any other kind, and any struct or class rejected above, end here with
      // null.
      return null;
    }
  }

  [ContextAction(Group = "C#", ResourceType = typeof(Strings), NameResourceName = "DebuggerForceRunToStatementContextAction_Name", DescriptionResourceName = "DebuggerForceRunToStatementContextAction_Description", AllowedInNonUserFiles = true)]
  public class CSharpForceRunToCursorContextAction : ForceRunToCursorContextAction
  {
    public CSharpForceRunToCursorContextAction(ICSharpContextActionDataProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Block statements are refused, so a braced block such as { a(); b(); } is not accepted as a
    /// target statement.
    /// </summary>
    protected override bool StatementIsValid(IStatement statement) => !(statement is IBlock);
  }

  [ContextAction(Group = "C#", ResourceType = typeof(Strings), NameResourceName = "DebuggerJumpToStatementContextAction_Name", DescriptionResourceName = "DebuggerJumpToStatementContextAction_Description", AllowedInNonUserFiles = true)]
  public class CSharpJumpToStatementContextAction : JumpToStatementContextAction
  {
    public CSharpJumpToStatementContextAction(ICSharpContextActionDataProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Same rule as the other cursor actions: a block statement is never a jump target.
    /// </summary>
    protected override bool StatementIsValid(IStatement statement) => !(statement is IBlock);
  }

  [ContextAction(Group = "C#", ResourceType = typeof(Strings), NameResourceName = "DebuggerRunToStatementContextAction_Name", DescriptionResourceName = "DebuggerRunToStatementContextAction_Description", AllowedInNonUserFiles = true)]
  public class CSharpRunToCursorContextAction : RunToCursorContextAction
  {
    public CSharpRunToCursorContextAction(ICSharpContextActionDataProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// A block statement is refused here as well, matching the force variant.
    /// </summary>
    protected override bool StatementIsValid(IStatement statement) => !(statement is IBlock);
  }

  [ContextAction(Group = "C#", ResourceType = typeof(Strings), NameResourceName = "DebuggerSmartStepIntoContextAction_Name", DescriptionResourceName = "DebuggerSmartStepIntoContextAction_Description", AllowedInNonUserFiles = true)]
  public class CSharpSmartStepIntoContextAction : SmartStepIntoContextAction
  {
    /// <summary>
    /// Needs no C#-specific logic, because availability and execution come entirely from
    /// SmartStepIntoContextAction.
    /// </summary>
    public CSharpSmartStepIntoContextAction(ICSharpContextActionDataProvider provider) : base(provider)
    {
    }
  }
}
