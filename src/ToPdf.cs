/*
 * Turns the drawing shown in the active 2D view into a one-page PDF. The GuiData constructor
 * collects the lines, arcs, circles and texts of the shown beams, columns, walls and elements, and
 * finds their smallest X and Y. It then converts each item into a PDFLine, PDFArc, PDFCircil or
 * PDFText. Each converted item is shifted by those minimums and divided by one shared scale.
 * ToPdf.Execute builds that data, strokes the shapes onto a page, and writes the texts on top
 * through a layout canvas. It then closes the file and opens it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Drawing;
using iText.Kernel.Pdf;
using iText.Layout;
using iText.Layout.Element;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Properties;
using iText.IO.Font;

using GuiDB;
using EBCore;

namespace EBToPdf
{
    public class GuiData
    {
        #region 变量定义
        /// <summary>
        /// Common divisor for every coordinate, line width, dash length and font size sent to the
        /// PDF. For example, a point 3530.6 units right of xmin lands at X = 100.
        /// </summary>
        private double scale = 35.306;

        /// <summary>
        /// Raw drawing items gathered by GetViewElement. They are read only by the two conversion
        /// methods, so those must run after it.
        /// </summary>
        private List<DbLine> dbLines = new List<DbLine>();
        private List<DbText> dbTexts = new List<DbText>();
        private List<DbCircle> dbCircles = new List<DbCircle>();
        private List<GuiLineStyle> lineStyles = new List<GuiLineStyle>();
        /// <summary>
        /// Text styles as returned by the database, one list per slot. GuiTextToPDF reads only slot
        /// 3.
        /// </summary>
        private List<GuiTextStyle>[] textStyles = null;
        /// <summary>
        /// Converted shapes and texts that ToPdf.Execute reads directly and draws in the order
        /// lines, arcs, circles, texts.
        /// </summary>
        public List<PDFArc> pdfArcs = new List<PDFArc>();
        public List<PDFLine> pdfLines = new List<PDFLine>();
        public List<PDFText> pdfTexts = new List<PDFText>();
        public List<PDFCircil> pdfCircils = new List<PDFCircil>();

        private GuiTextStyleManage guiTextManage = null;
        private EBDB EbDb = null;
        private GuiView view = null;

        /// <summary>
        /// These are the smallest X and Y over all lines, arcs, circles and text anchors. They are
        /// subtracted from every point so the drawing's lower-left corner lands at the page origin.
        /// </summary>
        private double xmin = 0;
        private double ymin = 0;

        #endregion

        //函数
        #region 构造

        public GuiData(EBDB EbDb, GuiView view)
        {
            this.EbDb = EbDb;
            this.view = view;

            // Order is required: GetViewElement fills the raw lists and sets xmin and ymin, which
            // both conversion methods subtract from every point.
            GetViewElement();
            DbLineToPDF();
            GuiTextToPDF();

            return;
        }

        #endregion

        #region 函数定义
        /// <summary>
        /// GuiLine转化成PDFLine
        /// </summary>
        public void DbLineToPDF()
        {
            // Each DbLine becomes a PDFLine or a PDFArc depending on ifArc. Each DbCircle then
            // becomes a PDFCircil. Pen style and dash are resolved the same way for all three.
            int index = 0;

            string str = null;

            foreach (DbLine dl in dbLines)
            {
                PDFLine line = new PDFLine();
                PDFArc arc = new PDFArc();

                // penIndex selects the line style and pIndex selects the pen inside it. An index
                // outside either list throws, and the whole export stops.
                GuiLineStyle style = lineStyles[dl.penIndex];

                str = str + style.Index.ToString() + "\n";

                Pen pentemp = style.pen[dl.pIndex];
                // Stroke width comes from the style's LineWidth, not from the pen, and is divided
                // by scale like the coordinates.
                float wi = (float)style.LineWidth;

                System.Drawing.Drawing2D.DashStyle dstemp = pentemp.DashStyle;

                if (dl.ifArc == false)
                {
                    line.X1 = (float)((dl.ptSt.X - xmin) / scale);
                    line.Y1 = (float)((dl.ptSt.Y - ymin) / scale);
                    line.X2 = (float)((dl.ptEnd.X - xmin) / scale);
                    line.Y2 = (float)((dl.ptEnd.Y - ymin) / scale);

                    line.Width = (float)(wi / scale);
                    // Color is fixed to black whatever the pen's color.
                    line.Color = System.Drawing.Color.Black;

                    // A solid pen leaves Dash null, so Draw skips SetLineDash and the canvas keeps
                    // its solid default.
                    if (dstemp == System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        line.Dash = null;
                    }
                    else
                    {
                        // Each dash and gap length is divided by scale so the pattern shrinks with
                        // the geometry. A three-entry pattern gets a fourth slot, left at the
                        // array default of 0, so the array holds an even number of entries.
                        int count = pentemp.DashPattern.Count();
                        int add = 0;

                        if (count == 3)
                        {
                            add = 1;
                        }

                        float[] fs = new float[count + add];

                        for (int i = 0; i < count; i++)
                        {
                            fs[i] = (float)(pentemp.DashPattern[i] / scale);
                        }

                        if (count == 3)
                        {
                            fs.Append(0);
                        }

                        line.Dash = fs;
                    }

                    pdfLines.Add(line);

                    index++;
                }
                else
                {
                    // The arc's center and radius come from its three points: start, middle and
                    // end.
                    DbPt center = GuiMath.GMath.GetArcCenter(dl.ptSt, dl.ptEnd, dl.ptMid);
                    double radius = GuiMath.GMath.GetArcRadius(dl.ptSt, dl.ptEnd, dl.ptMid);

                    // These corners are the square that bounds the full circle. PdfCanvas.Arc
                    // takes the ellipse inscribed in that rectangle plus a start angle and a sweep
                    // in degrees.
                    arc.X1 = (float)((center.X - xmin - radius) / scale);
                    arc.Y1 = (float)((center.Y - ymin - radius) / scale);
                    arc.X2 = (float)((center.X - xmin + radius) / scale);
                    arc.Y2 = (float)((center.Y - ymin + radius) / scale);

                    // Azimuths of the three points seen from the center, treated as radians by the
                    // degree conversions below.
                    double jiaoST = GuiMath.GMath.LineAzimuth(center, dl.ptSt);
                    double jiaoMI = GuiMath.GMath.LineAzimuth(center, dl.ptMid);
                    double jiaoEND = GuiMath.GMath.LineAzimuth(center, dl.ptEnd);

                    List<double> la = new List<double>();
                    la.Add(jiaoST);
                    la.Add(jiaoMI);
                    la.Add(jiaoEND);

                    // Sorting shows whether the middle point lies between the two ends by angle.
                    // If so, the arc runs from the smallest to the largest angle without crossing
                    // the zero direction.
                    la = la.OrderBy(p => p).ToList();

                    double len = 0;

                    // For example, start 0.5, middle 1.0, end 2.0: the middle is sorted second, so
                    // StAng = 0.5 rad ≈ 28.65° and len = 1.5 × radius.
                    if (la[1] == jiaoMI)
                    {
                        arc.StAng = (float)(la[0] / Math.PI * 180.0);

                        len = (la[2] - la[0]) * radius;
                    }
                    else
                    {
                        // Otherwise the arc passes through the zero direction. The larger end
                        // angle is moved down by 2π so the sweep can run counterclockwise across
                        // zero. For example, start 5.5, middle 0.2, end 1.0 gives StAng = (5.5 −
                        // 2π) ≈ −44.87° and len ≈ 1.7832 × radius.
                        if (jiaoST > jiaoEND)
                        {
                            arc.StAng = (float)(((jiaoST - 2 * Math.PI) / Math.PI * 180.0));

                            len = (2 * Math.PI - jiaoST + jiaoEND) * radius;
                        }
                        else
                        {
                            arc.StAng = (float)(((jiaoEND - 2 * Math.PI) / Math.PI * 180.0));

                            len = (2 * Math.PI - jiaoEND + jiaoST) * radius;
                        }
                    }

                    // The radius cancels, so Extent is the swept angle in degrees. In the examples
                    // above it is 85.94° and 102.17°.
                    arc.Extent = (float)(len / radius / Math.PI * 180);

                    arc.Width = (float)(wi / scale);
                    arc.Color = System.Drawing.Color.Black;

                    if (dstemp == System.Drawing.Drawing2D.DashStyle.Solid)
                    {
                        arc.Dash = null;
                    }
                    else
                    {
                        int count = pentemp.DashPattern.Count();
                        int add = 0;

                        if (count == 3)
                        {
                            add = 1;
                        }

                        float[] fs = new float[count + add];

                        for (int i = 0; i < count; i++)
                        {
                            fs[i] = (float)(pentemp.DashPattern[i] / scale);
                        }

                        if (count == 3)
                        {
                            fs.Append(0);
                        }

                        arc.Dash = fs;
                    }

                    pdfArcs.Add(arc);
                }
            }//end foreach 1

            // Circles keep their center and become radius Dia / 2, all divided by scale. Their pen
            // and dash follow the same rules as lines.
            foreach (DbCircle c in dbCircles)
            {
                float r = (float)(c.Dia / 2.0 / scale);
                float x = (float)((c.CPt.X - xmin) / scale);
                float y = (float)((c.CPt.Y - ymin) / scale);
                PDFCircil pdfcir = new PDFCircil(x, y, r);

                GuiLineStyle style = lineStyles[c.penIndex];
                Pen pentemp = style.pen[c.pIndex];
                float wi = (float)style.LineWidth;
                pdfcir.Width = (float)(wi / scale);

                System.Drawing.Drawing2D.DashStyle dstemp = pentemp.DashStyle;

                if (dstemp == System.Drawing.Drawing2D.DashStyle.Solid)
                {
                    pdfcir.Dash = null;
                }
                else
                {
                    int count = pentemp.DashPattern.Count();
                    int add = 0;

                    if (count == 3)
                    {
                        add = 1;
                    }

                    float[] fs = new float[count + add];

                    for (int i = 0; i < count; i++)
                    {
                        fs[i] = (float)(pentemp.DashPattern[i] / scale);
                    }

                    if (count == 3)
                    {
                        fs.Append(0);
                    }

                    pdfcir.Dash = fs;
                }

                pdfCircils.Add(pdfcir);
            }
        }

        /// <summary>
        /// 初始化文字信息
        /// </summary>
        public void GuiTextToPDF()
        {
            // Copies alignment and text as given, and converts the angle, size, font and anchor
            // point for the PDF.
            foreach (DbText t in dbTexts)
            {
                PDFText pdftext = new PDFText();

                pdftext.HorAlignment = t.HorAlign;
                pdftext.VerAlignment = t.VerAlign;
                pdftext.Text = t.TextStr;
                // Degrees become radians with the sign flipped. For example, 30° becomes −0.5236,
                // which PDFText.Draw passes as the rotation.
                pdftext.Ang = (float)(-t.Ang / 180 * Math.PI);

                // The style comes from slot 3 of the style lists, indexed by the text's TypeIndex.
                // An out-of-range index throws.
                GuiTextStyle style = textStyles[3][t.TypeIndex];

                // Font size is FtSize times 120 and then divided by the common scale. For example,
                // FtSize 3.5 gives 420 / scale.
                pdftext.Size = (float)(style.FtSize * 120 / scale);
                // Style flags and font family name are kept. PDFText.Draw looks the family name up
                // among the registered fonts and applies the bold, italic and underline flags.
                pdftext.FontStyle = style.font.Style;
                pdftext.ZiTi = style.font.FontFamily.Name;

                // Anchor point uses the same shift and scale as the shapes, so text stays aligned
                // with the geometry.
                pdftext.X = (float)((t.Pt.X - xmin) / scale);
                pdftext.Y = (float)((t.Pt.Y - ymin) / scale);

                pdfTexts.Add(pdftext);
            }
        }

        /// <summary>
        /// 获取需要打印的对象
        /// </summary>
        private void GetViewElement()
        {
            // Styles are fetched before the items, because both conversion methods index into
            // these lists.
            lineStyles = EbDb.GetLineStyleList();
            textStyles = EbDb.GetTextStyleList();
            guiTextManage = EbDb.TextStyleManage;

            // Beams, columns and walls are taken only when IfBeSel is false and IfShow is true.
            // Their lines, circles and texts are appended in that order.
            foreach (GuiBeam b in view.GFloor.GBeams)
            {
                if (b.IfBeSel == false && b.IfShow == true)
                {

                    if (b.Lines.Count > 0)
                    {
                        dbLines.AddRange(b.Lines);
                    }

                    if (b.Circles.Count > 0)
                    {
                        dbCircles.AddRange(b.Circles);
                    }

                    if (b.Texts.Count > 0)
                    {
                        dbTexts.AddRange(b.Texts);
                    }
                }
            }

            foreach (GuiColumn c in view.GFloor.GColumns)
            {
                if (c.IfBeSel == false && c.IfShow == true)
                {

                    if (c.Lines.Count > 0)
                    {
                        dbLines.AddRange(c.Lines);
                    }

                    if (c.Circles.Count > 0)
                    {
                        dbCircles.AddRange(c.Circles);
                    }

                    if (c.Texts.Count > 0)
                    {
                        dbTexts.AddRange(c.Texts);
                    }
                }
            }

            foreach (GuiWall w in view.GFloor.GWalls)
            {
                if (w.IfBeSel == false && w.IfShow == true)
                {

                    if (w.Lines.Count > 0)
                    {
                        dbLines.AddRange(w.Lines);
                    }

                    if (w.Circles.Count > 0)
                    {
                        dbCircles.AddRange(w.Circles);
                    }

                    if (w.Texts.Count > 0)
                    {
                        dbTexts.AddRange(w.Texts);
                    }

                }
            }

            // Loose elements are filtered on ifBeDel instead of IfBeSel, and they can also carry
            // hatches.
            foreach (DbElement e in view.GElements)
            {
                if (e.ifBeDel == false && e.IfShow == true)
                {

                    if (e.Lines.Count > 0)
                    {
                        dbLines.AddRange(e.Lines);
                    }

                    if (e.Circles.Count > 0)
                    {
                        dbCircles.AddRange(e.Circles);
                    }

                    if (e.Texts.Count > 0)
                    {
                        dbTexts.AddRange(e.Texts);
                    }

                    // A hatch adds only its hLines, and they are handled as ordinary lines from
                    // then on.
                    if (e.Hatchs.Count > 0)
                    {
                        foreach (DbHatch h in e.Hatchs)
                        {
                            dbLines.AddRange(h.hLines);
                        }
                    }
                }
            }

            // Candidate X and Y values for the minimums. Every line contributes both end points
            // whether or not it is an arc.
            List<double> listx = new List<double>();
            List<double> listy = new List<double>();
            foreach(DbLine d in dbLines)
            {
                listx.Add(d.ptSt.X);
                listy.Add(d.ptSt.Y);

                listx.Add(d.ptEnd.X);
                listy.Add(d.ptEnd.Y);

                if (d.ifArc == true)
                {
                    // An arc can bulge past its end points. The leftmost and lowest points of its
                    // circle count when they lie on the middle point's side of the chord.
                    DbPt center = GuiMath.GMath.GetArcCenter(d.ptSt, d.ptEnd, d.ptMid);
                    double radius = GuiMath.GMath.GetArcRadius(d.ptSt, d.ptEnd, d.ptMid);
                    // For example, a chord from (0,0) to (10,0) with middle (5,−5) has center
                    // (5,0) and radius 5, so side = −50. The lowest circle point (5,−5) gives −50
                    // too, the product 2500 is positive, and −5 joins listy. The leftmost point
                    // (0,0) gives 0 and is not added.
                    double dx = d.ptEnd.X - d.ptSt.X;
                    double dy = d.ptEnd.Y - d.ptSt.Y;
                    double side = dx * (d.ptMid.Y - d.ptSt.Y) - dy * (d.ptMid.X - d.ptSt.X);

                    if (side * (dx * (center.Y - d.ptSt.Y) - dy * (center.X - radius - d.ptSt.X)) > 0)
                    {
                        listx.Add(center.X - radius);
                    }

                    if (side * (dx * (center.Y - radius - d.ptSt.Y) - dy * (center.X - d.ptSt.X)) > 0)
                    {
                        listy.Add(center.Y - radius);
                    }
                }
            }

            // Circles count with their left and bottom edges and texts with their anchors, so
            // nothing lands left of or below the page origin. A view with nothing to draw keeps 0.
            listx.AddRange(dbCircles.Select(c => c.CPt.X - c.Dia / 2));
            listy.AddRange(dbCircles.Select(c => c.CPt.Y - c.Dia / 2));
            listx.AddRange(dbTexts.Select(t => t.Pt.X));
            listy.AddRange(dbTexts.Select(t => t.Pt.Y));

            // Sorting and taking the first item yields the minimum. An empty list yields 0 through
            // FirstOrDefault.
            xmin = listx.OrderBy(p => p).FirstOrDefault();
            ymin = listy.OrderBy(p => p).FirstOrDefault();
        }

        #endregion
    }

    #region PDF对象
    /// <summary>
    /// 曲线
    /// </summary>
    public class PDFCurve
    {
        /// <summary>
        /// Stroke settings shared by the drawable shapes. Width and Dash are already in page units
        /// when set by GuiData.
        /// </summary>
        private Color color;
        private float w = 0;
        private float[] dash = null;

        public PDFCurve(float w, Color color, float[] dash)
        {
            this.w = w;
            this.color = color;
            this.dash = dash;
        }

        public PDFCurve()
        {

        }

        public float Width
        {
            get
            {
                return w;
            }
            set
            {
                w = value;
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                color = value;
            }
        }

        public float[] Dash
        {
            get
            {
                return dash;
            }
            set
            {
                dash = value;
            }
        }

        /// <summary>
        /// The base adds nothing to the path, so a subclass calling it between building and
        /// stroking changes no output.
        /// </summary>
        public virtual void Draw(PdfCanvas pdfCanvas)
        {

        }
    }

    /// <summary>
    /// 直线
    /// </summary>
    public class PDFLine : PDFCurve
    {
        /// <summary>
        /// End points in page units, already shifted and scaled by GuiData.
        /// </summary>
        private float x1 = 0;
        private float y1 = 0;
        private float x2 = 0;
        private float y2 = 0;


        public PDFLine(float x1, float y1, float x2, float y2)
        {
            this.x1 = x1;
            this.x2 = x2;
            this.y1 = y1;
            this.y2 = y2;
        }

        public PDFLine()
        {

        }

        public float X1
        {
            get
            {
                return x1;
            }
            set
            {
                x1 = value;
            }
        }

        public float Y1
        {
            get
            {
                return y1;
            }
            set
            {
                y1 = value;
            }
        }

        public float X2
        {
            get
            {
                return x2;
            }
            set
            {
                x2 = value;
            }
        }

        public float Y2
        {
            get
            {
                return y2;
            }
            set
            {
                y2 = value;
            }
        }

        public override void Draw(PdfCanvas pdfCanvas)
        {
            // SaveState and RestoreState keep this line's width and dash from carrying over to the
            // next shape drawn on the same canvas.
            pdfCanvas.SaveState();
            pdfCanvas.SetLineWidth(Width);

            if (Dash != null)
            {
                // The dash phase is 0, so every pattern starts at the line's start point.
                pdfCanvas.SetLineDash(Dash, 0);

            }
            // Join style 0 is the PDF miter join.
            pdfCanvas.SetLineJoinStyle(0);

            // The path is begun only after its width, dash and join are set: a PDF allows no
            // graphics state operator inside a path.
            pdfCanvas.MoveTo(x1, y1);
            pdfCanvas.LineTo(x2, y2);

            base.Draw(pdfCanvas);

            pdfCanvas.Stroke();
            pdfCanvas.RestoreState();
        }
    }

    /// <summary>
    ///弧
    /// </summary>
    public class PDFArc : PDFCurve
    {
        /// <summary>
        /// X1, Y1, X2, Y2 bound the whole circle, not just the drawn part. StAng and Extent are in
        /// degrees.
        /// </summary>
        private float x1 = 0;
        private float y1 = 0;
        private float x2 = 0;
        private float y2 = 0;
        private float stAng = 0;
        private float extent = 0;

        public PDFArc(float x1, float y1, float x2, float y2, float stAng, float extent)
        {
            this.x1 = x1;
            this.x2 = x2;
            this.y1 = y1;
            this.y2 = y2;
            this.stAng = stAng;
            this.extent = extent;
        }

        public PDFArc()
        {
        }

        public float X1
        {
            get
            {
                return x1;
            }
            set
            {
                x1 = value;
            }
        }

        public float Y1
        {
            get
            {
                return y1;
            }
            set
            {
                y1 = value;
            }
        }

        public float X2
        {
            get
            {
                return x2;
            }
            set
            {
                x2 = value;
            }
        }

        public float Y2
        {
            get
            {
                return y2;
            }
            set
            {
                y2 = value;
            }
        }

        public float StAng
        {
            get
            {
                return stAng;
            }
            set
            {
                stAng = value;
            }
        }

        public float Extent
        {
            get
            {
                return extent;
            }
            set
            {
                extent = value;
            }
        }

        public override void Draw(PdfCanvas pdfCanvas)
        {
            // Same state handling as PDFLine: settings first, then the arc path, a stroke, and a
            // restore of the previous state.
            pdfCanvas.SaveState();

            pdfCanvas.SetLineWidth(Width);
            if (Dash != null)
            {
                pdfCanvas.SetLineDash(Dash, 0);

            }
            pdfCanvas.SetLineJoinStyle(0);

            // Draws only the part of the bounding square's inscribed circle from StAng, turning by
            // Extent degrees.
            pdfCanvas.Arc(X1, Y1, X2, Y2, StAng, Extent);

            base.Draw(pdfCanvas);

            pdfCanvas.Stroke();
            pdfCanvas.RestoreState();
        }
    }

    /// <summary>
    /// 圆
    /// </summary>
    public class PDFCircil : PDFCurve
    {
        /// <summary>
        /// Center and radius in page units, set by GuiData from the circle's center point and
        /// diameter.
        /// </summary>
        private float x = 0;
        private float y = 0;
        private float r = 0;

        public PDFCircil(float x, float y, float r)
        {
            this.x = x;
            this.y = y;
            this.r = r;
        }

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public float R
        {
            get
            {
                return r;
            }
            set
            {
                r = value;
            }
        }

        public override void Draw(PdfCanvas pdfCanvas)
        {
            pdfCanvas.SaveState();

            pdfCanvas.SetLineWidth(Width);
            if (Dash != null)
            {
                pdfCanvas.SetLineDash(Dash, 0);

            }
            pdfCanvas.SetLineJoinStyle(0);

            // Builds a closed circle path around the center, which Stroke then outlines with the
            // width and dash set above.
            pdfCanvas.Circle(X, Y, R);

            base.Draw(pdfCanvas);

            pdfCanvas.Stroke();
            pdfCanvas.RestoreState();
        }
    }

    /// <summary>
    /// 文字
    /// </summary>
    public class PDFText
    {
        /// <summary>
        /// ZiTi holds a font family name that must match a registered font when Draw runs. ang is
        /// in radians.
        /// </summary>
        private string ziti = null;
        private float size = 0;
        private string text = null;
        private float ang = 0;
        private float x = 0;
        private float y = 0;
        private int horalignment = 0;
        private int veralignment = 0;

        public PDFText(int horalignment, int veralignment, string text, float size, float x, float y, string ziti, float ang)
        {
            this.horalignment = horalignment;
            this.veralignment = veralignment;
            this.text = text;
            this.size = size;
            this.x = x;
            this.y = y;
            this.ziti = ziti;
            this.ang = ang;
        }

        public PDFText()
        {
        }

        public int HorAlignment
        {
            get
            {
                return horalignment;
            }
            set
            {
                horalignment = value;
            }
        }

        public int VerAlignment
        {
            get
            {
                return veralignment;
            }
            set
            {
                veralignment = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public string ZiTi
        {
            get
            {
                return ziti;
            }
            set
            {
                ziti = value;
            }
        }

        public float Size
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
            }
        }

        public float Ang
        {
            get
            {
                return ang;
            }
            set
            {
                ang = value;
            }
        }

        public float X
        {
            get
            {
                return x;
            }
            set
            {
                x = value;
            }
        }

        public float Y
        {
            get
            {
                return y;
            }
            set
            {
                y = value;
            }
        }

        public System.Drawing.FontStyle FontStyle { get; set; }

        /// <summary>
        /// A new font object is created for every text. Each style that FontStyle holds is applied.
        /// </summary>
        public void Draw(Canvas canvas)
        {
            // CreateRegisteredFont needs the family to be registered already. ToPdf.Execute
            // registers the system font folders just before drawing texts. IDENTITY_H lets the
            // text use any glyph the font holds, and true embeds the font.
            PdfFont font = PdfFontFactory.CreateRegisteredFont(ZiTi, PdfEncodings.IDENTITY_H, true);
            Text text = new Text(Text);
            text.SetFont(font).SetFontSize(Size);
            if (FontStyle.HasFlag(System.Drawing.FontStyle.Bold))
            {
                text.SetBold();
            }

            if (FontStyle.HasFlag(System.Drawing.FontStyle.Italic))
            {
                text.SetItalic();
            }

            if (FontStyle.HasFlag(System.Drawing.FontStyle.Underline))
            {
                text.SetUnderline();
            }

            // Wrapping the text in a Paragraph lets Canvas.ShowTextAligned place it at one anchor
            // point with alignment and rotation.
            Paragraph p = new Paragraph(text);
            iText.Layout.Properties.TextAlignment texthoralignment = iText.Layout.Properties.TextAlignment.CENTER;
            // HorAlignment 0, 1 and 2 map to center, left and right. Any other value keeps the
            // center default.
            switch (HorAlignment)
            {
                case 0:
                    texthoralignment = iText.Layout.Properties.TextAlignment.CENTER;
                    break;
                case 1:
                    texthoralignment = iText.Layout.Properties.TextAlignment.LEFT;
                    break;
                case 2:
                    texthoralignment = iText.Layout.Properties.TextAlignment.RIGHT;
                    break;
                default:
                    break;
            }

            iText.Layout.Properties.VerticalAlignment textveralignment = iText.Layout.Properties.VerticalAlignment.MIDDLE;
            // VerAlignment 0, 1 and 2 map to middle, top and bottom. Any other value keeps the
            // middle default.
            switch (VerAlignment)
            {
                case 0:
                    textveralignment = iText.Layout.Properties.VerticalAlignment.MIDDLE;
                    break;
                case 1:
                    textveralignment = iText.Layout.Properties.VerticalAlignment.TOP;
                    break;
                case 2:
                    textveralignment = iText.Layout.Properties.VerticalAlignment.BOTTOM;
                    break;
                default:
                    break;
            }

            // Page number 0 lets the canvas use its own page. Ang is the rotation in radians
            // around the anchor.
            canvas.ShowTextAligned(p, X, Y, 0, texthoralignment, textveralignment, Ang);
        }

        /// <summary>
        /// Shifts the anchor perpendicular to the text direction. It moves down by 3/4 of the size
        /// for top alignment and up by 1/3 of the size for bottom alignment. ang is in radians.
        /// </summary>
        public void OffsetText()
        {
            // For example, with size 12 and ang 0, top alignment gives a shift of 9. ang1 is π/2,
            // so x stays the same and y drops by 9.
            if (veralignment == 1)
            {
                float shift = size * 3 / 4;

                float ang1 = (float)(this.ang + Math.PI / 2);
                x = (float)(x - Math.Cos(ang1) * shift);
                y = (float)(y - Math.Sin(ang1) * shift);

            }

            // With the same size, bottom alignment gives a shift of 4 and raises y by 4. The other
            // alignments leave the anchor as it is.
            if (veralignment == 2)
            {
                float shift = size / 3;

                float ang1 = (float)(this.ang + Math.PI / 2);
                x = (float)(x + Math.Cos(ang1) * shift);
                y = (float)(y + Math.Sin(ang1) * shift);

            }
        }

    }

    #endregion

    /// <summary>
    /// Command entry that exports the active 2D view. Describe and Name return the same label.
    /// </summary>
    public class ToPdf : IExternalCmd
    {
        public string Describe()
        {
            return "导出PDF!";
        }

        public Result Execute(EBDB EbDb)
        {
            // All conversion happens here, before the file is opened, so a failure in the data
            // stops the export without creating the file.
            GuiData guiData = new GuiData(EbDb, EbDb.ActivView2D.GView);

            // Fixed output path. FileMode.Create below replaces any file already there.
            string url = @"E:\Test211111112.pdf";

            // The using block also closes the file when drawing fails, so it is not left locked.
            using (var fileStream = new System.IO.FileStream(url, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                var pdfWriter = new PdfWriter(fileStream);
                // The Document constructor sets the PDF's default page size to rotated A0. The
                // page added next uses that size.
                var pdfDocument = new PdfDocument(pdfWriter);
                //设置纸张大小和方向
                var document = new Document(pdfDocument, PageSize.A0.Rotate());
                var page = pdfDocument.AddNewPage();

                // Shapes go straight onto the page's content stream in the order lines, arcs,
                // circles. Later ones paint over earlier ones.
                var pdfCanvas = new PdfCanvas(page);
                foreach (var pdfLine in guiData.pdfLines)
                {
                    pdfLine.Draw(pdfCanvas);
                }

                foreach (var pdfArc in guiData.pdfArcs)
                {
                    pdfArc.Draw(pdfCanvas);
                }

                foreach (var pdfcir in guiData.pdfCircils)
                {
                    pdfcir.Draw(pdfCanvas);
                }

                // Texts are drawn last through a layout Canvas that covers the full page, so they
                // sit on top of every shape.
                Canvas canvas = new Canvas(pdfCanvas, page.GetPageSize());
                // Fonts must be registered before any PDFText.Draw, because each text looks its
                // family name up among the registered fonts.
                PdfFontFactory.RegisterSystemDirectories();
                foreach (var pdfText in guiData.pdfTexts)
                {
                    pdfText.Draw(canvas);
                }
                // Closing the Document writes out the page and closes the PdfDocument and its
                // writer.
                document.Close();
            }

            // Runs only after the using block has closed the stream, so the file is complete when
            // it is opened.
            System.Diagnostics.Process.Start(url);

            return Result.Succeed;
        }

        public string Name()
        {
            return "导出PDF!";
        }
    }
}
