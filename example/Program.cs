/*
 * Opens a .pptx read-only, picks one visible slide and prints a line per shape with its box in
 * pixels and, by kind, its fill and text runs, a table's cell flags or which chart renderer took
 * the chart. Main fills the shared static pptx (options, slide and master parts, size) and loads
 * the placeholders before Walk starts, because the Module1 lookups that the walk triggers read
 * that state. Walk recurses into groups and carries the outer group's box and child extents, so
 * Print can map each child box into slide pixels.
 */
using System;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using PptxWindows;
using A = DocumentFormat.OpenXml.Drawing;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using P = DocumentFormat.OpenXml.Presentation;

// The host's part for one page of a .pptx: open it, take the page, gather its placeholders, and print
// one line per shape with its box in pixels, its fill, its runs, a table's cell flags or a chart's renderer.
internal static unsafe class Program
{
    /// <summary>
    /// The resolution used for the options handed to Module1 and for every EMU-to-pixel conversion
    /// here, where 914400 EMU make one inch.
    /// </summary>
    const int Dpi = 96;
    /// <summary>
    /// Shared by every static method below, so Main must fill it before Walk runs.
    /// </summary>
    static Pptx pptx;

    static int Main(string[] args)
    {
        if (args.Length < 1 || !File.Exists(args[0]))
        {
            Console.Error.WriteLine("usage: PptxExample <file.pptx> [page]: " + (args.Length < 1 ? "no file given" : "no such file: " + args[0]));
            return 1;
        }
        int page = args.Length > 1 ? int.Parse(args[1]) : 1;
        Module1.HookDomain(1);
        using (var doc = PresentationDocument.Open(args[0], false))
        {
            pptx = new Pptx { PptxDoc = doc };
            var options = new _PPTXOPTIONS { bEnabled = 1, nPageNumber = page, nXResolution = Dpi, nYResolution = Dpi };
            Module1.CopyPptxOptions(pptx.Options, &options);
            int count = Module1.CountVisibleSlides(pptx);
            SlidePart slidePart = Module1.GetVisibleSlidePart(pptx, &options);
            if (slidePart == null)
            {
                Console.Error.WriteLine($"page {page} is past the last visible slide ({count})");
                return 2;
            }
            var size = doc.PresentationPart.Presentation.SlideSize;
            // The slide part and master part are stored before LoadPlaceholders because the
            // placeholder lookups reach the layout through MyPptxSlide.PptxSlidePart and the
            // master through MyPptxSlide.PptxSlideMasterPart.
            pptx.MyPptxSlide.PptxSlidePart = slidePart;
            pptx.MyPptxSlide.PptxSlideMasterPart = slidePart.SlideLayoutPart.SlideMasterPart;
            // The product is taken in long because Cx times 96 can exceed the int range. A
            // 12192000 × 6858000 EMU slide at 96 dpi gives 1280 × 720 px.
            pptx.MyPptxSlide.nWidth = (int)(size.Cx.Value * (long)Dpi / 914400);
            pptx.MyPptxSlide.nHeight = (int)(size.Cy.Value * (long)Dpi / 914400);
            Module1.LoadPlaceholders(pptx, pptx.MyPptxSlide);
            Console.WriteLine($"page {page} of {count} visible slides, {pptx.MyPptxSlide.nWidth} x {pptx.MyPptxSlide.nHeight} px");
            Walk(slidePart.Slide.CommonSlideData.ShapeTree, null, null, "");
        }
        return 0;
    }

    /// <summary>
    /// grp and grpCh are the enclosing group's box in slide pixels and its child extents. Both are
    /// null at the top level, and a nested group passes its own pair one indent deeper.
    /// </summary>
    static void Walk(OpenXmlElement tree, PptxManagedRect grp, PptxManagedRect grpCh, string indent)
    {
        foreach (var element in tree.ChildElements)
        {
            _PPTXRECT2 box = default;
            string name = element.Descendants<P.NonVisualDrawingProperties>().FirstOrDefault()?.Name;
            if (element is P.Shape sp)
            {
                var ph = sp.NonVisualShapeProperties?.ApplicationNonVisualDrawingProperties?.PlaceholderShape;
                // This is shared state, set for every p:sp and set to null for ordinary shapes,
                // because the placeholder lookups (GetLayoutBodyDimensions reads
                // Pptx.CurrentPlaceholder) depend on it.
                pptx.CurrentPlaceholder = ph;
                pptx.bIsPlaceholder = ph != null ? 1 : 0;
                PptxManagedRect mapInto = grp;
                // A shape's own a:xfrm wins. Only a placeholder without one inherits a box, and
                // any other shape without a transform prints an all-zero box.
                if (sp.ShapeProperties?.Transform2D != null)
                {
                    Module1.GetShapeDimensions(pptx, &box, sp.ShapeProperties);
                }
                else if (ph != null)
                {
                    _MYSHAPE shape = default;
                    Module1.GetPlaceholderDimensions(pptx, &shape, grp ?? new PptxManagedRect(), grpCh ?? new PptxManagedRect(), grp != null ? 1 : 0);
                    box = new _PPTXRECT2 { dLeft = shape.dLeft, dTop = shape.dTop, dWidth = shape.dWidth, dHeight = shape.dHeight };
                    mapInto = null; // the box comes back in slide coordinates: an inherited one already mapped into the group
                }
                // The label uses the ph type, then its idx, then obj, so a ph with only idx 3
                // prints as placeholder idx 3.
                Print(indent, ph != null ? "placeholder " + (ph.Type?.InnerText ?? (ph.Index != null ? "idx " + ph.Index.Value : "obj")) : "shape", name, &box, mapInto, grpCh);
                Console.WriteLine($"{indent}    fill: {Fill(sp.ShapeProperties, sp.ShapeStyle)}");
                Runs(sp, indent + "    ");
            }
            else if (element is P.ConnectionShape cxn)
            {
                Module1.GetShapeDimensions(pptx, &box, cxn.ShapeProperties);
                Print(indent, "connector", name, &box, grp, grpCh);
            }
            else if (element is P.Picture pic)
            {
                Module1.GetShapeDimensions(pptx, &box, pic.ShapeProperties);
                Print(indent, "picture", name, &box, grp, grpCh);
            }
            else if (element is P.GroupShape group)
            {
                var g = new PptxManagedRect();
                var gc = new PptxManagedRect();
                Module1.GetGroupDimensions(pptx, group, g, gc, 0);
                box = new _PPTXRECT2 { dLeft = g.Left, dTop = g.Top, dWidth = g.Width, dHeight = g.Height };
                Print(indent, "group", name, &box, grp, grpCh);
                // g is rebuilt from the box Print has just mapped, so this group's children map
                // into slide pixels, while gc stays in the group's child space.
                g = new PptxManagedRect { Left = box.dLeft, Top = box.dTop, Width = box.dWidth, Height = box.dHeight };
                Walk(group, g, gc, indent + "  ");
            }
            else if (element is P.GraphicFrame frame)
            {
                var xfrm = frame.Transform;
                // A graphic frame keeps its transform in p:xfrm rather than in shape properties,
                // so the box is converted here straight from EMU: an offset of 914400 EMU becomes
                // 96 px.
                box = new _PPTXRECT2 { dLeft = xfrm.Offset.X * (double)Dpi / 914400, dTop = xfrm.Offset.Y * (double)Dpi / 914400,
                    dWidth = xfrm.Extents.Cx * (double)Dpi / 914400, dHeight = xfrm.Extents.Cy * (double)Dpi / 914400 };
                var data = frame.Graphic.GraphicData;
                if (data.GetFirstChild<A.Table>() is A.Table table)
                {
                    Print(indent, "table", name, &box, grp, grpCh);
                    Table(table, indent + "    ");
                }
                else if (data.GetFirstChild<C.ChartReference>() is C.ChartReference chartRef)
                {
                    Print(indent, "chart", name, &box, grp, grpCh);
                    // The chart XML sits in its own part, reached through the relationship id on
                    // c:chart. By this point Print has mapped box to the slide position.
                    Chart((ChartPart)pptx.MyPptxSlide.PptxSlidePart.GetPartById(chartRef.Id), &box, indent + "    ");
                }
                else
                {
                    Print(indent, "frame", name, &box, grp, grpCh);
                }
            }
        }
    }

    /// <summary>
    /// Writes the mapped values back through box when grp is set, and the group and chart cases
    /// rely on that afterwards. Values print with at most one decimal.
    /// </summary>
    static void Print(string indent, string kind, string name, _PPTXRECT2* box, PptxManagedRect grp, PptxManagedRect grpCh)
    {
        if (grp != null)
        {
            Module1.MapToGroupCoordinates(box, grp, grpCh);
        }
        Console.WriteLine($"{indent}{kind} \"{name}\": left {box->dLeft:0.#} top {box->dTop:0.#} width {box->dWidth:0.#} height {box->dHeight:0.#}");
    }

    /// <summary>
    /// The first match wins in this order: noFill, solidFill, gradFill and pattFill in spPr, then
    /// the style's fill reference. A null spPr goes straight to the style.
    /// </summary>
    static string Fill(P.ShapeProperties spPr, P.ShapeStyle style)
    {
        _MYPPTXBRUSH brush = default;
        if (spPr?.GetFirstChild<A.NoFill>() != null)
        {
            return "no fill";
        }
        if (spPr?.GetFirstChild<A.SolidFill>() is A.SolidFill solid)
        {
            Module1.GetSolidFillBrush(pptx, solid, null, &brush);
            return $"solid 0x{brush.color:X8}";
        }
        if (spPr?.GetFirstChild<A.GradientFill>() is A.GradientFill gradient)
        {
            Module1.GetGradientBrush(pptx, gradient, null, &brush);
            return $"gradient of {brush.colorCount} stops from 0x{brush.color:X8}, angle {brush.linAng}";
        }
        if (spPr?.GetFirstChild<A.PatternFill>() is A.PatternFill pattern)
        {
            Module1.GetPatternBrush(pptx, pattern, &brush);
            return $"pattern {brush.patternValue} fore 0x{brush.color:X8} back 0x{brush.backColor:X8}";
        }
        if (style?.FillReference != null)
        {
            Module1.GetFillReferenceBrush(pptx, style.FillReference, &brush);
            return $"theme fill {style.FillReference.Index}: 0x{brush.color:X8}";
        }
        return "none given";
    }

    static void Runs(P.Shape sp, string indent)
    {
        if (sp.TextBody == null)
        {
            return;
        }
        foreach (var paragraph in sp.TextBody.Elements<A.Paragraph>())
        {
            // a:pPr lvl is 0-based while nCurrentParagraphLevel is 1-based, so a missing lvl or
            // lvl 0 gives 1 and lvl 2 gives 3. It is set on pptx before the paragraph properties
            // are fetched.
            pptx.nCurrentParagraphLevel = (paragraph.ParagraphProperties?.Level?.Value ?? 0) + 1;
            var paragraphProperties = new MyParagraphProperties();
            Module1.GetParagraphProperties(pptx, sp, paragraphProperties);
            foreach (var run in paragraph.Elements<A.Run>())
            {
                // The paragraph's default run properties are read first and the run's own a:rPr
                // second, into the same zeroed struct.
                _MYRUNPROPERTIES props = default;
                if (paragraphProperties.DefRunProp != null)
                {
                    Module1.GetRunProperties(pptx, paragraphProperties.DefRunProp, &props);
                }
                if (run.RunProperties != null)
                {
                    Module1.GetRunProperties(pptx, run.RunProperties, &props);
                }
                string face = new string(props.lf.lfFaceName);
                Console.WriteLine($"{indent}\"{run.Text?.Text}\": {props.dSize:0.#} px, {(face.Length > 0 ? face : "default face")}, colour 0x{props.brush.color:X8}");
            }
        }
    }

    static void Table(A.Table table, string indent)
    {
        int flags = Module1.GetTableFlags(table.TableProperties);
        var rows = table.Elements<A.TableRow>().ToList();
        for (int r = 0; r < rows.Count; r++)
        {
            var cells = rows[r].Elements<A.TableCell>().ToList();
            Console.WriteLine(indent + $"row {r}: " + string.Join(" ", cells.Select((cell, c) => "0x" + Module1.GetTableCellFlags(cell, r, c, rows.Count, cells.Count, flags).ToString("X4"))));
        }
    }

    static void Chart(ChartPart chartPart, _PPTXRECT2* box, string indent)
    {
        // The type is the plot area's first child whose local name ends in Chart, such as barChart
        // or pie3DChart.
        var plotArea = chartPart.ChartSpace.GetFirstChild<C.Chart>()?.PlotArea;
        var type = plotArea?.ChildElements.FirstOrDefault(e => e.LocalName.EndsWith("Chart"));
        var rect = new L_RECTD { x = box->dLeft, y = box->dTop, width = box->dWidth, height = box->dHeight };
        var general = new ChartsWindows.GeneralProperties { dpi = Dpi, Pptx = pptx };
        // Comparing the trace's call count before and after DrawChartPart shows whether any
        // renderer ran at all.
        int calls = ChartRendererTrace.Calls;
        int result = Module1.DrawChartPart(general, null, chartPart, &rect, 1.0);
        string renderer = ChartRendererTrace.Calls == calls ? "no renderer"
            : ChartRendererTrace.Renderer == "DrawPie3DChart" ? "DrawPie3DChart, the 3-D pie renderer" : "DrawChart, the chart renderer";
        Console.WriteLine($"{indent}{type?.LocalName ?? "no chart"}: goes to {renderer} (result {result})");
    }
}
