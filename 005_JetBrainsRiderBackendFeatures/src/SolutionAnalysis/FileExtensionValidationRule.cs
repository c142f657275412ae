/*
 * Validates a file extension value in usage statistics events for the rule id
 * dotnet_file_extension. It maps the extension to a registered project file type and classifies
 * the value as rejected, accepted or third party.
 */
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.ProjectModel;
using JetBrains.UsageStatistics.FUS.EventLog.Validator;
using JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules;
using JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules.Impl;
using JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules.Utils;
using System;

namespace JetBrains.Rider.Backend.Features.SolutionAnalysis
{
  [ShellComponent]
  public class FileExtensionValidationRule : CustomValidationRule
  {
    public const string Id = "dotnet_file_extension";

    [NotNull] private readonly ProjectFileExtensions myProjectFileExtensions;

    public FileExtensionValidationRule([NotNull] ProjectFileExtensions projectFileExtensions)
    {
      myProjectFileExtensions = projectFileExtensions;
    }

    protected override ValidationResultType DoValidate(string data, EventContext context)
    {
      // Rejects empty input outright, which also keeps the data[0] check below in range.
      if (data.Length == 0)
        return ValidationResultType.REJECTED;

      // Adds a leading dot when it is missing, so cs and .cs both look up .cs.
      var fileExtension = data[0] != '.' ? "." + data : data;
      var fileType = myProjectFileExtensions.GetFileType(fileExtension);

      // Extensions with no registered file type are rejected; known ones are accepted only when
      // the type's class passes IsTypeFromJetBrainsAssembly, and are otherwise marked third party.
      if (Equals(fileType, UnknownProjectFileType.Instance))
        return ValidationResultType.REJECTED;

      if (IsJetBrainsTypeCache.IsTypeFromJetBrainsAssembly(fileType.GetType()))
        return ValidationResultType.ACCEPTED;

      return ValidationResultType.THIRD_PARTY;
    }

    public override bool AcceptRuleId(string ruleId)
    {
      return Id.Equals(ruleId);
    }
  }
}
