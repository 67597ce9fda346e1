/*
 * Declares records with fixed byte layouts for chart settings: label flags, per-chart-type
 * settings, axes, series data, layout, text and shape properties and titles, plus the settings the
 * loaders share in GeneralProperties. Flags are ints rather than bools, which keeps each struct
 * blittable and its byte layout fixed. Explicit offsets and sizes pin each record. Bytes between
 * named fields are left unnamed but still counted, so a record can be read through a pointer or
 * nested at a fixed place. Pointer fields take 8 bytes in these offsets, as in a 64-bit process.
 */
using System.Globalization;
using System.Runtime.InteropServices;

namespace ChartsWindows
{
    // What the chart loaders share: the resolution, the culture numbers are read in, and the
    // presentation (theme and colour map) that scheme colours resolve through.
    internal class GeneralProperties
    {
        /// <summary>
        /// Defaults to 96 dots an inch, the usual Windows logical resolution; it is a double, so a
        /// fractional resolution is not rounded.
        /// </summary>
        public double dpi = 96.0;
        /// <summary>
        /// InvariantCulture reads "1.5" with a dot as the decimal separator whatever the machine's
        /// locale, so stored numbers parse the same everywhere.
        /// </summary>
        public CultureInfo culture = CultureInfo.InvariantCulture;
        /// <summary>
        /// No initializer, so this is null until a caller assigns a presentation.
        /// </summary>
        public PptxWindows.Pptx Pptx;
    }

    internal enum _CHARTTYPE
    {
        AREA,
        BAR,
        BAR_3D,
        /// <summary>
        /// An alias equal to BAR_3D (2); the member after it continues from 2, so LINE is 3 and PIE
        /// 4, not 4 and 5.
        /// </summary>
        _BAR3DCHART = BAR_3D,
        LINE,
        PIE,
        PIE_3D,
        RADAR,
        SCATTER,
        HIGH_LOW,
        STOCK_HLC,
        STOCK_OHLC,
        NORMALIZED_STOCK_HLC,
        NORMALIZED_STOCK_OHLC
    }

    internal enum _SeriesGrouping
    {
        STANDARD,
        STACKED,
        /// <summary>
        /// Aliases STACKED (1), so PERCENT_STACKED is 2 and CLUSTERED 3.
        /// </summary>
        _STACKED = STACKED,
        PERCENT_STACKED,
        CLUSTERED
    }

    internal enum ChartDataType { integer, str }

    internal enum SimpleShape { rectangle, marker }

    internal enum _MarkerType { automatic, none, circle, dash, diamond, dot, picture, plus, square, star, triangle, x }

    internal enum Pattern { none, solid, gradient }

    internal enum _Orientation { vertical, horizontal }

    /// <summary>
    /// Eight int flags, 32 bytes; each of the five chart-type records below embeds one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct _DLBLS
    {
        public int showDataLabel;
        public int showBubbleSize;
        public int showCategoryName;
        public int showLeaderLines;
        public int showLegendKey;
        public int showPercent;
        public int showSeriesName;
        public int showValue;
    }

    /// <summary>
    /// Four ints fill bytes 0–15 and the 32-byte label block fills 16–47, exactly the declared 48.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal struct _LineChart
    {
        [FieldOffset(0)] public int varyColors;
        [FieldOffset(4)] public int dataLabelsExist;
        [FieldOffset(8)] public int showMarker;
        [FieldOffset(12)] public int smooth;
        [FieldOffset(16)] public _DLBLS dataLabels;
    }

    /// <summary>
    /// Bytes 12–15 and 48–279 are unnamed; firstSliceAngle takes 280–283 and the last 4 bytes up to
    /// 288 stay unnamed.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 288)]
    internal struct _PieChart
    {
        [FieldOffset(0)] public int style;
        [FieldOffset(4)] public int varyColors;
        [FieldOffset(8)] public int dataLabelsExist;
        [FieldOffset(16)] public _DLBLS dataLabels;
        [FieldOffset(280)] public int firstSliceAngle;
    }

    /// <summary>
    /// The first 48 bytes follow the same layout as _PieChart and _ScatterChart, with bytes 12–15
    /// unnamed.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal struct _RadarChart
    {
        [FieldOffset(0)] public int style;
        [FieldOffset(4)] public int varyColors;
        [FieldOffset(8)] public int dataLabelsExist;
        [FieldOffset(16)] public _DLBLS dataLabels;
    }

    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal struct _ScatterChart
    {
        [FieldOffset(0)] public int style;
        [FieldOffset(4)] public int varyColors;
        [FieldOffset(8)] public int dataLabelsExist;
        [FieldOffset(16)] public _DLBLS dataLabels;
    }

    /// <summary>
    /// Sequential, not explicit: five ints take 20 bytes, so dataLabels starts at 20, not 16 as in
    /// the other chart records, and the struct is 52 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct _BarChart
    {
        public int varyColors;
        public int orientation;
        public int gapWidth;
        public int overlap;
        public int dataLabelsExist;
        public _DLBLS dataLabels;
    }

    /// <summary>
    /// The three doubles sit 8-aligned at 16–39; bytes 48–483 and 488–491 are unnamed, and stacked
    /// ends at 500 of the 504.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 504)]
    internal struct Axis
    {
        internal enum _AxisMode { _Category, _Value }
        internal enum _TickMark { none, cross, inside, outside }
        internal enum _TickLabelPos { nextTo, none, high, low }
        internal enum _Orient { minmax, maxmin }

        /// <summary>
        /// These enum fields have int as their underlying type, so each takes 4 bytes like the int
        /// fields.
        /// </summary>
        [FieldOffset(0)] public _TickMark majorTickMark;
        [FieldOffset(4)] public _TickMark minorTickMark;
        [FieldOffset(8)] public _TickLabelPos tickLabelPos;
        [FieldOffset(12)] public int orientation;
        [FieldOffset(16)] public double logBase;
        [FieldOffset(24)] public double min;
        [FieldOffset(32)] public double max;
        [FieldOffset(40)] public int setMin;
        [FieldOffset(44)] public int setMax;
        [FieldOffset(484)] public _AxisMode axisMode;
        [FieldOffset(492)] public int autoLayout;
        [FieldOffset(496)] public int stacked;
    }

    // The 3-D pie as CalcPieLabelPoints reads it; each section is 72 bytes (+16 angle, +48/+56 label point).
    [StructLayout(LayoutKind.Explicit, Size = 248)]
    internal unsafe struct _PIE3DCHART
    {
        [FieldOffset(120)] public double startAngle;
        [FieldOffset(144)] public double x;
        [FieldOffset(152)] public double y;
        [FieldOffset(160)] public double width;
        [FieldOffset(168)] public double height;
        /// <summary>
        /// With the 72-byte stride, section i starts at sections + i * 72, so a sectionCount of 3
        /// spans 216 bytes.
        /// </summary>
        [FieldOffset(232)] public byte* sections;
        [FieldOffset(240)] public int sectionCount;
    }

    // Values (numbers), texts (UTF-16, one a point) and the format code are owned by the record.
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal unsafe struct ChartData
    {
        [FieldOffset(0)] public double* values;
        [FieldOffset(8)] public char** texts;
        [FieldOffset(16)] public char* formatCode;
        [FieldOffset(24)] public int pointCount;
        [FieldOffset(28)] public int dataType;
        [FieldOffset(32)] public double minValue;
        [FieldOffset(40)] public double maxValue;
    }

    /// <summary>
    /// Eight ints take 32 bytes, so the four doubles start 8-aligned at 32 with no padding; 64
    /// bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct SeriesData
    {
        public int idx;
        public int order;
        public int visible;
        public int showMarker;
        public int smooth;
        public int explosion;
        public int invertIfNegative;
        public int bubble3D;
        public double xMin;
        public double xMax;
        public double yMin;
        public double yMax;
    }

    /// <summary>
    /// Six ints (24 bytes) then four doubles make 56 bytes, which Title places at 16–71, just
    /// before its text properties.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct _LAYOUT
    {
        public int autoLayout;
        public int layoutTarget;
        public int xMode;
        public int yMode;
        public int wMode;
        public int hMode;
        public double left;
        public double top;
        public double width;
        public double height;
    }

    /// <summary>
    /// Only rotation, at 32–39, is named; the other 40 bytes stay unnamed so _TextProps can place
    /// runProps at 48.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 48)]
    internal struct _BodyPr
    {
        [FieldOffset(32)] public double rotation;
    }

    /// <summary>
    /// size 8 + four flags 16 + color and colorSet 8 + face 64 bytes (32 UTF-16 units inline) = 96,
    /// filling bytes 48–143 of _TextProps.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct _RunProps
    {
        public double size;
        public int bold;
        public int italic;
        public int underline;
        public int strike;
        public uint color;
        public int colorSet;
        public fixed char face[32];
    }

    [StructLayout(LayoutKind.Explicit, Size = 144)]
    internal struct _TextProps
    {
        [FieldOffset(0)] public _BodyPr bodyPr;
        [FieldOffset(48)] public _RunProps runProps;
    }

    // The fill and line of a chart element (c:spPr).
    [StructLayout(LayoutKind.Sequential)]
    internal struct _ShapePr
    {
        public int type;
        public int forMarker;
        public int areaFormat;
        public int pattern;
        public tagLOGBRUSH brush;
        public int lineExist;
        public uint lineColor;
        public double lineWidth;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct _Marker
    {
        public int symbol;
        public int sizePixel;
        public _ShapePr shapePr;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PointFormat
    {
        public int idx;
        public int bubble3D;
        public int invertNeg;
        public int markerExist;
        public _Marker marker;
        public int spPrExist;
        public _ShapePr spPr;
    }

    [StructLayout(LayoutKind.Explicit, Size = 328)]
    internal unsafe struct Title
    {
        [FieldOffset(0)] public char* text;
        [FieldOffset(8)] public int overlay;
        [FieldOffset(16)] public _LAYOUT layout;
        [FieldOffset(72)] public _TextProps textProps;
    }
}
