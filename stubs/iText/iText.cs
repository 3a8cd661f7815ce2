// Replaces iText 7, which no package source here serves: only the namespaces and members that
// src/ToPdf.cs calls, each handing its work on to iTextSharp.LGPLv2.Core.
using System;
using System.IO;
using System.Linq;
using iText.Kernel.Font;
using iText.Kernel.Geom;
using iText.Kernel.Pdf;
using iText.Kernel.Pdf.Canvas;
using iText.Layout.Element;
using iText.Layout.Properties;
using BaseFont = iTextSharp.text.pdf.BaseFont;
using PdfContentByte = iTextSharp.text.pdf.PdfContentByte;

namespace iText.IO.Font
{
    public static class PdfEncodings
    {
        public const string IDENTITY_H = BaseFont.IDENTITY_H;
    }
}

namespace iText.Kernel.Geom
{
    public class Rectangle
    {
        private float width;
        private float height;

        public Rectangle(float width, float height)
        {
            this.width = width;
            this.height = height;
        }

        public float GetWidth()
        {
            return width;
        }

        public float GetHeight()
        {
            return height;
        }
    }

    public class PageSize : Rectangle
    {
        public static readonly PageSize A0 = new PageSize(2384, 3370);

        public PageSize(float width, float height) : base(width, height)
        {
        }

        /// <summary>
        /// The same size with width and height swapped.
        /// </summary>
        public PageSize Rotate()
        {
            return new PageSize(GetHeight(), GetWidth());
        }
    }
}

namespace iText.Kernel.Pdf
{
    public class PdfWriter
    {
        internal Stream stream;

        public PdfWriter(Stream stream)
        {
            this.stream = stream;
        }
    }

    public class PdfDocument
    {
        internal iTextSharp.text.Document doc = new iTextSharp.text.Document();
        internal Stream stream;
        private iTextSharp.text.pdf.PdfWriter writer;

        public PdfDocument(PdfWriter writer)
        {
            stream = writer.stream;
            this.writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, stream);
        }

        /// <summary>
        /// Starts a page of the document's page size. It is written even when nothing is drawn on it.
        /// </summary>
        public PdfPage AddNewPage()
        {
            if (doc.IsOpen())
            {
                doc.NewPage();
            }
            else
            {
                doc.Open();
            }

            writer.PageEmpty = false;

            return new PdfPage(writer.DirectContent, new Rectangle(doc.PageSize.Width, doc.PageSize.Height));
        }
    }

    public class PdfPage
    {
        internal PdfContentByte content;
        private Rectangle size;

        internal PdfPage(PdfContentByte content, Rectangle size)
        {
            this.content = content;
            this.size = size;
        }

        public Rectangle GetPageSize()
        {
            return size;
        }
    }
}

namespace iText.Kernel.Pdf.Canvas
{
    /// <summary>
    /// Path and graphics state operators on one page. Angles are in degrees.
    /// </summary>
    public class PdfCanvas
    {
        internal PdfContentByte cb;

        public PdfCanvas(PdfPage page)
        {
            cb = page.content;
        }

        public void SaveState()
        {
            cb.SaveState();
        }

        public void RestoreState()
        {
            cb.RestoreState();
        }

        public void MoveTo(double x, double y)
        {
            cb.MoveTo(x, y);
        }

        public void LineTo(double x, double y)
        {
            cb.LineTo(x, y);
        }

        public void Arc(double x1, double y1, double x2, double y2, double startAng, double extent)
        {
            cb.Arc((float)x1, (float)y1, (float)x2, (float)y2, (float)startAng, (float)extent);
        }

        public void Circle(double x, double y, double r)
        {
            cb.Circle((float)x, (float)y, (float)r);
        }

        public void SetLineWidth(float width)
        {
            cb.SetLineWidth(width);
        }

        public void SetLineDash(float[] array, float phase)
        {
            cb.SetLineDash(array, phase);
        }

        public void SetLineJoinStyle(int lineJoinStyle)
        {
            cb.SetLineJoin(lineJoinStyle);
        }

        public void Stroke()
        {
            cb.Stroke();
        }
    }
}

namespace iText.Kernel.Font
{
    public class PdfFont
    {
        internal BaseFont baseFont;

        internal PdfFont(BaseFont baseFont)
        {
            this.baseFont = baseFont;
        }
    }

    public static class PdfFontFactory
    {
        /// <summary>
        /// The font registered under this family or font name, in any case. Throws when none is.
        /// </summary>
        public static PdfFont CreateRegisteredFont(string fontName, string encoding, bool embedded)
        {
            if (!iTextSharp.text.FontFactory.IsRegistered(fontName))
            {
                throw new ArgumentException("No font is registered as " + fontName);
            }

            return new PdfFont(iTextSharp.text.FontFactory.GetFont(fontName, encoding, embedded).BaseFont);
        }

        /// <summary>
        /// Registers the fonts of the system's font folders and every folder below them, and returns
        /// how many were registered.
        /// </summary>
        public static int RegisterSystemDirectories()
        {
            string root = Environment.OSVersion.Platform == PlatformID.Win32NT ? Environment.GetFolderPath(Environment.SpecialFolder.Fonts) : "/usr/share/fonts";

            if (!Directory.Exists(root))
            {
                return 0;
            }

            return Directory.GetDirectories(root, "*", SearchOption.AllDirectories).Append(root).Sum(iTextSharp.text.FontFactory.RegisterDirectory);
        }
    }
}

namespace iText.Layout.Properties
{
    public enum TextAlignment
    {
        LEFT,
        CENTER,
        RIGHT
    }

    public enum VerticalAlignment
    {
        TOP,
        MIDDLE,
        BOTTOM
    }
}

namespace iText.Layout.Element
{
    /// <summary>
    /// A run of text with its font, size and styles.
    /// </summary>
    public class Text
    {
        internal string text;
        internal PdfFont font;
        internal float size;
        internal bool bold;
        internal bool italic;
        internal bool underline;

        public Text(string text)
        {
            this.text = text;
        }

        public Text SetFont(PdfFont font)
        {
            this.font = font;
            return this;
        }

        public Text SetFontSize(float size)
        {
            this.size = size;
            return this;
        }

        public Text SetBold()
        {
            bold = true;
            return this;
        }

        public Text SetItalic()
        {
            italic = true;
            return this;
        }

        public Text SetUnderline()
        {
            underline = true;
            return this;
        }
    }

    public class Paragraph
    {
        internal Text text;

        public Paragraph(Text text)
        {
            this.text = text;
        }
    }
}

namespace iText.Layout
{
    /// <summary>
    /// Sets the size of the document's new pages; Close finishes and closes the file.
    /// </summary>
    public class Document
    {
        private PdfDocument pdfDocument;

        public Document(PdfDocument pdfDocument, PageSize pageSize)
        {
            this.pdfDocument = pdfDocument;
            pdfDocument.doc.SetPageSize(new iTextSharp.text.Rectangle(pageSize.GetWidth(), pageSize.GetHeight()));
        }

        public void Close()
        {
            pdfDocument.doc.Close();

            // iTextSharp leaves the stream open.
            pdfDocument.stream.Close();
        }
    }

    /// <summary>
    /// Lays text out on a page through its PdfCanvas.
    /// </summary>
    public class Canvas
    {
        private PdfContentByte cb;

        public Canvas(PdfCanvas pdfCanvas, Rectangle rootArea)
        {
            cb = pdfCanvas.cb;
        }

        /// <summary>
        /// Puts the text's left, centre or right and its top, middle or bottom (from the font's
        /// ascent and descent) on (x, y), turned about (x, y) by angle radians. Bold is filled and
        /// stroked, italic is skewed, and underline is a stroke below the baseline.
        /// </summary>
        public void ShowTextAligned(Paragraph p, float x, float y, int pageNumber, TextAlignment textAlign, VerticalAlignment vertAlign, float angle)
        {
            Text t = p.text;
            BaseFont bf = t.font.baseFont;
            float width = bf.GetWidthPoint(t.text, t.size);
            float ascent = bf.GetFontDescriptor(BaseFont.ASCENT, t.size);
            float descent = bf.GetFontDescriptor(BaseFont.DESCENT, t.size);
            float dx = textAlign == TextAlignment.LEFT ? 0 : textAlign == TextAlignment.RIGHT ? -width : -width / 2;
            float dy = vertAlign == VerticalAlignment.TOP ? -ascent : vertAlign == VerticalAlignment.BOTTOM ? -descent : -(ascent + descent) / 2;

            cb.SaveState();
            cb.ConcatCtm((float)Math.Cos(angle), (float)Math.Sin(angle), -(float)Math.Sin(angle), (float)Math.Cos(angle), x, y);
            cb.BeginText();
            cb.SetFontAndSize(bf, t.size);

            if (t.bold)
            {
                cb.SetTextRenderingMode(PdfContentByte.TEXT_RENDER_MODE_FILL_STROKE);
                cb.SetLineWidth(t.size / 30);
            }

            cb.SetTextMatrix(1, 0, t.italic ? 0.21f : 0, 1, dx, dy);
            cb.ShowText(t.text);
            cb.EndText();

            if (t.underline)
            {
                float under = dy + bf.GetFontDescriptor(BaseFont.UNDERLINE_POSITION, t.size);
                cb.SetLineWidth(bf.GetFontDescriptor(BaseFont.UNDERLINE_THICKNESS, t.size));
                cb.MoveTo(dx, under);
                cb.LineTo(dx + width, under);
                cb.Stroke();
            }

            cb.RestoreState();
        }
    }
}
