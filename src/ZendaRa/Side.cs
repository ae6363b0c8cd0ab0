/*
 * Nine sides: Null first, then four edges and four corners.
 */
namespace ZendaRa
{
    public enum Side
    {
        Null,
        Top,
        Bottom,
        Right,
        Left,
        TopRight,
        TopLeft,
        BottomRight,
        BottomLeft
    }
}
