/*
 * Represents a SQL project that carries only the project file path inherited from RdSqlProject,
 * and it prints and serializes that path together with its rd id.
 */
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Core;




namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
	public sealed class RdUnloadedSqlProject : RdSqlProject
	{
		public RdUnloadedSqlProject([NotNull] string projectFilePath) : base(projectFilePath)
		{
		}
		
		public override void Print(PrettyPrinter printer)
		{
			printer.Println("RdUnloadedSqlProject (");
			using (printer.IndentCookie())
			{
				printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		
		public override string ToString()
		{
			var printer = new SingleLinePrettyPrinter();
			Print(printer);
			return printer.ToString();
		}
		
		
		public static CtxReadDelegate<RdUnloadedSqlProject> Read = (ctx, reader) =>
		{
			// The rd id comes first on the wire and is reattached with WithId, so the object read
			// back keeps its id; Write emits the id and then the path in the same order.
			var id = RdId.Read(reader);
			return new RdUnloadedSqlProject(reader.ReadString()).WithId(id);
		};
		
		public static CtxWriteDelegate<RdUnloadedSqlProject> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			writer.Write(value.ProjectFilePath);
		};
	}
}
