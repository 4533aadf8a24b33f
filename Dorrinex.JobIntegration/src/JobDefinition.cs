/*
 * Describes one job entry by id and name, plus display, grouping and template flags.
 */
namespace Dorrinex.JobIntegration {
    public class JobDefinition {
	    public string Id { get;private set; }
	    public string Name { get;private set; }
	    public string GroupName { get; set; }
	    public string GroupId { get; set; }
        public bool IsVisible { get; set; }
	    public bool IsReadOnly { get; set; }
	    public bool OverwriteLabel { get; set; }
	    public bool IsTemplate { get; set; }

	    /// <summary>
	    /// Id and Name cannot change after construction. The flags start as visible, read-only,
	    /// label-overwriting and not a template, and the group fields start as empty strings rather
	    /// than null.
	    /// </summary>
	    public JobDefinition(string id,string name) {
		    Name = name;
		    Id = id;
		    IsVisible = true;
		    IsReadOnly = true;
		    OverwriteLabel = true;
		    IsTemplate = false;
		    GroupName = "";
		    GroupId = "";
	    }
    }
}
