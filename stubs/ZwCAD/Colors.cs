// Stands in for the ZWCAD .NET API (ZwSoft.ZwCAD.Colors): colours given by their AutoCAD Color Index.
namespace ZwSoft.ZwCAD.Colors
{
    public enum ColorMethod { ByAci = 195 }

    /// <summary>A colour of the 255-colour index.</summary>
    public sealed class Color
    {
        Color(short colorIndex) { ColorIndex = colorIndex; }
        public static Color FromColorIndex(ColorMethod colorMethod, short colorIndex) => new Color(colorIndex);
        public short ColorIndex { get; }
    }
}
