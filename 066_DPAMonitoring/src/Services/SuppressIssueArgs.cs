/*
 * Value record carrying a method, a check id and a message id.
 */
namespace DPA.Monitoring.Services;

public record struct SuppressIssueArgs(MethodNamePartsStrings Method, string CheckId, string MessageId);
