/*
 * Stand-in for the control toolkit "cmct14.dll" (its internal icon bitmaps), which can't be had
 * here. Built by gcc into libcmct14.so, which Mono loads for DllImport "cmct14.dll". Painting
 * draws nothing: it reads the rectangle that it is given and writes each call that it receives
 * as one line to stderr.
 */
#include <stdio.h>

#define BITMAP_COUNT 40

typedef struct { int left, top, right, bottom; } RECT;

static int openJobs;

unsigned int CtlGetInternalBitmapCount(void)
{
  fprintf(stderr, "CtlGetInternalBitmapCount() = %d\n", BITMAP_COUNT);
  return BITMAP_COUNT;
}

void CtlPaintPushButtonBMP(void *hdc, int bitmap, int state, const RECT *rc, int center)
{
  fprintf(stderr, "CtlPaintPushButtonBMP(%p, %d, %d, {%d, %d, %d, %d}, %d)\n", hdc, bitmap, state,
          rc->left, rc->top, rc->right, rc->bottom, center);
}

void CtlJobOpen(void)
{
  fprintf(stderr, "CtlJobOpen() open jobs: %d\n", ++openJobs);
}

void CtlJobClose(void)
{
  fprintf(stderr, "CtlJobClose() open jobs: %d\n", --openJobs);
}
