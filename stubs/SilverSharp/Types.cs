// Stand-in for the SilverScreen engine (SilverSharp): points, colours, views and drawing nodes.
using System.Globalization;
using System.Windows.Media;

namespace SilverSharp
{
    /// <summary>
    /// Point, colour and view structs plus drawing nodes, where a node's name is the part of its
    /// path after the last backslash, or the whole path when it has none.
    /// </summary>
    public struct SS_XYZ
    {
        public double x;
        public double y;
        public double z;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2}", x, y, z);
        }
    }

    public struct SS_RGB
    {
        private byte r;
        private byte g;
        private byte b;

        public static SS_RGB FromColor(Color color)
        {
            return new SS_RGB { r = color.R, g = color.G, b = color.B };
        }

        public override string ToString()
        {
            return r + "," + g + "," + b;
        }
    }

    public struct SS_VIEW
    {
        public int left_pixel;
        public int top_pixel;
        public int right_pixel;
        public int bottom_pixel;
        public double horz_angle;
        public double vert_angle;
        public SS_XYZ camera;
    }

    public class BOS_NODE
    {
        public string name;
        public BOS_NODE next_bos;
        internal readonly string Path;

        internal BOS_NODE(string path)
        {
            Path = path;
            name = path.Substring(path.LastIndexOf('\\') + 1);
        }
    }

    // blocks hold no children here
    public class BLOCK_NODE : BOS_NODE
    {
        public BOS_NODE first_bos;

        internal BLOCK_NODE(string path) : base(path)
        {
        }
    }

    // an object holds one polygon, with no edges and no holes
    public class OBJECT_NODE : BOS_NODE
    {
        public PRIM_NODE first_node = new POLYGON_NODE();

        internal OBJECT_NODE(string path) : base(path)
        {
        }
    }

    public class PRIM_NODE
    {
        public int id;
        public PRIM_NODE next_node;

        internal PRIM_NODE()
        {
        }

        public static bool IsEmpty(PRIM_NODE node)
        {
            return node == null;
        }
    }

    public class POLYGON_NODE : PRIM_NODE
    {
        public PRIM_NODE first_node;
        public PRIM_NODE first_hole;
        public PRIM_NODE first_phantom;

        internal POLYGON_NODE()
        {
        }
    }

    public class ROUND_NODE : PRIM_NODE
    {
        internal ROUND_NODE()
        {
        }
    }
}
