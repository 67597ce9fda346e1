// Stand-in for the native drawing engine's records (ltdrw). The project only passes them on by
// pointer to the engine, which is not rebuilt here, so they are opaque.
namespace ltdrw
{
    internal struct Engine { }
    internal struct Pen { }
    internal struct Brush { }
    internal struct GraphicsPath { }
    internal struct GraphicsCell { }
    internal struct GraphicsTable { }
    internal struct FontMetrics { }
    internal struct _DOC_LOGFONT { }
    internal struct _DRAWSTRINGPATH { }
    internal struct ay { }
    internal struct Color { public uint Value; }
    internal enum EngineType { Default = 0 }
    internal enum Alignment { Near = 0, Center = 1, Far = 2 }
    internal enum DRAWTEXTALIGN { Left = 0, Center = 1, Right = 2 }
}
