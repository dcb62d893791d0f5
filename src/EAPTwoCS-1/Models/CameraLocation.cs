/*
 * Pixel coordinates of points; CameraLocation groups four corners, each one a Position.
 */
namespace Models
{
    public class Position
    {
        public int x;
        public int y;
    }

    public class CameraLocation
    {
        public Position left_top;
        public Position right_top;
        public Position left_buttom;
        public Position right_buttom;
    }
}
