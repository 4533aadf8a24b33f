// Stand-in for DevExpress.Data (sort order) and DevExpress.Drawing (font description used by reports),
// as plain .NET types.
using System.Drawing;

namespace DevExpress.Data
{
    public enum ColumnSortOrder { None, Ascending, Descending }
}

namespace DevExpress.Drawing
{
    public enum DXFontStyle { Regular = 0, Bold = 1, Italic = 2, Underline = 4, Strikeout = 8 }
    public enum DXGraphicsUnit { World, Display, Pixel, Point, Inch, Document, Millimeter }

    public class DXFontAdditionalProperty
    {
        public DXFontAdditionalProperty(string name, object value) { }
    }

    /// <summary>A font description; ToFont gives the GDI+ font.</summary>
    public partial class DXFont
    {
        public DXFont(string name, float size) : this(name, size, DXFontStyle.Regular) { }
        public DXFont(string name, float size, DXFontStyle style) : this(name, size, style, DXGraphicsUnit.Point, null) { }
        public DXFont(string name, float size, DXFontStyle style, DXGraphicsUnit unit, DXFontAdditionalProperty[] additional)
        { Name = name; Size = size; Style = style; Unit = unit; }
        internal string Name { get; }
        internal float Size { get; }
        internal DXFontStyle Style { get; }
        internal DXGraphicsUnit Unit { get; }
    }
}
