using JetBrains.Annotations;

namespace JetBrains.DotTrace.Api.Home
{
/// <summary>
/// dotTrace Home is a software that enables you to profile .NET apps.
/// </summary>
public interface IDotTraceHomeApi 
{
	/// <summary> API entry point </summary>
	[ItemCanBeNull]
	System.Threading.Tasks.Task<IDotTraceProfileControllerApi> Attach(int pidValue, AttachMode mode,
		bool collectDataFromStart);
}
}
