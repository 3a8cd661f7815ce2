/*
 * Tests GuiData's conversion of a view into pdfLines, pdfArcs, pdfCircils and pdfTexts on
 * databases built by Views. The expected values pin which items are kept, the offset to the
 * smallest X and Y the drawing reaches, the division by Views.Scale, dash patterns, arc angles,
 * text style and angle mapping, and PDFText.OffsetText.
 */
using System;
using System.Drawing;
using System.Linq;
using EBCore;
using GuiDB;
using Xunit;

namespace EBToPdf.Tests
{
    public class GuiDataTests
    {
        private static GuiData Convert(EBDB db)
        {
            return new GuiData(db, db.ActivView2D.GView);
        }

        /// <summary>
        /// Each member kind gets one visible instance with a line, a circle and a text, plus a
        /// hidden one and a selected one with a line each.
        /// </summary>
        [Fact]
        public void LeavesOutHiddenSelectedAndDeletedItemsAndTakesInHatchLines()
        {
            EBDB db = Views.NewDb();
            GuiFloor floor = db.ActivView2D.GView.GFloor;

            foreach (GuiMember m in new GuiMember[] { new GuiBeam(), new GuiColumn(), new GuiWall() })
            {
                // Activator gives hidden and selected the same concrete type as m, so OfType below
                // sends all three into the same floor list.
                GuiMember hidden = (GuiMember)Activator.CreateInstance(m.GetType());
                GuiMember selected = (GuiMember)Activator.CreateInstance(m.GetType());
                hidden.IfShow = false;
                selected.IfBeSel = true;
                hidden.Lines.Add(Views.Line(0, 0, 1, 1));
                selected.Lines.Add(Views.Line(0, 0, 1, 1));
                m.Lines.Add(Views.Line(0, 0, 1, 1));
                m.Circles.Add(new DbCircle { CPt = new DbPt(0, 0), Dia = 2 });
                m.Texts.Add(Views.Text(0, 0));
                // All three items share one type, so only one of these three AddRange calls adds
                // anything on each pass.
                floor.GBeams.AddRange(new[] { m, hidden, selected }.OfType<GuiBeam>());
                floor.GColumns.AddRange(new[] { m, hidden, selected }.OfType<GuiColumn>());
                floor.GWalls.AddRange(new[] { m, hidden, selected }.OfType<GuiWall>());
            }

            DbElement element = new DbElement();
            DbElement hiddenElement = new DbElement { IfShow = false };
            DbElement deletedElement = new DbElement { ifBeDel = true };
            DbHatch hatch = new DbHatch();
            hatch.hLines.Add(Views.Line(0, 0, 1, 1));
            element.Hatchs.Add(hatch);
            hiddenElement.Lines.Add(Views.Line(0, 0, 1, 1));
            deletedElement.Lines.Add(Views.Line(0, 0, 1, 1));
            db.ActivView2D.GView.GElements.AddRange(new[] { element, hiddenElement, deletedElement });

            GuiData data = Convert(db);

            // Three lines from the visible members plus the one hatch line make 4; hidden,
            // selected and deleted items add none.
            Assert.Equal(4, data.pdfLines.Count);
            Assert.Equal(3, data.pdfCircils.Count);
            Assert.Equal(3, data.pdfTexts.Count);
        }

        [Fact]
        public void OffsetsPointsBySmallestLineXAndYAndScalesThem()
        {
            EBDB db = Views.NewDb();
            GuiBeam beam = new GuiBeam();
            beam.Lines.Add(Views.Line(1000, 2000, 5000, 500));
            beam.Lines.Add(Views.Line(3000, 800, 4000, 900));
            db.ActivView2D.GView.GFloor.GBeams.Add(beam);

            // The smallest X over both lines is 1000 and the smallest Y is 500, so (1000,
            // 2000)-(5000, 500) becomes (0, 1500)-(4000, 0) before scaling. Width is the style's
            // LineWidth of 20, also scaled.
            PDFLine line = Convert(db).pdfLines[0];

            Assert.Equal(0, line.X1, 3);
            Assert.Equal(1500 / Views.Scale, line.Y1, 3);
            Assert.Equal(4000 / Views.Scale, line.X2, 3);
            Assert.Equal(0, line.Y2, 3);
            Assert.Equal(20 / Views.Scale, line.Width, 3);
        }

        /// <summary>
        /// Pen 0 has no dash pattern, so its line gets a null Dash. Pen 1's three entries come out
        /// as four, scaled, with a trailing 0, and the same holds for lines, arcs and circles.
        /// </summary>
        [Fact]
        public void SolidPensGiveNoDashAndThreeEntryPatternsGiveFourScaledEntries()
        {
            EBDB db = Views.NewDb();
            DbElement element = new DbElement();
            element.Lines.Add(Views.Line(0, 0, 1000, 0));
            element.Lines.Add(Views.Line(0, 0, 1000, 0, 1));
            element.Lines.Add(new DbLine { ifArc = true, ptSt = new DbPt(1000, 0), ptMid = new DbPt(0, 1000), ptEnd = new DbPt(-1000, 0), pIndex = 1 });
            element.Circles.Add(new DbCircle { CPt = new DbPt(0, 0), Dia = 100, pIndex = 1 });
            db.ActivView2D.GView.GElements.Add(element);
            // With Scale 35.306, the expected array is about 8.497, 4.249, 1.416 and 0.
            float[] dash = { (float)(300 / Views.Scale), (float)(150 / Views.Scale), (float)(50 / Views.Scale), 0 };

            GuiData data = Convert(db);

            Assert.Null(data.pdfLines[0].Dash);
            Assert.Equal(dash, data.pdfLines[1].Dash);
            Assert.Equal(dash, data.pdfArcs[0].Dash);
            Assert.Equal(dash, data.pdfCircils[0].Dash);
        }

        /// <summary>
        /// The points lie on the circle of radius 1000 about (5000, 5000). The first two cases give
        /// the same arc from either end, since it passes 5 degrees and so crosses 0 degrees,
        /// starting at -10 with extent 30. The third case runs from 10 to 90 degrees.
        /// </summary>
        [Theory]
        [InlineData(350, 5, 20, -10, 30)]
        [InlineData(20, 5, 350, -10, 30)]
        [InlineData(10, 45, 90, 10, 80)]
        public void ArcsRunThroughTheirMiddlePoint(double st, double mid, double end, float stAng, float extent)
        {
            EBDB db = Views.NewDb();
            DbElement element = new DbElement();
            Func<double, DbPt> at = deg => new DbPt(5000 + 1000 * Math.Cos(deg * Math.PI / 180), 5000 + 1000 * Math.Sin(deg * Math.PI / 180));
            element.Lines.Add(new DbLine { ifArc = true, ptSt = at(st), ptMid = at(mid), ptEnd = at(end) });
            // This line sets the smallest X and Y to 0, so arc coordinates are only divided by
            // Scale.
            element.Lines.Add(Views.Line(0, 0, 1, 1));
            db.ActivView2D.GView.GElements.Add(element);

            PDFArc arc = Convert(db).pdfArcs[0];

            Assert.Equal(stAng, arc.StAng, 2);
            Assert.Equal(extent, arc.Extent, 2);
            // X1 is the circle's left edge, 5000 - 1000, and Y2 is its top, 5000 + 1000.
            Assert.Equal(4000 / Views.Scale, arc.X1, 2);
            Assert.Equal(6000 / Views.Scale, arc.Y2, 2);
        }

        [Fact]
        public void CirclesAndTextsKeepTheirSizeFontStyleAlignmentAndAngle()
        {
            EBDB db = Views.NewDb(FontStyle.Italic);
            GuiColumn column = new GuiColumn();
            // This line keeps the origin at 0, so the expected positions are the host values
            // divided by Scale.
            column.Lines.Add(Views.Line(0, 0, 1, 1));
            column.Circles.Add(new DbCircle { CPt = new DbPt(1000, 2000), Dia = 600 });
            column.Texts.Add(new DbText { Pt = new DbPt(300, 400), TextStr = "C1", Ang = 30, HorAlign = 2, VerAlign = 1 });
            db.ActivView2D.GView.GFloor.GColumns.Add(column);

            GuiData data = Convert(db);
            PDFCircil circle = data.pdfCircils[0];
            PDFText text = data.pdfTexts[0];

            // Dia 600 gives R 300. FtSize 3.5 becomes 3.5 * 120 / Scale, about 11.897. The
            // 30-degree Ang comes out as -pi/6 radians.
            Assert.Equal(300 / Views.Scale, circle.R, 3);
            Assert.Equal(1000 / Views.Scale, circle.X, 3);
            Assert.Equal(2000 / Views.Scale, circle.Y, 3);
            Assert.Equal("C1", text.Text);
            Assert.Equal(3.5 * 120 / Views.Scale, text.Size, 3);
            Assert.Equal("DejaVu Sans", text.ZiTi);
            Assert.Equal(FontStyle.Italic, text.FontStyle);
            Assert.Equal(2, text.HorAlignment);
            Assert.Equal(1, text.VerAlignment);
            Assert.Equal(-Math.PI / 6, text.Ang, 5);
            Assert.Equal(300 / Views.Scale, text.X, 3);
            Assert.Equal(400 / Views.Scale, text.Y, 3);
        }

        [Fact]
        public void CircleEdgesArcBulgesAndTextAnchorsCountInTheOrigin()
        {
            EBDB db = Views.NewDb();
            GuiBeam beam = new GuiBeam();
            beam.Lines.Add(Views.Line(1000, 1000, 2000, 1000));
            beam.Circles.Add(new DbCircle { CPt = new DbPt(500, 2000), Dia = 200 });
            beam.Texts.Add(Views.Text(1500, 300));
            // The first arc passes the lowest point of its circle, (3000, 0); the second, from 0 to
            // 90 degrees, never reaches the leftmost point of its circle, (300, 5000).
            beam.Lines.Add(new DbLine { ifArc = true, ptSt = new DbPt(2000, 1000), ptMid = new DbPt(3600, 200), ptEnd = new DbPt(4000, 1000) });
            beam.Lines.Add(new DbLine { ifArc = true, ptSt = new DbPt(2300, 5000), ptMid = new DbPt(1900, 5800), ptEnd = new DbPt(1300, 6000) });
            db.ActivView2D.GView.GFloor.GBeams.Add(beam);

            // The first arc's circle has centre (3000, 1000) and radius 1000, so its swept lowest
            // point sets the origin Y to 0. The circle's left edge, 500 - 100, sets the origin X
            // to 400, not the unreached 300 of the second arc. The line therefore starts at (600,
            // 1000) and the circle centre X is 100.
            GuiData data = Convert(db);

            Assert.Equal(600 / Views.Scale, data.pdfLines[0].X1, 3);
            Assert.Equal(1000 / Views.Scale, data.pdfLines[0].Y1, 3);
            Assert.Equal(100 / Views.Scale, data.pdfCircils[0].X, 3);
            Assert.Equal(300 / Views.Scale, data.pdfTexts[0].Y, 3);
        }

        [Fact]
        public void OffsetTextTakesTheAngleInRadians()
        {
            PDFText top = new PDFText { Size = 4, VerAlignment = 1, Ang = (float)(Math.PI / 2) };
            PDFText bottom = new PDFText { Size = 3, VerAlignment = 2, Ang = (float)Math.PI };

            // The expected values show that the shift turns with Ang in radians: at pi/2 the top
            // text moves only along X, and at pi the bottom text moves only along Y.
            top.OffsetText();
            bottom.OffsetText();

            Assert.Equal(3, top.X, 3);
            Assert.Equal(0, top.Y, 3);
            Assert.Equal(0, bottom.X, 3);
            Assert.Equal(-1, bottom.Y, 3);
        }
    }
}
