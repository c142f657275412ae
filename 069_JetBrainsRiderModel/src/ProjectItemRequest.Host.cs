/*
 * Base of requests about one project item: the constructor sets the item model once, and each
 * subclass prints itself.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model {
	/// <summary>
	/// Base of the requests that are about one project item.
	/// </summary>
	public abstract class ProjectItemRequest : JetBrains.Rd.Base.IPrintable {
    	[JetBrains.Annotations.NotNull]
    	public ProjectItemModel ProjectItemModel { get; private set; }
    	
    	
    	protected ProjectItemRequest([JetBrains.Annotations.NotNull] ProjectItemModel projectItemModel) {
    		// A null item throws here, so the property is never null.
    		if (projectItemModel == null) throw new System.ArgumentNullException("projectItemModel");
    		ProjectItemModel = projectItemModel;
    	}
    	
    	/// <summary>
    	/// Subclasses write their own fields.
    	/// </summary>
    	public abstract void Print(JetBrains.Rd.Util.PrettyPrinter printer);
    }
}
