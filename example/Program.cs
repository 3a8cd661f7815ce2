/*
 * Builds a host database by hand, with one line style holding a solid pen and a dashed pen and one
 * text style in list 3. It adds a beam, a column, a wall and an element with an arc and five hatch
 * lines to the active view, then runs the ToPdf command through IExternalCmd as the host would.
 * The PDF at the fixed path is deleted first, the command's result or exception is printed, and
 * Main returns 0 only when the file exists afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using EBCore;
using GuiDB;

namespace EBToPdf.Example
{
    /// <summary>
    /// Does the host's part: fills a database through the host stand-in, runs the export command on
    /// it as the host does and reports the result and the PDF.
    /// </summary>
    public static class Program
    {
        public static int Main()
        {
            EBDB db = new EBDB();
            Pen dashed = new Pen(Color.Black);
            dashed.DashPattern = new float[] { 300, 150, 50 };
            // Pen positions match a line's pIndex: Line(..., 0) gets the solid pen and Line(...,
            // 1) gets the dashed one.
            db.GetLineStyleList().Add(new GuiLineStyle { LineWidth = 20, pen = { new Pen(Color.Black), dashed } });
            db.GetTextStyleList()[3].Add(new GuiTextStyle { FtSize = 3.5, font = new Font("DejaVu Sans", 10) });

            GuiView view = db.ActivView2D.GView;
            GuiBeam beam = new GuiBeam();
            beam.Lines.Add(Line(0, 0, 8000, 0, 0));
            beam.Lines.Add(Line(0, 300, 8000, 300, 1));
            beam.Texts.Add(new DbText { Pt = new DbPt(4000, 600), TextStr = "KL1 300x600", VerAlign = 2 });
            view.GFloor.GBeams.Add(beam);

            GuiColumn column = new GuiColumn();
            column.Circles.Add(new DbCircle { CPt = new DbPt(8300, 150), Dia = 600 });
            view.GFloor.GColumns.Add(column);

            GuiWall wall = new GuiWall();
            wall.Lines.Add(Line(8600, 0, 8600, 6000, 0));
            wall.Lines.Add(Line(8800, 0, 8800, 6000, 0));
            view.GFloor.GWalls.Add(wall);

            DbElement element = new DbElement();
            // All three points lie on the circle of radius 2000 about (12000, 2000), since 1414.2
            // is 2000 times cos 45 degrees, so this is the quarter arc from 0 to 90 degrees.
            element.Lines.Add(new DbLine { ifArc = true, ptSt = new DbPt(14000, 2000), ptMid = new DbPt(13414.2, 3414.2), ptEnd = new DbPt(12000, 4000) });
            DbHatch hatch = new DbHatch();

            for (int i = 0; i < 5; i++)
            {
                // Each hatch line rises 1000 over 1000 to the right, starting 400 apart; i = 4
                // runs from (11600, 0) to (12600, 1000).
                hatch.hLines.Add(Line(10000 + i * 400, 0, 10000 + i * 400 + 1000, 1000, 0));
            }

            element.Hatchs.Add(hatch);
            view.GElements.Add(element);

            IExternalCmd cmd = new ToPdf();
            Console.WriteLine(cmd.Name() + " " + cmd.Describe());

            // An earlier run's PDF is removed so that only this run's counts.
            FileInfo pdf = new FileInfo(@"E:\Test211111112.pdf");
            // FileInfo.Delete does nothing when the file is absent, so a first run needs no check.
            pdf.Delete();

            try
            {
                // An exception from Execute is caught so that the existence check below still
                // decides the exit code.
                Console.WriteLine(cmd.Execute(db));
            }
            catch (Exception e)
            {
                Console.WriteLine("The command failed: " + e.GetType().FullName + ": " + e.Message);
            }

            // FileInfo caches the state it read before the delete, so without Refresh, Exists
            // could report that earlier state.
            pdf.Refresh();

            if (!pdf.Exists)
            {
                Console.WriteLine("No PDF was written.");
                return 1;
            }

            Console.WriteLine(pdf.FullName + " " + pdf.Length + " bytes");
            return 0;
        }

        /// <summary>
        /// pIndex picks the pen within the line style, as set up in Main.
        /// </summary>
        private static DbLine Line(double x1, double y1, double x2, double y2, int pIndex)
        {
            return new DbLine { ptSt = new DbPt(x1, y1), ptEnd = new DbPt(x2, y2), pIndex = pIndex };
        }
    }
}
