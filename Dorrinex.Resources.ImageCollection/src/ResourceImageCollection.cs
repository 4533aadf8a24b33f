/*
 * Loads a DevExpress image collection from resource lists: setting ListKey clears it, sizes images
 * from the key's two trailing digits scaled by application resolution, then adds each image found
 * for that key.
 */
namespace Dorrinex.Resources.ImageCollections {
    #region Using
    using DevExpress.Utils;
    using Dorrinex.Resources.Images;
    using System.Collections.Generic;
    using System.Drawing;
    using System.ComponentModel;
    using System.Resources;
    #endregion
    public class ResourceImageCollection: ImageCollection  {
        #region Members
        string _ListKey = "";
        #endregion
        public ResourceImageCollection() {
            InitializeComponent();
        }

        public ImageCollectionStreamer ImageStream {
            get { return null /* hack for vs*/; } set { } }
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string ListKey { get { return _ListKey; } set {
            // Reassigning the same key skips reloading.
            if (value != _ListKey) {
                _ListKey = value;
                // Clearing first drops the previous key's images.
                Clear();

                this.IsDpiAware = DefaultBoolean.True;
                int resolution = ApplicationImages.GetResolution();

                int size;
                // Example: key ending "16" at resolution 150 gives 16*150/100 = 24, so 24x24; keys
                // without two trailing digits keep the current ImageSize.
                if (_ListKey != null && _ListKey.Length >= 2 && int.TryParse(_ListKey.Substring(_ListKey.Length - 2), out size)) {
                    size *= resolution;
                    size /= 100;

                    ImageSize = new Size(size, size);
                }

                IEnumerable<Image> images = ImageResources.GetImages(_ListKey);
                foreach (Image image in images) {
                    AddImage(image);
                }
            }
        }
        }
        void InitializeComponent() {
        }
    }
}
