/*
 * Builds a slide holding one table with the given properties and size, reads the table back from
 * the deck and checks the bit flags GetTableFlags and GetTableCellFlags give each cell, asked cell
 * by cell as the host does.
 */
using System.Linq;
using Xunit;
using static Module1;
using A = DocumentFormat.OpenXml.Drawing;
using P = DocumentFormat.OpenXml.Presentation;

public class TableTests
{
    // A slide holding one rows x cols table in a graphic frame; the host reads it back and asks each cell's flags.
    static uint[][] Flags(A.TableProperties tblPr, int rows, int cols)
    {
        var tbl = new A.Table(new A.TableGrid(Enumerable.Range(0, cols).Select(c => new A.GridColumn { Width = 914400 })));
        // Table properties must precede the grid, so they are prepended; null leaves the table
        // without them.
        if (tblPr != null) tbl.PrependChild(tblPr);
        for (int r = 0; r < rows; r++)
            tbl.Append(new A.TableRow(Enumerable.Range(0, cols).Select(c => new A.TableCell(new A.TextBody(new A.BodyProperties(), new A.Paragraph())))) { Height = 370840 });
        var frame = new P.GraphicFrame(new P.NonVisualGraphicFrameProperties(new P.NonVisualDrawingProperties { Id = 2U, Name = "Table" },
                new P.NonVisualGraphicFrameDrawingProperties(), new P.ApplicationNonVisualDrawingProperties()),
            new P.Transform(new A.Offset { X = 0, Y = 0 }, new A.Extents { Cx = 914400 * cols, Cy = 370840 * rows }),
            new A.Graphic(new A.GraphicData(tbl) { Uri = "http://schemas.openxmlformats.org/drawingml/2006/table" }));
        var table = Deck.Create(Deck.Slide(frame)).PresentationPart.SlideParts.First().Slide.Descendants<A.Table>().First();
        // The table-wide flags are computed once and passed with each cell's row, column and the
        // row and column counts.
        int flags = GetTableFlags(table.TableProperties);
        var rowList = table.Elements<A.TableRow>().ToList();
        return rowList.Select((row, r) => row.Elements<A.TableCell>().Select((cell, c) =>
            GetTableCellFlags(cell, r, c, rowList.Count, cols, flags)).ToArray()).ToArray();
    }

    /// <summary>
    /// Top left 0x889 is corner 0x800, first row 0x80, band 8 and 1; the middle row is 1 plus band
    /// 2, the last row 1 plus band 8.
    /// </summary>
    [Fact]
    public void FirstRowAndBandedRowsFlagEachCell()
    {
        // 1 every cell, 0x80 first row, 2/8 first/second row band counted below the first row, corners 0x800 0x400 0x2000 0x1000.
        Assert.Equal(new[] { new uint[] { 0x889, 0x89, 0x489 }, new uint[] { 3, 3, 3 }, new uint[] { 0x2009, 9, 0x1009 } },
            Flags(new A.TableProperties { FirstRow = true, BandRow = true }, 3, 3));
    }

    /// <summary>
    /// Bottom left 0x2251 is corner 0x2000, last row 0x200, first column 0x40, band 0x10 and 1; the
    /// middle column gets band 4.
    /// </summary>
    [Fact]
    public void LastRowAndColumnsAndColumnBandsCountedAfterTheFirstColumn()
    {
        // 0x200 last row, 0x40 first column, 0x100 last column, 4/0x10 first/second column band.
        Assert.Equal(new[] { new uint[] { 0x851, 5, 0x511 }, new uint[] { 0x2251, 0x205, 0x1311 } },
            Flags(new A.TableProperties { LastRow = true, FirstColumn = true, LastColumn = true, BandColumn = true }, 2, 3));
    }

    [Fact]
    public void BandsStartAtTheEdgeWithoutAFirstRowOrColumnAndATableWithoutFlagsHasOnlyCorners()
    {
        // With no first row or column the edge cells take the first bands: top left 0x807 is
        // 0x800, 4, 2 and 1.
        Assert.Equal(new[] { new uint[] { 0x807, 0x413 }, new uint[] { 0x200D, 0x1019 } },
            Flags(new A.TableProperties { FirstRow = false, FirstColumn = false, BandRow = true, BandColumn = true }, 2, 2));
        // A null tblPr leaves each cell with 1 plus its corner bit.
        Assert.Equal(new[] { new uint[] { 0x801, 0x401 }, new uint[] { 0x2001, 0x1001 } }, Flags(null, 2, 2));
    }
}
