/*
 * Supplies the VB.NET versions of the debugger's context actions. Each class binds a generic
 * debugger action base to the VB context-action data provider. The browse-instances action looks
 * for a structure or class declaration under the caret that passes modifier checks. The three
 * cursor actions accept every statement. The smart step-into action relies on its base for both
 * availability and execution.
 */
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Debugger.Host.Resources;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.ContextActions;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Feature.Services.VB.Bulbs;
using JetBrains.Rider.Backend.Features.Debugger.Actions;
using JetBrains.Rider.Backend.Resources;
using JetBrains.TextControl;
using JetBrains.Util;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Platform.RdFramework;
using JetBrains.MelbeTra.Psi.VB.Tree;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.Documents;

namespace JetBrains.Rider.Backend.Features.Debugger.Actions.VB
{
  [ContextAction(Group = "VB.NET", ResourceType = typeof(Strings), NameResourceName = "DebuggerShowClassInstancesContextAction_Name", DescriptionResourceName = "DebuggerShowClassInstancesContextAction_Description", AllowedInNonUserFiles = true)]
  public class VBBrowseClassInstancesContextAction : BrowseClassInstancesContextAction
  {
    /// <summary>
    /// Kept in its VB type so that GetConcreteClassDeclaration can query VB syntax nodes at the
    /// caret.
    /// </summary>
    private readonly IVBContextActionDataProvider myProvider;

    public VBBrowseClassInstancesContextAction(IVBContextActionDataProvider provider)
      : base(provider)
    {
      myProvider = provider;
    }

    /// <summary>
    /// Returns the structure or class declaration at the caret when it passes the checks below, and
    /// null otherwise, including when the caret lies inside the type's own body.
    /// </summary>
    protected override JetBrains.MelbeTra.Psi.Tree.ITypeDeclaration GetConcreteClassDeclaration()
    {
      var classLikeDeclaration = myProvider.GetSelectedElement<IClassLikeDeclaration>(true, true);
      if (classLikeDeclaration == null)
        return null;
      // If the selected class body is this declaration's own body, the caret is among the members
      // rather than on the header, so the action is not offered.
      var classBody = myProvider.GetSelectedElement<IClassBody>(true, true);
      if (classBody != null && classLikeDeclaration.Body == classBody)
        return null;
      switch (classLikeDeclaration)
      {
        case IStructureDeclaration structureDeclaration:
          // The declared element is cast with as, so an unresolved element or one that is not an
          // IStruct becomes null and the structure is rejected.
          var structDec = structureDeclaration.DeclaredElement as JetBrains.MelbeTra.Psi.IStruct;
          if (structDec != null && !structDec.IsAbstract)
            return classLikeDeclaration;
          break;
        // Class declarations are checked on their declared element, and an unresolved element
        // rejects the class.
        case IClassDeclaration classDeclaration:
          var dec = classDeclaration.DeclaredElement;
          if (dec != null && !dec.IsAbstract && !dec.IsSealed)
            return classLikeDeclaration;
          break;
      }

      // Declarations of any other kind, and any structure or class rejected above, end here with
      // null.
      return null;
    }
  }

  [ContextAction(Group = "VB.NET", ResourceType = typeof(Strings), NameResourceName = "DebuggerForceRunToStatementContextAction_Name", DescriptionResourceName = "DebuggerForceRunToStatementContextAction_Description", AllowedInNonUserFiles = true)]
  public class VBForceRunToCursorContextAction : ForceRunToCursorContextAction
  {
    public VBForceRunToCursorContextAction(IVBContextActionDataProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Every VB statement is accepted, so no statement kind is filtered out, unlike the block check
    /// used for C#.
    /// </summary>
    protected override bool StatementIsValid(JetBrains.MelbeTra.Psi.Tree.IStatement statement) => true;
  }

  [ContextAction(Group = "VB.NET", ResourceType = typeof(Strings), NameResourceName = "DebuggerJumpToStatementContextAction_Name", DescriptionResourceName = "DebuggerJumpToStatementContextAction_Description", AllowedInNonUserFiles = true)]
  public class VBJumpToStatementContextAction : JumpToStatementContextAction
  {
    public VBJumpToStatementContextAction(IVBContextActionDataProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Accepts every statement as a jump target.
    /// </summary>
    protected override bool StatementIsValid(JetBrains.MelbeTra.Psi.Tree.IStatement statement) => true;
  }

  [ContextAction(Group = "VB.NET", ResourceType = typeof(Strings), NameResourceName = "DebuggerRunToStatementContextAction_Name", DescriptionResourceName = "DebuggerRunToStatementContextAction_Description", AllowedInNonUserFiles = true)]
  public class VBRunToCursorContextAction : RunToCursorContextAction
  {
    public VBRunToCursorContextAction(IVBContextActionDataProvider provider) : base(provider)
    {
    }

    /// <summary>
    /// Accepts every statement as a run-to-cursor target.
    /// </summary>
    protected override bool StatementIsValid(JetBrains.MelbeTra.Psi.Tree.IStatement statement) => true;
  }

  [ContextAction(Group = "VB.NET", ResourceType = typeof(Strings), NameResourceName = "DebuggerSmartStepIntoContextAction_Name", DescriptionResourceName = "DebuggerSmartStepIntoContextAction_Description", AllowedInNonUserFiles = true)]
  public class VBSmartStepIntoContextAction : SmartStepIntoContextAction
  {
    /// <summary>
    /// Needs no VB-specific logic, because availability and execution come entirely from
    /// SmartStepIntoContextAction.
    /// </summary>
    public VBSmartStepIntoContextAction(IVBContextActionDataProvider provider) : base(provider)
    {
    }
  }
}
