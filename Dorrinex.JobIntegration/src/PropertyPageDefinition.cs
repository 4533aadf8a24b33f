/*
 * Describes one property page by id, display name and control URI, all set once in the constructor
 * and read-only afterwards.
 */
namespace Dorrinex.JobIntegration {
    public class PropertyPageDefinition {
        public string PageId { get; private set; }
        public string DisplayName { get; private set; }
        public string ControlUri { get; private set; }
        public PropertyPageDefinition(string pageId, string displayName, string controlUri) {
            PageId = pageId;
            DisplayName = displayName;
            ControlUri = controlUri;
        }
    }
}
