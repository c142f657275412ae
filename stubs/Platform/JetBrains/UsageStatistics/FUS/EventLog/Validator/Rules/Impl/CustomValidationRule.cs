// Stand-in for the vendor platform's CustomValidationRule: a rule, known by its id, that checks the values
// of the event fields validated by it.
using JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules;

namespace JetBrains.UsageStatistics.FUS.EventLog.Validator.Rules.Impl
{
  public abstract class CustomValidationRule
  {
    public abstract bool AcceptRuleId(string ruleId);

    public ValidationResultType Validate(string data, EventContext context) => DoValidate(data, context);

    protected abstract ValidationResultType DoValidate(string data, EventContext context);
  }
}
