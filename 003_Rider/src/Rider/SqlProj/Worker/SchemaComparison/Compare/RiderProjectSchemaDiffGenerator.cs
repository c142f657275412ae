/*
 * Adjusts the schema-compare diff tree so that changed or added inline constraints nested under
 * another element cannot be excluded on their own. A post-processing hook receives each diff entry
 * with its parent, picks the element that exists for that update type, and asks the script
 * generator whether it is written inline with its table.
 */
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using static Microsoft.Data.Tools.Schema.Sql.SchemaModel.SqlScriptDomGenerator;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison.Compare
{
  internal class RiderProjectSchemaDiffGenerator : SchemaDiffGenerator
  {
    #region Constructors

    public RiderProjectSchemaDiffGenerator(SchemaCompareDataModel dataModel) 
      : base(dataModel) {}

    #endregion

    #region Overrides

    /// <summary>
    /// Entries without a parent and entries that are not element entries are left alone; only
    /// Change and Add updates are checked, so deletes and other update types keep their default
    /// exclusion state.
    /// </summary>
    protected override void PostProcessDiffEntry(SchemaDiffEntry entry, SchemaDiffEntryForElement parent)
    {
      if (parent == null) 
        return;

      if (!(entry is SchemaDiffEntryForElement diffEntry)) 
        return;

      switch (entry.UpdateType)
      {
        // A changed element is judged by its target version.
        case SchemaUpdateType.Change:
        {
          var targetElement = diffEntry.TargetElement;
          if (IsInlineConstraint(targetElement)) 
            diffEntry.ExclusionDisabled = true;

          break;
        }
        // An added element has no target version yet, so its source version is checked instead.
        case SchemaUpdateType.Add:
        {
          var sourceElement = diffEntry.SourceElement;
          if (IsInlineConstraint(sourceElement)) 
            diffEntry.ExclusionDisabled = true;

          break;
        }
      }
    }

    #endregion

    #region Other Methods

    /// <summary>
    /// Uses ModelFidelity mode, so the inline decision follows how the model itself defines the
    /// constraint.
    /// </summary>
    private bool IsInlineConstraint(Microsoft.Data.Tools.Schema.SchemaModel.IModelElement modelElement) 
      => CreateStatementGenerator.IsInlineConstraint(
        modelElement,
        CreateTableInlineConstraintsMode.ModelFidelity
      );
    #endregion
  }
}
