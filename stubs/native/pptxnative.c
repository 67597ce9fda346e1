/* Stand-in for the native imaging library (LEADTOOLS-style L_* calls) and the Win32/CRT calls
 * the project makes (GetSysColor, _isnan, wcscpy_s, delete). Built by gcc during the build as
 * libpptxnative.so; PptxLoader.dll.config maps the externs' library names to it under Mono.
 * Signatures follow the C# externs in src/Module1.cs on 64-bit Linux: C# char* is UTF-16, so
 * text is uint16_t here. _BITMAPHANDLE shares its layout with stubs/Imaging.cs.
 * Bitmaps: pixels top-down, 24 bpp B,G,R and 32 bpp B,G,R,A, rows padded to 4 bytes; colours in
 * and out are 0x00BBGGRR (a top byte is ignored); Region is a Width*Height byte mask (1 = in).
 * Results: 1 success, -1 out of memory, -12 wrong bits per pixel, -13 null/invalid bitmap or
 * argument. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

#define SUCCESS 1
#define ERROR_NO_MEMORY -1
#define ERROR_IMAGE_TYPE -12
#define ERROR_INV_PARAMETER -13

typedef struct {
    int32_t Width;
    int32_t Height;
    uint32_t uBitsPerPixel;
    int32_t BytesPerLine;
    uint8_t *Data;
    uint8_t *Region;
} BITMAPHANDLE;

/* ---- Win32 / CRT ---- */

#define RGB(r, g, b) ((uint32_t)(r) | ((uint32_t)(g) << 8) | ((uint32_t)(b) << 16))

/* Windows 10 default system colours, COLOR_SCROLLBAR (0) .. COLOR_MENUBAR (30); 25 is unassigned. */
static const uint32_t sysColors[31] = {
    RGB(200, 200, 200), /* 0  COLOR_SCROLLBAR */
    RGB(0, 0, 0),       /* 1  COLOR_BACKGROUND */
    RGB(153, 180, 209), /* 2  COLOR_ACTIVECAPTION */
    RGB(191, 205, 219), /* 3  COLOR_INACTIVECAPTION */
    RGB(240, 240, 240), /* 4  COLOR_MENU */
    RGB(255, 255, 255), /* 5  COLOR_WINDOW */
    RGB(100, 100, 100), /* 6  COLOR_WINDOWFRAME */
    RGB(0, 0, 0),       /* 7  COLOR_MENUTEXT */
    RGB(0, 0, 0),       /* 8  COLOR_WINDOWTEXT */
    RGB(0, 0, 0),       /* 9  COLOR_CAPTIONTEXT */
    RGB(180, 180, 180), /* 10 COLOR_ACTIVEBORDER */
    RGB(244, 247, 252), /* 11 COLOR_INACTIVEBORDER */
    RGB(171, 171, 171), /* 12 COLOR_APPWORKSPACE */
    RGB(0, 120, 215),   /* 13 COLOR_HIGHLIGHT */
    RGB(255, 255, 255), /* 14 COLOR_HIGHLIGHTTEXT */
    RGB(240, 240, 240), /* 15 COLOR_BTNFACE */
    RGB(160, 160, 160), /* 16 COLOR_BTNSHADOW */
    RGB(109, 109, 109), /* 17 COLOR_GRAYTEXT */
    RGB(0, 0, 0),       /* 18 COLOR_BTNTEXT */
    RGB(0, 0, 0),       /* 19 COLOR_INACTIVECAPTIONTEXT */
    RGB(255, 255, 255), /* 20 COLOR_BTNHIGHLIGHT */
    RGB(105, 105, 105), /* 21 COLOR_3DDKSHADOW */
    RGB(227, 227, 227), /* 22 COLOR_3DLIGHT */
    RGB(0, 0, 0),       /* 23 COLOR_INFOTEXT */
    RGB(255, 255, 225), /* 24 COLOR_INFOBK */
    RGB(0, 0, 0),       /* 25 (unassigned) */
    RGB(0, 102, 204),   /* 26 COLOR_HOTLIGHT */
    RGB(185, 209, 234), /* 27 COLOR_GRADIENTACTIVECAPTION */
    RGB(215, 228, 242), /* 28 COLOR_GRADIENTINACTIVECAPTION */
    RGB(0, 120, 215),   /* 29 COLOR_MENUHILIGHT */
    RGB(240, 240, 240), /* 30 COLOR_MENUBAR */
};

uint32_t GetSysColor(int32_t index)
{
    return (index >= 0 && index <= 30) ? sysColors[index] : 0;
}

int32_t _isnan(double value)
{
    return isnan(value) ? 1 : 0;
}

/* UTF-16 wcscpy_s: 0 on success; EINVAL (22) / ERANGE (34) with dst emptied, as the CRT does. */
int32_t wcscpy_s(uint16_t *dst, uint32_t size, const uint16_t *src)
{
    uint32_t n = 0;
    if (dst == NULL || size == 0)
        return 22;
    if (src == NULL) {
        dst[0] = 0;
        return 22;
    }
    while (src[n] != 0)
        n++;
    if (n >= size) {
        dst[0] = 0;
        return 34;
    }
    memcpy(dst, src, (n + 1) * sizeof(uint16_t));
    return 0;
}

/* operator delete(void*, size): the records come from Marshal.AllocHGlobal, i.e. malloc. */
void delete(void *p, uint32_t size)
{
    (void)size;
    free(p);
}

/* ---- resources ---- */

static uint16_t resourceDirectory[4096];

/* The directory of this library's own file, as UTF-16 text. */
uint16_t *L_IntGetResourceDirectory(int32_t which)
{
    Dl_info info;
    const char *path, *slash;
    size_t i, n;
    (void)which;
    if (dladdr((void *)L_IntGetResourceDirectory, &info) == 0 || info.dli_fname == NULL)
        return NULL;
    path = info.dli_fname;
    slash = strrchr(path, '/');
    n = slash == NULL ? 0 : (size_t)(slash - path);
    if (n >= sizeof resourceDirectory / sizeof resourceDirectory[0])
        return NULL;
    for (i = 0; i < n; i++) /* UTF-8 bytes widen as they are: paths here are ASCII */
        resourceDirectory[i] = (uint8_t)path[i];
    resourceDirectory[n] = 0;
    return resourceDirectory;
}

typedef struct Resource {
    struct Resource *next;
    int32_t type;
    void *pointer;
    int32_t line;
    const uint16_t *file;
} Resource;

static Resource *resources;

void L_ResourceAdd(int32_t type, void *pointer, int32_t line, uint16_t *file)
{
    Resource *r = malloc(sizeof *r);
    if (r == NULL)
        return;
    r->type = type;
    r->pointer = pointer;
    r->line = line;
    r->file = file;
    r->next = resources;
    resources = r;
}

void L_ResourceRemove(int32_t type, void *pointer, int32_t line, uint16_t *file)
{
    Resource **at;
    (void)line;
    (void)file;
    for (at = &resources; *at != NULL; at = &(*at)->next) {
        if ((*at)->type == type && (*at)->pointer == pointer) {
            Resource *r = *at;
            *at = r->next;
            free(r);
            return;
        }
    }
}

int32_t L_IntFlushStartupBuffers(uint32_t flags)
{
    (void)flags;
    return 0;
}

/* ---- bitmaps ---- */

static int valid(const BITMAPHANDLE *p)
{
    return p != NULL && p->Data != NULL && p->Width > 0 && p->Height > 0 &&
           (p->uBitsPerPixel == 24 || p->uBitsPerPixel == 32);
}

static uint8_t *pixel(const BITMAPHANDLE *p, int32_t row, int32_t col)
{
    return p->Data + (size_t)row * p->BytesPerLine + (size_t)col * (p->uBitsPerPixel / 8);
}

static int32_t lineBytes(int32_t width, uint32_t bpp)
{
    return (int32_t)((((size_t)width * bpp + 31) / 32) * 4);
}

static uint8_t grey(const uint8_t *px)
{
    return (uint8_t)((299 * px[2] + 587 * px[1] + 114 * px[0] + 500) / 1000);
}

static uint8_t clamp(int v)
{
    return (uint8_t)(v < 0 ? 0 : v > 255 ? 255 : v);
}

int32_t L_CreateBitmap(BITMAPHANDLE *p, uint32_t structSize, uint32_t memory, uint32_t width,
                       uint32_t height, uint32_t bpp, uint32_t order, void *palette,
                       uint32_t viewPerspective, uint8_t *data, uint32_t size)
{
    (void)structSize; (void)memory; (void)order; (void)palette; (void)viewPerspective;
    (void)data; (void)size;
    if (p == NULL || width == 0 || height == 0 || width > 65535 || height > 65535)
        return ERROR_INV_PARAMETER;
    if (bpp != 24 && bpp != 32)
        return ERROR_IMAGE_TYPE;
    memset(p, 0, sizeof *p);
    p->Width = (int32_t)width;
    p->Height = (int32_t)height;
    p->uBitsPerPixel = bpp;
    p->BytesPerLine = lineBytes((int32_t)width, bpp);
    p->Data = calloc((size_t)p->BytesPerLine, height);
    return p->Data == NULL ? ERROR_NO_MEMORY : SUCCESS;
}

void L_FreeBitmap(BITMAPHANDLE *p)
{
    if (p == NULL)
        return;
    free(p->Data);
    free(p->Region);
    memset(p, 0, sizeof *p);
}

uint32_t L_GetPixelColor(BITMAPHANDLE *p, int32_t row, int32_t col)
{
    const uint8_t *px;
    if (!valid(p) || row < 0 || col < 0 || row >= p->Height || col >= p->Width)
        return 0;
    px = pixel(p, row, col);
    return RGB(px[2], px[1], px[0]);
}

int32_t L_PutPixelColor(BITMAPHANDLE *p, int32_t row, int32_t col, uint32_t color)
{
    uint8_t *px;
    if (!valid(p) || row < 0 || col < 0 || row >= p->Height || col >= p->Width)
        return ERROR_INV_PARAMETER;
    px = pixel(p, row, col);
    px[0] = (uint8_t)(color >> 16);
    px[1] = (uint8_t)(color >> 8);
    px[2] = (uint8_t)color;
    return SUCCESS;
}

/* Moves pixels (and the region mask) to new places: quarter = clockwise quarter turns 0..3,
 * or 4 for a top-to-bottom flip. */
static int32_t remap(BITMAPHANDLE *p, int quarter)
{
    int32_t w = p->Width, h = p->Height, nw = (quarter & 1) ? h : w, nh = (quarter & 1) ? w : h;
    int32_t bpl = lineBytes(nw, p->uBitsPerPixel), bpp = (int32_t)p->uBitsPerPixel / 8, r, c;
    uint8_t *data = malloc((size_t)bpl * nh), *region = NULL;
    if (data == NULL)
        return ERROR_NO_MEMORY;
    if (p->Region != NULL && (region = malloc((size_t)w * h)) == NULL) {
        free(data);
        return ERROR_NO_MEMORY;
    }
    memset(data, 0, (size_t)bpl * nh);
    for (r = 0; r < h; r++) {
        for (c = 0; c < w; c++) {
            int32_t nr, nc;
            switch (quarter) {
            case 1: nr = c; nc = h - 1 - r; break;
            case 2: nr = h - 1 - r; nc = w - 1 - c; break;
            case 3: nr = w - 1 - c; nc = r; break;
            case 4: nr = h - 1 - r; nc = c; break;
            default: nr = r; nc = c; break;
            }
            memcpy(data + (size_t)nr * bpl + (size_t)nc * bpp, pixel(p, r, c), (size_t)bpp);
            if (region != NULL)
                region[(size_t)nr * nw + nc] = p->Region[(size_t)r * w + c];
        }
    }
    free(p->Data);
    free(p->Region);
    p->Data = data;
    p->Region = region;
    p->Width = nw;
    p->Height = nh;
    p->BytesPerLine = bpl;
    return SUCCESS;
}

/* angle in hundredths of a degree, positive clockwise; only multiples of 90 degrees. */
int32_t L_RotateBitmap(BITMAPHANDLE *p, int32_t angle, uint32_t flags, uint32_t fill)
{
    (void)flags; (void)fill;
    if (!valid(p) || angle % 9000 != 0)
        return ERROR_INV_PARAMETER;
    return remap(p, ((angle / 9000) % 4 + 4) % 4);
}

int32_t L_FlipBitmap(BITMAPHANDLE *p)
{
    if (!valid(p))
        return ERROR_INV_PARAMETER;
    return remap(p, 4);
}

int32_t L_SetBitmapAlphaValues(BITMAPHANDLE *p, uint16_t alpha)
{
    int32_t r, c;
    if (!valid(p))
        return ERROR_INV_PARAMETER;
    if (p->uBitsPerPixel != 32)
        return ERROR_IMAGE_TYPE;
    for (r = 0; r < p->Height; r++)
        for (c = 0; c < p->Width; c++)
            pixel(p, r, c)[3] = alpha > 255 ? 255 : (uint8_t)alpha;
    return SUCCESS;
}

/* Converts to 24 or 32 bits per pixel (new alpha 255) into dst, which may be src. */
int32_t L_ColorResBitmap(BITMAPHANDLE *src, BITMAPHANDLE *dst, uint32_t structSize, int32_t bpp,
                         uint32_t flags, intptr_t palette, intptr_t hPalette, uint32_t colors,
                         intptr_t callback, intptr_t userData)
{
    BITMAPHANDLE out;
    int32_t r, c;
    (void)structSize; (void)flags; (void)palette; (void)hPalette; (void)colors; (void)callback;
    (void)userData;
    if (!valid(src) || dst == NULL)
        return ERROR_INV_PARAMETER;
    if (bpp != 24 && bpp != 32)
        return ERROR_IMAGE_TYPE;
    out = *src;
    out.uBitsPerPixel = (uint32_t)bpp;
    out.BytesPerLine = lineBytes(src->Width, (uint32_t)bpp);
    out.Data = malloc((size_t)out.BytesPerLine * src->Height);
    out.Region = NULL;
    if (out.Data == NULL)
        return ERROR_NO_MEMORY;
    memset(out.Data, 0, (size_t)out.BytesPerLine * src->Height);
    for (r = 0; r < src->Height; r++) {
        for (c = 0; c < src->Width; c++) {
            const uint8_t *from = pixel(src, r, c);
            uint8_t *to = pixel(&out, r, c);
            memcpy(to, from, 3);
            if (bpp == 32)
                to[3] = src->uBitsPerPixel == 32 ? from[3] : 255;
        }
    }
    if (src->Region != NULL) {
        if (src == dst)
            out.Region = src->Region;
        else if ((out.Region = malloc((size_t)src->Width * src->Height)) != NULL)
            memcpy(out.Region, src->Region, (size_t)src->Width * src->Height);
    }
    if (src == dst)
        free(src->Data);
    *dst = out;
    return SUCCESS;
}

int32_t L_SetBitmapRgnColor(BITMAPHANDLE *p, uint32_t color, uint32_t combineMode)
{
    int32_t r, c;
    (void)combineMode;
    if (!valid(p))
        return ERROR_INV_PARAMETER;
    if (p->Region == NULL && (p->Region = malloc((size_t)p->Width * p->Height)) == NULL)
        return ERROR_NO_MEMORY;
    for (r = 0; r < p->Height; r++)
        for (c = 0; c < p->Width; c++)
            p->Region[(size_t)r * p->Width + c] = L_GetPixelColor(p, r, c) == (color & 0xFFFFFF);
    return SUCCESS;
}

int32_t L_FreeBitmapRgn(BITMAPHANDLE *p)
{
    if (p == NULL)
        return ERROR_INV_PARAMETER;
    free(p->Region);
    p->Region = NULL;
    return SUCCESS;
}

int32_t L_FillBitmap(BITMAPHANDLE *p, uint32_t color)
{
    int32_t r, c;
    if (!valid(p))
        return ERROR_INV_PARAMETER;
    for (r = 0; r < p->Height; r++)
        for (c = 0; c < p->Width; c++)
            if (p->Region == NULL || p->Region[(size_t)r * p->Width + c])
                L_PutPixelColor(p, r, c, color);
    return SUCCESS;
}

/* contrast, brightness, intensity in -1000..1000: v = (v-128)*(1000+contrast)/1000 + 128
 * + brightness*255/1000, then v*(1000+intensity)/1000, clamped to 0..255. */
int32_t L_ContBrightIntBitmap(BITMAPHANDLE *p, int32_t contrast, int32_t brightness,
                              int32_t intensity, uint32_t flags)
{
    int32_t r, c, k;
    (void)flags;
    if (!valid(p) || contrast < -1000 || contrast > 1000 || brightness < -1000 ||
        brightness > 1000 || intensity < -1000 || intensity > 1000)
        return ERROR_INV_PARAMETER;
    for (r = 0; r < p->Height; r++) {
        for (c = 0; c < p->Width; c++) {
            uint8_t *px = pixel(p, r, c);
            for (k = 0; k < 3; k++) {
                int v = (px[k] - 128) * (1000 + contrast) / 1000 + 128 + brightness * 255 / 1000;
                px[k] = clamp(clamp(v) * (1000 + intensity) / 1000);
            }
        }
    }
    return SUCCESS;
}

/* Every pixel to its grey level (299 R + 587 G + 114 B) / 1000; the bitmap keeps its bpp.
 * bpp names the grey depth asked for: 8, 12 or 16. */
int32_t L_GrayScaleBitmap(BITMAPHANDLE *p, int32_t bpp)
{
    int32_t r, c;
    if (!valid(p) || (bpp != 8 && bpp != 12 && bpp != 16))
        return ERROR_INV_PARAMETER;
    for (r = 0; r < p->Height; r++) {
        for (c = 0; c < p->Width; c++) {
            uint8_t *px = pixel(p, r, c);
            px[0] = px[1] = px[2] = grey(px);
        }
    }
    return SUCCESS;
}

/* Black and white: a pixel whose grey level is at or above the bitmap's mean grey turns white. */
int32_t L_AutoBinaryBitmap(BITMAPHANDLE *p, uint32_t flags)
{
    int32_t r, c;
    uint64_t sum = 0, count;
    (void)flags;
    if (!valid(p))
        return ERROR_INV_PARAMETER;
    count = (uint64_t)p->Width * p->Height;
    for (r = 0; r < p->Height; r++)
        for (c = 0; c < p->Width; c++)
            sum += grey(pixel(p, r, c));
    for (r = 0; r < p->Height; r++) {
        for (c = 0; c < p->Width; c++) {
            uint8_t *px = pixel(p, r, c);
            px[0] = px[1] = px[2] = (uint64_t)grey(px) * count >= sum ? 255 : 0;
        }
    }
    return SUCCESS;
}
