/*
 * Turns a text run's a:ln into a GDI pen and sets only the fields the outline states, so the
 * caller's pen supplies the rest.
 */
using DocumentFormat.OpenXml.Drawing;
using PptxWindows;

internal partial class Module1
{
    // a:ln of a text run → the run's pen: PS_NULL for noFill, else width in pixels, solid colour and dash style.
    internal static unsafe void GetRunOutlinePen(Pptx Pptx, Outline outline, tagLOGPEN* pLogPen)
    {
        if (outline.Width != null)
        {
            // Rounds to the nearest pixel, with a floor of 1: at 96 dpi, 12700 EMU (1.33) gives 1,
            // 38100 gives 4 and 0 gives 1.
            int width = (int)((double)((int)Pptx.Options.uXResolution) * (double)outline.Width.Value / 914400.0 + 0.5);
            pLogPen->lopnWidthX = width < 1 ? 1 : width;
        }
        SolidFill solidFill = outline.GetFirstChild<SolidFill>();
        if (solidFill != null)
        {
            _MYPPTXBRUSH brush = default;
            GetSolidFillBrush(Pptx, solidFill, null, &brush);
            pLogPen->lopnColor = brush.color;
        }
        PresetDash presetDash = outline.GetFirstChild<PresetDash>();
        if (presetDash != null && presetDash.Val != null)
        {
            // Preset dashes fall into four styles by pattern, and any other preset, solid
            // included, gives style 0.
            switch (presetDash.Val.Value)
            {
                case PresetLineDashValues.Dash:
                case PresetLineDashValues.LargeDash:
                case PresetLineDashValues.SystemDash:
                    pLogPen->lopnStyle = 1;
                    break;
                case PresetLineDashValues.Dot:
                case PresetLineDashValues.SystemDot:
                    pLogPen->lopnStyle = 2;
                    break;
                case PresetLineDashValues.DashDot:
                case PresetLineDashValues.LargeDashDot:
                case PresetLineDashValues.SystemDashDot:
                    pLogPen->lopnStyle = 3;
                    break;
                case PresetLineDashValues.LargeDashDotDot:
                case PresetLineDashValues.SystemDashDotDot:
                    pLogPen->lopnStyle = 4;
                    break;
                default:
                    pLogPen->lopnStyle = 0;
                    break;
            }
        }
        // Checked last so that noFill overrides any dash style set above.
        if (outline.GetFirstChild<NoFill>() != null)
        {
            pLogPen->lopnStyle = 5;
        }
    }
}
