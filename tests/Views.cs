/*
 * Builds the databases and items the tests share, with the same styles as the example. Scale is
 * the divisor the tests expect between host units and page units; for example, 3530.6 becomes 100.
 */
using System.Drawing;
using EBCore;
using GuiDB;

namespace EBToPdf.Tests
{
    /// <summary>
    /// Fills a database as the host would: pen 0 solid, pen 1 dashed (300, 150, 50), and one text
    /// style at index 3.
    /// </summary>
    internal static class Views
    {
        public const double Scale = 35.306;

        public static EBDB NewDb(FontStyle style = FontStyle.Regular)
        {
            EBDB db = new EBDB();
            Pen dashed = new Pen(Color.Black);
            dashed.DashPattern = new float[] { 300, 150, 50 };
            db.GetLineStyleList().Add(new GuiLineStyle { LineWidth = 20, pen = { new Pen(Color.Black), dashed } });
            // The style argument reaches the Font, so the tests can read it back as the text's
            // FontStyle or see it drawn in the PDF.
            db.GetTextStyleList()[3].Add(new GuiTextStyle { FtSize = 3.5, font = new Font("DejaVu Sans", 10, style) });
            return db;
        }

        public static DbLine Line(double x1, double y1, double x2, double y2, int pIndex = 0)
        {
            // pIndex defaults to 0, the solid pen.
            return new DbLine { ptSt = new DbPt(x1, y1), ptEnd = new DbPt(x2, y2), pIndex = pIndex };
        }

        public static DbText Text(double x, double y)
        {
            return new DbText { Pt = new DbPt(x, y), TextStr = "KL1", HorAlign = 1, VerAlign = 2 };
        }
    }
}
