// Stand-in for the host program, the 2D structural drawing program that loads this plug-in. The
// host is not rebuilt: these are plain types with the members that src/ToPdf.cs uses, which a
// caller fills as the host would. Only GuiMath.GMath computes, since the arcs rest on it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GuiDB;

namespace EBCore
{
    /// <summary>
    /// The host's database: line and text styles and the active 2D view.
    /// </summary>
    public class EBDB
    {
        private List<GuiLineStyle> lineStyles = new List<GuiLineStyle>();

        // Four text style lists; ToPdf reads the one at index 3.
        private List<GuiTextStyle>[] textStyles = Enumerable.Range(0, 4).Select(i => new List<GuiTextStyle>()).ToArray();

        public GuiTextStyleManage TextStyleManage { get; set; } = new GuiTextStyleManage();

        public GuiView2D ActivView2D { get; set; } = new GuiView2D();

        public List<GuiLineStyle> GetLineStyleList()
        {
            return lineStyles;
        }

        public List<GuiTextStyle>[] GetTextStyleList()
        {
            return textStyles;
        }
    }

    /// <summary>
    /// A command that the host lists by Name and Describe and runs with Execute.
    /// </summary>
    public interface IExternalCmd
    {
        string Name();

        string Describe();

        Result Execute(EBDB EbDb);
    }

    public enum Result
    {
        Succeed
    }
}

namespace GuiDB
{
    public class DbPt
    {
        public DbPt(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>
    /// A straight line, or, when ifArc is set, an arc through ptSt, ptMid and ptEnd.
    /// </summary>
    public class DbLine
    {
        public DbPt ptSt;
        public DbPt ptEnd;
        public DbPt ptMid;
        public int penIndex;
        public int pIndex;
        public bool ifArc;
    }

    public class DbCircle
    {
        public DbPt CPt { get; set; }
        public double Dia { get; set; }
        public int penIndex;
        public int pIndex;
    }

    /// <summary>
    /// A text at Pt, turned by Ang degrees.
    /// </summary>
    public class DbText
    {
        public DbPt Pt { get; set; }
        public string TextStr { get; set; }
        public double Ang { get; set; }
        public int HorAlign { get; set; }
        public int VerAlign { get; set; }
        public int TypeIndex { get; set; }
    }

    public class DbHatch
    {
        public List<DbLine> hLines = new List<DbLine>();
    }

    /// <summary>
    /// What every drawable item of a view holds.
    /// </summary>
    public class DbGraphic
    {
        public bool IfShow { get; set; } = true;
        public List<DbLine> Lines { get; } = new List<DbLine>();
        public List<DbCircle> Circles { get; } = new List<DbCircle>();
        public List<DbText> Texts { get; } = new List<DbText>();
    }

    public class GuiMember : DbGraphic
    {
        public bool IfBeSel { get; set; }
    }

    public class GuiBeam : GuiMember
    {
    }

    public class GuiColumn : GuiMember
    {
    }

    public class GuiWall : GuiMember
    {
    }

    public class DbElement : DbGraphic
    {
        public bool ifBeDel;
        public List<DbHatch> Hatchs { get; } = new List<DbHatch>();
    }

    public class GuiFloor
    {
        public List<GuiBeam> GBeams { get; } = new List<GuiBeam>();
        public List<GuiColumn> GColumns { get; } = new List<GuiColumn>();
        public List<GuiWall> GWalls { get; } = new List<GuiWall>();
    }

    public class GuiView
    {
        public GuiFloor GFloor { get; } = new GuiFloor();
        public List<DbElement> GElements { get; } = new List<DbElement>();
    }

    public class GuiView2D
    {
        public GuiView GView { get; } = new GuiView();
    }

    /// <summary>
    /// A line style: its width and its pens, picked by a line's pIndex.
    /// </summary>
    public class GuiLineStyle
    {
        public int Index { get; set; }
        public double LineWidth { get; set; }
        public List<Pen> pen = new List<Pen>();
    }

    public class GuiTextStyle
    {
        public double FtSize { get; set; }
        public Font font;
    }

    public class GuiTextStyleManage
    {
    }
}

namespace GuiMath
{
    /// <summary>
    /// Plane geometry for arcs.
    /// </summary>
    public static class GMath
    {
        /// <summary>
        /// The centre of the circle through the three points.
        /// </summary>
        public static DbPt GetArcCenter(DbPt st, DbPt end, DbPt mid)
        {
            double a = st.X * st.X + st.Y * st.Y;
            double b = end.X * end.X + end.Y * end.Y;
            double c = mid.X * mid.X + mid.Y * mid.Y;
            double d = 2 * (st.X * (end.Y - mid.Y) + end.X * (mid.Y - st.Y) + mid.X * (st.Y - end.Y));

            return new DbPt((a * (end.Y - mid.Y) + b * (mid.Y - st.Y) + c * (st.Y - end.Y)) / d,
                (a * (mid.X - end.X) + b * (st.X - mid.X) + c * (end.X - st.X)) / d);
        }

        public static double GetArcRadius(DbPt st, DbPt end, DbPt mid)
        {
            DbPt center = GetArcCenter(st, end, mid);

            return Math.Sqrt((st.X - center.X) * (st.X - center.X) + (st.Y - center.Y) * (st.Y - center.Y));
        }

        /// <summary>
        /// The direction from -> to in radians, counter-clockwise from +X, in [0, 2pi).
        /// </summary>
        public static double LineAzimuth(DbPt from, DbPt to)
        {
            double ang = Math.Atan2(to.Y - from.Y, to.X - from.X);

            return ang < 0 ? ang + 2 * Math.PI : ang;
        }
    }
}
