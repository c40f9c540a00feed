/*
 * Holds one zone's state for the map control: its Id, drawn shape, selection flag and a one-shot
 * zoom request.
 */
using DevExpress.Xpf.Map;

namespace Jalterex.MapControl.Shapes
{

    public class MapGeometryItem
    {

        public int Id { get; set; }
        public bool Zoom;

        public MapShape MapShape;
        public bool IsSelected { get; set; }
    }

    public enum ShapeType : byte
    {
        Circle = 0,
        Rectangle = 1,
        Polygon = 2
    }
}
