/*
 * An immutable process id and name. Id may be null, and Is64BitProcess reports on the current
 * process.
 */
namespace Mono.Debugging.Client
{
	public class ProcessInfo
	{
		public long? Id { get; }

		public string Name { get; }

		public static bool Is64BitProcess
		{
			get => System.Environment.Is64BitProcess;
		}
		
		public ProcessInfo(long? id, string name)
		{
			Id = id;
			Name = name;
		}
	}
}
