/*
 * Checks that the DSP property is present, not blank, and accepted by the extension-manager
 * lookup. Each failure adds the same invalid-target-platform error under the project-properties
 * category and returns false.
 */
using System;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Extensibility;
using Rider.SqlProj.Worker.Models;
using Strings = Rider.SqlProj.Worker.Resources.Strings;

namespace Rider.SqlProj.Worker.Projects.Validation
{
  internal class ProjectPropertiesValidator : IProjectValidator
  {
    public bool IsValid(RdSqlProject rdSqlProject, ErrorManager errorManager)
    {
      return IsDspValid(rdSqlProject, errorManager);
    }

    private bool IsDspValid(RdSqlProject rdSqlProject, ErrorManager errorManager)
    {
      void AddInvalidDspError()
      {
        var dataSchemaError = new DataSchemaError(Strings.SqlProj_InvalidTargetPlatform, ErrorSeverity.Error);
        errorManager.Add(dataSchemaError, ErrorManager.ProjectPropertiesCategory);
      }

      if (!rdSqlProject.Properties.ContainsKey("DSP"))
      {
        AddInvalidDspError();
        return false;
      }

      var dspRdProperty = rdSqlProject.Properties["DSP"];
      // A whitespace-only value counts as missing.
      if (string.IsNullOrWhiteSpace(dspRdProperty.Value))
      {
        AddInvalidDspError();
        return false;
      }

      // Any exception from the lookup marks DSP as invalid instead of propagating.
      try
      {
        ExtensionManager.GetExtensionManager(dspRdProperty.Value);
      }
      catch (Exception)
      {
        AddInvalidDspError();
        return false;
      }

      return true;
    }
  }
}
