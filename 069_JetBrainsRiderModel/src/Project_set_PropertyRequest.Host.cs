/*
 * Carries a request that names a property and an optional value for the project item model held by
 * its base class, and gives it value equality, printing and a wire format. The Read and Write
 * delegates must stay in step: both handle the project item model first, then the name, then the
 * possibly null value. Reordering one without the other would misread every later field.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model {
	public sealed class Project_set_PropertyRequest : ProjectItemRequest {
    	[JetBrains.Annotations.NotNull]
    	public string Name { get; private set; }
    	
    	[JetBrains.Annotations.CanBeNull]
    	public string Value { get; private set; }
    	
    	
    	/// <summary>
    	/// Only name is checked for null; value may be null and is stored as is, and
    	/// projectItemModel goes straight to the base constructor.
    	/// </summary>
    	public Project_set_PropertyRequest([JetBrains.Annotations.NotNull] string name, [JetBrains.Annotations.CanBeNull] string value, [JetBrains.Annotations.NotNull] ProjectItemModel projectItemModel) : base(projectItemModel) {
    		if (name == null) throw new System.ArgumentNullException("name");
    		Name = name;
    		Value = value;
    	}
    	
    	#region Equals/GetHashCode
    	public override bool Equals(object obj) {
    		if (obj == null) return false;
    		if (ReferenceEquals(this, obj)) return true;
    		// Requires the exact same runtime type, so an object of any other type is unequal
    		// before the typed overload is reached.
    		if (obj.GetType() != this.GetType()) return false;
    		return Equals((Project_set_PropertyRequest)obj);
    	}
    	
    	public bool Equals(Project_set_PropertyRequest other) {
    		if (other == null) return false;
    		if (ReferenceEquals(this, other)) return true;
    		
    		// Strings compare by content, so two requests with null values and equal names and
    		// models are equal. The model goes through object.Equals, which also treats two nulls
    		// as equal.
    		return 
    			Name == other.Name &&
    			Value == other.Value &&
    			object.Equals(ProjectItemModel, other.ProjectItemModel);
    		
    	}
    	
    	public override int GetHashCode() {
    		unchecked {
    			var hash = 0;
    			hash = hash * 31 + Name.GetHashCode();
    			// A null Value adds 0, matching Equals, which treats two null values as equal.
    			hash = hash * 31 + (Value != null ? Value.GetHashCode() : 0);
    			hash = hash * 31 + ProjectItemModel.GetHashCode();
    			return hash;
    		}
    	}
    	#endregion
    	
    	
    	#region Printable
    	public override void Print(JetBrains.Rd.Util.PrettyPrinter printer) {
    		printer.Println("Project_set_PropertyRequest (");
    		using (printer.IndentCookie()) {
    			printer.Print("name = "); Name.PrintEx(printer); printer.Println();
    			printer.Print("value = "); Value.PrintEx(printer); printer.Println();
    			printer.Print("projectItemModel = "); ProjectItemModel.PrintEx(printer); printer.Println();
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
    	public static JetBrains.Rd.CtxReadDelegate<Project_set_PropertyRequest> Read = (ctx, reader) =>
    	{
    	  var projectItemModel = JetBrains.Rider.Model.ProjectItemModel.Read(ctx, reader);
    	  var name = reader.ReadString();
    	  // The lambda reads the ReadStringNullable field only when it runs, not when Read is
    	  // initialised, so the delegate declared below is already set by then.
    	  var value = ReadStringNullable(ctx, reader);
    	  return new Project_set_PropertyRequest(name, value, projectItemModel);
    	};
    	
    	public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    	
    	public static JetBrains.Rd.CtxWriteDelegate<Project_set_PropertyRequest> Write = (ctx, writer, value) =>
    	{
    	  JetBrains.Rider.Model.ProjectItemModel.Write(ctx, writer, value.ProjectItemModel);
    	  writer.Write(value.Name);
    	  WriteStringNullable(ctx, writer, value.Value);
    	};
    	
    	public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    	#endregion
    	
    }
}
