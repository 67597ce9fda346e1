/*
 * Declares the records the PPTX renderer shares: constants and enums, structs with fixed byte
 * layouts that go by pointer to the drawing engine and the host, and managed classes for the open
 * document and the slide being drawn. A Pptx object carries the PresentationDocument, the copied
 * options and a MySlide that holds the slide, its master and two placeholder sets. GetSchemeColor
 * reads the master's theme and the background colour from this object. The fixed 10-entry arrays
 * in _MYSHAPE and _MYPPTXBRUSH bound how many gradient stops can be stored.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Presentation;
using DocumentFormat.OpenXml.Drawing;

namespace PptxWindows
{
    /// <summary>
    /// The return value the renderer's functions use for success; GetGradientStops, for one,
    /// returns 1.
    /// </summary>
    internal static class PegConstants
    {
        public const int SUCCESS = 1;
    }

    /// <summary>
    /// The type of Pptx.CurrentPart.
    /// </summary>
    internal enum _PPTXCURRENTPART
    {
        PPTX_PART_SLIDE = 0,
        PPTX_PART_LAYOUT = 1,
        PPTX_PART_MASTER = 2,
        PPTX_PART_SMARTART = 3
    }

    internal enum _PPTX_ELEMENT_TYPE
    {
        PPTX_ELEMENT_SHAPE = 0,
        PPTX_ELEMENT_CONNECTION_SHAPE = 1
    }

    // The host's load options (CopyPptxOptions, GetVisibleSlidePart); the host lays them out at these offsets.
    [StructLayout(LayoutKind.Explicit, Size = 40)]
    internal struct _PPTXOPTIONS
    {
        [FieldOffset(0)] public int bEnabled;
        /// <summary>
        /// Offset 8 leaves a 4-byte gap after bEnabled so the double is 8-byte aligned. The last
        /// field ends at 36, leaving 4 trailing bytes within Size 40. These offsets must stay as
        /// they are for the host's copy to line up.
        /// </summary>
        [FieldOffset(8)] public double dPageWidth;
        [FieldOffset(16)] public double dPageHeight;
        [FieldOffset(24)] public int nPageNumber;
        [FieldOffset(28)] public int nXResolution;
        [FieldOffset(32)] public int nYResolution;
    }

    /// <summary>
    /// Four doubles laid out in sequence: 32 bytes with no padding, in the order left, top, width,
    /// height, matching PptxManagedRect's fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct _PPTXRECT2
    {
        public double dLeft;
        public double dTop;
        public double dWidth;
        public double dHeight;
    }

    /// <summary>
    /// The managed copy of _PPTXOPTIONS. Page number and resolutions are uint here but int in the
    /// struct.
    /// </summary>
    internal class PptxOptions
    {
        public int bEnabled;
        public double dPageWidth;
        public double dPageHeight;
        public uint uPageNumber;
        public uint uXResolution;
        public uint uYResolution;
    }

    internal class PptxManagedRect
    {
        public double Left;
        public double Top;
        public double Width;
        public double Height;
    }

    internal class MyPlaceholder
    {
        public DocumentFormat.OpenXml.Presentation.Shape LayoutShape;
        public PlaceholderShape Placeholder;
        public int bSizeFound;
        public double Left;
        public double Top;
        public double Width;
        public double Height;
    }

    /// <summary>
    /// Every named slot is created with the object, so callers can read it without a null check;
    /// placeholders that have no named slot go in phOthers.
    /// </summary>
    internal class MyPlaceholders
    {
        public MyPlaceholder PhTitle = new MyPlaceholder();
        public MyPlaceholder PhBody = new MyPlaceholder();
        public MyPlaceholder PhCenterTitle = new MyPlaceholder();
        public MyPlaceholder PhSubTitle = new MyPlaceholder();
        public MyPlaceholder PhDateTime = new MyPlaceholder();
        public MyPlaceholder PhSlideNumber = new MyPlaceholder();
        public MyPlaceholder PhFooter = new MyPlaceholder();
        public MyPlaceholder phHeader = new MyPlaceholder();
        public List<MyPlaceholder> phOthers = new List<MyPlaceholder>();
    }

    internal class MySlide
    {
        public SlidePart PptxSlidePart;
        /// <summary>
        /// May be null, in which case GetSchemeColor uses the presentation's theme instead of the
        /// master's.
        /// </summary>
        public SlideMasterPart PptxSlideMasterPart;
        public MyPlaceholders Placeholders = new MyPlaceholders();
        public MyPlaceholders MasterPlaceholders = new MyPlaceholders();
        /// <summary>
        /// GetSchemeColor returns this value for a scheme colour that has no slot in the theme's
        /// colour scheme.
        /// </summary>
        public uint clBackColor;
        public int nWidth;
        public int nHeight;
    }

    /// <summary>
    /// State for one document. Options and MyPptxSlide are created with it, but PptxDoc and the
    /// slide's parts must be set before colours are resolved, as the tests' Gp does.
    /// </summary>
    internal class Pptx
    {
        public PresentationDocument PptxDoc;
        public PptxOptions Options = new PptxOptions();
        public MySlide MyPptxSlide = new MySlide();
        public _PPTXCURRENTPART CurrentPart;
        public PlaceholderShape CurrentPlaceholder;
        public int bIsPlaceholder;
        public int bDrawingSmartArt;
        public int nCurrentParagraphLevel = 1;
        public OpenXmlPart SmartArtPart;
        public List<string> AllRunTexts = new List<string>();
    }

    internal class MyParagraphProperties
    {
        /// <summary>
        /// Only ParagProp is created here; each bullet and run-property field stays null until
        /// something sets it.
        /// </summary>
        public ParagraphProperties ParagProp = new ParagraphProperties();
        public NoBullet NoBullet;
        public CharacterBullet CharacterBullet;
        public BulletFont BulletFont;
        public BulletFontText BulletFontText;
        public BulletColor BulletColor;
        public BulletColorText BulletColorText;
        public BulletSizePoints BulletSizePoints;
        public BulletSizePercentage BulletSizePercentage;
        public AutoNumberedBullet BulletAutoNum;
        public PictureBullet PictureBullet;
        public DefaultRunProperties DefRunProp;
    }

    // A brush as the drawing engine takes it.
    [StructLayout(LayoutKind.Explicit, Size = 392)]
    internal unsafe struct _MYPPTXBRUSH
    {
        [FieldOffset(0)] public int dwFlags;
        [FieldOffset(4)] public int status;
        [FieldOffset(8)] public uint color;
        [FieldOffset(12)] public int dwTextureReady;
        [FieldOffset(16)] public int blendFactor;
        [FieldOffset(20)] public int linAng;
        [FieldOffset(24)] public int colorCount;
        /// <summary>
        /// Three 10-entry arrays: dwAlpha spans 28..68, then 4 bytes of padding put dPosition on an
        /// 8-byte boundary at 72..152, and dwPalette fills 152..192.
        /// </summary>
        [FieldOffset(28)] public fixed uint dwAlpha[10];
        [FieldOffset(72)] public fixed double dPosition[10];
        [FieldOffset(152)] public fixed uint dwPalette[10];
        [FieldOffset(192)] public uint backColor;
        [FieldOffset(196)] public int patternValue;
        /// <summary>
        /// bHnd starts at 200, so with Size 392 the brush reserves 192 bytes for it. The record
        /// must stay 392 bytes, because _MYRUNPROPERTIES embeds it at 120 and puts highlightColor
        /// right after it, at 512.
        /// </summary>
        [FieldOffset(200)] public _BITMAPHANDLE bHnd;
    }

    // A text run's properties (GetRunProperties), laid out as the drawing engine reads them.
    [StructLayout(LayoutKind.Explicit, Size = 592)]
    internal unsafe struct _MYRUNPROPERTIES
    {
        [FieldOffset(0)] public double dSize;
        [FieldOffset(8)] public tagLOGFONTW lf;
        [FieldOffset(104)] public tagLOGPEN pen;
        [FieldOffset(120)] public _MYPPTXBRUSH brush;
        [FieldOffset(512)] public uint highlightColor;
        [FieldOffset(516)] public int bHighlight;
        [FieldOffset(520)] public int nCaps;
        [FieldOffset(524)] public int nSpacing;
        /// <summary>
        /// 32 UTF-16 chars take 64 bytes and fill 528..592, up to the declared Size.
        /// </summary>
        [FieldOffset(528)] public fixed char symbolFace[32];
    }

    [StructLayout(LayoutKind.Sequential)]
    internal unsafe struct _MYSHAPE
    {
        public double dLeft;
        public double dTop;
        public double dWidth;
        public double dHeight;
        public float fRotation;
        public int nLeftInset;
        public int nTopInset;
        public int nRightInset;
        public int nBottomInset;
        public int nShapeAnchorPoint;
        public int status;
        public double objAngle;
        /// <summary>
        /// GetGradientStops stores the stop count here and fills dwPalette and dPosition in
        /// parallel, never past index 9.
        /// </summary>
        public int colorCount;
        public fixed uint dwPalette[10];
        public fixed double dPosition[10];
    }
}
