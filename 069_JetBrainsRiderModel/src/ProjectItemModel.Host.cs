/*
 * Wraps one integer id as a printable, equatable protocol value. Two instances are equal exactly
 * when their ids are equal. On the wire the value is that single int.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model {
	/// <summary>
	/// Names one item of the IDE's project model (a project, for example) by the id the IDE gave it.
	/// </summary>
	public sealed class ProjectItemModel : JetBrains.Rd.Base.IPrintable, System.IEquatable<ProjectItemModel> {
    	/// <summary>
    	/// The private setter is used only by the constructor, so the id does not change after
    	/// construction.
    	/// </summary>
    	public int Id { get; private set; }
    	
    	
    	public ProjectItemModel(int id) {
    		Id = id;
    	}
    	
    	#region Equals/GetHashCode
    	public override bool Equals(object obj) {
    		if (obj == null) return false;
    		if (ReferenceEquals(this, obj)) return true;
    		// Rejects other runtime types before the cast, so the cast below cannot fail.
    		if (obj.GetType() != this.GetType()) return false;
    		return Equals((ProjectItemModel)obj);
    	}
    	
    	public bool Equals(ProjectItemModel other) {
    		if (other == null) return false;
    		if (ReferenceEquals(this, other)) return true;
    		
    		return Id == other.Id;
    	}
    	
    	/// <summary>
    	/// Reduces to the id's own hash: for Id 7 this gives 0*31+7 = 7.
    	/// </summary>
    	public override int GetHashCode() {
    		unchecked {
    			var hash = 0;
    			hash = hash * 31 + Id.GetHashCode();
    			return hash;
    		}
    	}
    	#endregion
    	
    	
    	#region Printable
    	public void Print(JetBrains.Rd.Util.PrettyPrinter printer) {
    		printer.Println("ProjectItemModel (");
    		using (printer.IndentCookie()) {
    			printer.Print("id = "); Id.PrintEx(printer); printer.Println();
    		}
    		printer.Print(")");
    	}
    	
    	public override string ToString() {
    		var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
    		Print(printer);
    		return printer.ToString();
    	}
    	#endregion
    	
    	
    	#region Serializer
    	/// <summary>
    	/// Reads exactly one int, the mirror of Write.
    	/// </summary>
    	public static JetBrains.Rd.CtxReadDelegate<ProjectItemModel> Read = (ctx, reader) =>
    	{
    	  var id = reader.ReadInt();
    	  return new ProjectItemModel(id);
    	};
    	
    	public static JetBrains.Rd.CtxWriteDelegate<ProjectItemModel> Write = (ctx, writer, value) =>
    	{
    	  writer.Write(value.Id);
    	};
    	#endregion
    	
    }
}
