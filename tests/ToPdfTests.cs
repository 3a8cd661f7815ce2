/*
 * Runs ToPdf.Execute as the host does and reads the single page back with PdfPig from the fixed
 * path that ToPdf writes. The tests check the landscape A0 size, the placement of text, the count
 * of stroked paths, that no state operator falls inside a path, and the command's name. They also
 * check that an empty view gives a blank page and that bold with italic applies both styles.
 */
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using EBCore;
using GuiDB;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using Xunit;

namespace EBToPdf.Tests
{
    /// <summary>
    /// Runs the command as the host does and reads back the PDF at its fixed path.
    /// </summary>
    public class ToPdfTests
    {
        private const string Url = @"E:\Test211111112.pdf";

        /// <summary>
        /// Assert.Single makes any PDF with more or fewer than one page fail the test.
        /// </summary>
        private static Page Export(EBDB db)
        {
            try
            {
                Assert.Equal(Result.Succeed, new ToPdf().Execute(db));
            }
            catch (Win32Exception)
            {
                // Mono cannot open the finished PDF with its associated program.
            }

            using (PdfDocument pdf = PdfDocument.Open(File.ReadAllBytes(Url)))
            {
                return Assert.Single(pdf.GetPages());
            }
        }

        [Fact]
        public void ExecuteOverwritesTheFixedPathWithTheViewOnALandscapeA0Page()
        {
            // If Execute did not replace this text file, PdfPig could not open it as a PDF and the
            // test would fail.
            File.WriteAllText(Url, "an older file");
            EBDB db = Views.NewDb();
            GuiBeam beam = new GuiBeam();
            // The host values are multiples of Scale: 3530.6 is 100 page units and 353.06 is 10.
            // The arc is the quarter about (100, 0) with radius 10, from 0 to 90 degrees.
            beam.Lines.Add(Views.Line(0, 0, 3530.6, 0));
            beam.Lines.Add(Views.Line(0, 353.06, 3530.6, 353.06, 1));
            beam.Lines.Add(new DbLine { ifArc = true, ptSt = new DbPt(3883.66, 0), ptMid = new DbPt(3780.25, 249.65), ptEnd = new DbPt(3530.6, 353.06) });
            beam.Circles.Add(new DbCircle { CPt = new DbPt(3530.6, 3530.6), Dia = 706.12 });
            beam.Texts.Add(Views.Text(1765.3, 353.06));
            db.ActivView2D.GView.GFloor.GBeams.Add(beam);

            // The text anchor is (50, 10) in page units, with HorAlign 1 and VerAlign 2.
            Page page = Export(db);
            Letter first = page.Letters[0];
            string operators = string.Join(" ", page.Operations.Select(o => o.Operator));

            Assert.Equal(3370, page.Width);
            Assert.Equal(2384, page.Height);
            Assert.Equal("KL1", page.Text);
            // The baseline may lie anywhere from Y 10.5 to 15, above the anchor's Y of 10.
            Assert.Equal(50, first.StartBaseLine.X, 1);
            Assert.InRange(first.StartBaseLine.Y, 10.5, 15);
            // The two lines, the arc and the circle make the four stroked paths.
            Assert.Equal(4, page.Paths.Count(p => p.IsStroked));
            // No width (w), dash (d) or join (j) stands between a path's first point (m) and its
            // stroke (S).
            Assert.DoesNotMatch(@"\bm\b[^S]*\b[wdj]\b", operators);
            // Name and Describe return the same string.
            Assert.Equal("导出PDF!", new ToPdf().Name());
            Assert.Equal("导出PDF!", new ToPdf().Describe());
        }

        [Fact]
        public void AViewWithNothingToDrawGivesABlankPage()
        {
            // NewDb adds styles but no items to the view.
            Page page = Export(Views.NewDb());

            Assert.Empty(page.Letters);
            Assert.Empty(page.Paths);
        }

        [Fact]
        public void CombinedFontStylesAreAllApplied()
        {
            // FontStyle is a flags enum, so Bold and Italic travel together in one Font.
            EBDB db = Views.NewDb(FontStyle.Bold | FontStyle.Italic);
            GuiBeam beam = new GuiBeam();
            beam.Texts.Add(Views.Text(0, 0));
            db.ActivView2D.GView.GFloor.GBeams.Add(beam);

            Letter first = Export(db).Letters[0];

            Assert.Equal(TextRenderingMode.FillThenStroke, first.RenderingMode);
            // The italic skew puts the glyph box's top-left to the right of its bottom-left.
            Assert.True(first.BoundingBox.TopLeft.X > first.BoundingBox.BottomLeft.X);
        }
    }
}
