/*
 * Stand-in for the Windows GDI functions (gdi32.dll) that the desktop branches call and that
 * libgdiplus does not export. Under Mono an HDC from Graphics.GetHdc() is the GpGraphics pointer
 * and Bitmap.GetHbitmap() gives a GpBitmap, so the work is handed on to libgdiplus. A memory DC
 * only remembers the bitmap selected into it.
 */
#include <stdint.h>
#include <stdlib.h>

typedef struct { void *bitmap; } MemoryDC;
typedef struct { uint8_t BlendOp, BlendFlags, SourceConstantAlpha, AlphaFormat; } BLENDFUNCTION;
typedef struct { int32_t x, y; uint16_t Red, Green, Blue, Alpha; } TRIVERTEX;
typedef struct { uint32_t UpperLeft, LowerRight; } GRADIENT_RECT;
typedef struct { int32_t X, Y, Width, Height; } GpRect;

int GdipGetDC(void *graphics, void **hdc);
int GdipReleaseDC(void *graphics, void *hdc);
int GdipDisposeImage(void *image);
int GdipCreateImageAttributes(void **attributes);
int GdipDisposeImageAttributes(void *attributes);
int GdipSetImageAttributesColorMatrix(void *attributes, int type, int enable, const float *matrix, const float *gray, int flags);
int GdipDrawImageRectRectI(void *graphics, void *image, int dx, int dy, int dw, int dh, int sx, int sy, int sw, int sh, int unit, void *attributes, void *callback, void *data);
int GdipCreateLineBrushFromRectI(const GpRect *rect, uint32_t color1, uint32_t color2, int mode, int wrap, void **brush);
int GdipFillRectangleI(void *graphics, void *brush, int x, int y, int width, int height);
int GdipDeleteBrush(void *brush);

#define AC_SRC_ALPHA 1
#define UNIT_PIXEL 2
#define WRAP_TILE_FLIP_XY 3

void *CreateCompatibleDC(void *hdc)
{
	return calloc(1, sizeof(MemoryDC));
}

void *SelectObject(void *hdc, void *object)
{
	MemoryDC *dc = hdc;
	void *previous = dc->bitmap;
	dc->bitmap = object;
	return previous;
}

int DeleteObject(void *object)
{
	return object != NULL && GdipDisposeImage(object) == 0;
}

int DeleteDC(void *hdc)
{
	free(hdc);
	return 1;
}

/* libgdiplus refuses to draw on a Graphics while its HDC is held: let it go for the drawing. */
static void *TakeGraphics(void *hdc)
{
	GdipReleaseDC(hdc, hdc);
	return hdc;
}

static void GiveGraphicsBack(void *graphics)
{
	void *hdc;
	GdipGetDC(graphics, &hdc);
}

/* Draws the source rectangle of the bitmap selected into hdcSrc onto the destination rectangle,
 * with the constant alpha, times the bitmap's own alpha where AlphaFormat asks for it. */
int GdiAlphaBlend(void *hdcDest, int xDest, int yDest, int wDest, int hDest, void *hdcSrc, int xSrc, int ySrc, int wSrc, int hSrc, BLENDFUNCTION blend)
{
	MemoryDC *source = hdcSrc;
	float alpha = blend.SourceConstantAlpha / 255.0f;
	float matrix[25] = { 1, 0, 0, 0, 0,  0, 1, 0, 0, 0,  0, 0, 1, 0, 0,  0, 0, 0, 0, 0,  0, 0, 0, 0, 1 };
	void *attributes, *graphics;
	int status;
	if (blend.AlphaFormat & AC_SRC_ALPHA)
		matrix[18] = alpha;
	else
		matrix[23] = alpha;
	if (source == NULL || source->bitmap == NULL || GdipCreateImageAttributes(&attributes) != 0)
		return 0;
	GdipSetImageAttributesColorMatrix(attributes, 0, 1, matrix, NULL, 0);
	graphics = TakeGraphics(hdcDest);
	status = GdipDrawImageRectRectI(graphics, source->bitmap, xDest, yDest, wDest, hDest, xSrc, ySrc, wSrc, hSrc, UNIT_PIXEL, attributes, NULL, NULL);
	GiveGraphicsBack(graphics);
	GdipDisposeImageAttributes(attributes);
	return status == 0;
}

static uint32_t Argb(const TRIVERTEX *vertex)
{
	/* GDI writes the colour without blending it. */
	return 0xFF000000u | (uint32_t)(vertex->Red >> 8) << 16 | (uint32_t)(vertex->Green >> 8) << 8 | (uint32_t)(vertex->Blue >> 8);
}

/* Fills each rectangle from its upper-left vertex's colour to its lower-right one's: left to
 * right for mode 0, top to bottom for mode 1. */
int GdiGradientFill(void *hdc, const TRIVERTEX *vertices, uint32_t vertexCount, const GRADIENT_RECT *mesh, uint32_t meshCount, uint32_t mode)
{
	void *graphics, *brush;
	uint32_t i;
	int ok = mode <= 1;
	if (!ok)
		return 0;
	graphics = TakeGraphics(hdc);
	for (i = 0; i < meshCount && ok; i++) {
		const TRIVERTEX *first, *second;
		GpRect rect;
		if (mesh[i].UpperLeft >= vertexCount || mesh[i].LowerRight >= vertexCount) {
			ok = 0;
			break;
		}
		first = &vertices[mesh[i].UpperLeft];
		second = &vertices[mesh[i].LowerRight];
		rect = (GpRect){ first->x, first->y, second->x - first->x, second->y - first->y };
		if (rect.Width > 0 && rect.Height > 0) {
			ok = GdipCreateLineBrushFromRectI(&rect, Argb(first), Argb(second), (int)mode, WRAP_TILE_FLIP_XY, &brush) == 0;
			if (ok) {
				ok = GdipFillRectangleI(graphics, brush, rect.X, rect.Y, rect.Width, rect.Height) == 0;
				GdipDeleteBrush(brush);
			}
		}
	}
	GiveGraphicsBack(graphics);
	return ok;
}
