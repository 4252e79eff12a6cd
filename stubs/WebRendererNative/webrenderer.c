/* Stand-in for the web renderer's native library (WebRenderer_x64.dll), which can't be had.
   A session is a frame of width x height pixels, 3 bytes each in B,G,R order. JPEG pictures are
   decoded into it and regions of it encoded through libjpeg; bitmaps are drawn and rectangles
   moved in plain C. EvaluateInteroperability, the runtime licence check, refuses every key. */
#include <pthread.h>
#include <setjmp.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <jpeglib.h>

enum { WR_SUCCESS = 0, WR_ERR_SYSTEM = 1001, WR_ERR_NO_SESSION = 1002, WR_ERR_BUFFER = 1003, WR_BAD_PARAMS = 1004 };
#define MAX_SESSIONS 1024

typedef struct { int width, height; unsigned char *pixels; } frame;

static frame *sessions[MAX_SESSIONS];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

struct jpeg_failure { struct jpeg_error_mgr mgr; jmp_buf back; };

static void jpeg_fail(j_common_ptr cinfo)
{
    longjmp(((struct jpeg_failure *)cinfo->err)->back, 1);
}

static frame *find(int id)
{
    return id >= 0 && id < MAX_SESSIONS ? sessions[id] : NULL;
}

int wr_init(void) { return WR_SUCCESS; }
int wr_deinit(void) { return WR_SUCCESS; }

int wr_create_session(int *id, int width, int height, int bytes_per_pixel)
{
    if (width < 1 || height < 1 || bytes_per_pixel != 3)
        return WR_BAD_PARAMS;
    frame *f = malloc(sizeof *f);
    unsigned char *pixels = calloc((size_t)width * height, 3);
    if (!f || !pixels) {
        free(f);
        free(pixels);
        return WR_ERR_SYSTEM;
    }
    f->width = width;
    f->height = height;
    f->pixels = pixels;
    pthread_mutex_lock(&lock);
    int i = 0;
    while (i < MAX_SESSIONS && sessions[i])
        i++;
    if (i < MAX_SESSIONS)
        sessions[i] = f;
    pthread_mutex_unlock(&lock);
    if (i == MAX_SESSIONS) {
        free(pixels);
        free(f);
        return WR_ERR_SYSTEM;
    }
    *id = i;
    return WR_SUCCESS;
}

int wr_destroy_session(int id)
{
    pthread_mutex_lock(&lock);
    frame *f = find(id);
    if (f)
        sessions[id] = NULL;
    pthread_mutex_unlock(&lock);
    if (!f)
        return WR_ERR_NO_SESSION;
    free(f->pixels);
    free(f);
    return WR_SUCCESS;
}

/* Copies one row of w pixels to (x, y) of the frame, clipped to it. */
static void put_row(frame *f, const unsigned char *row, int x, int y, int w)
{
    if (y < 0 || y >= f->height)
        return;
    int from = x < 0 ? -x : 0;
    int to = x + w > f->width ? f->width - x : w;
    if (from < to)
        memcpy(f->pixels + ((size_t)y * f->width + x + from) * 3, row + from * 3, (size_t)(to - from) * 3);
}

int wr_draw_jpeg(int id, const unsigned char *data, int size, int x, int y, int *width, int *height)
{
    if (!data || size <= 0)
        return WR_BAD_PARAMS;
    pthread_mutex_lock(&lock);
    frame *f = find(id);
    if (!f) {
        pthread_mutex_unlock(&lock);
        return WR_ERR_NO_SESSION;
    }
    struct jpeg_decompress_struct cinfo;
    struct jpeg_failure err;
    unsigned char *volatile row = NULL;
    cinfo.err = jpeg_std_error(&err.mgr);
    err.mgr.error_exit = jpeg_fail;
    if (setjmp(err.back)) {
        jpeg_destroy_decompress(&cinfo);
        free(row);
        pthread_mutex_unlock(&lock);
        return WR_BAD_PARAMS;
    }
    jpeg_create_decompress(&cinfo);
    jpeg_mem_src(&cinfo, data, (unsigned long)size);
    jpeg_read_header(&cinfo, TRUE);
    cinfo.out_color_space = JCS_EXT_BGR;
    jpeg_start_decompress(&cinfo);
    row = malloc((size_t)cinfo.output_width * 3);
    while (row && cinfo.output_scanline < cinfo.output_height) {
        int line = (int)cinfo.output_scanline;
        JSAMPROW rows[1] = { row };
        jpeg_read_scanlines(&cinfo, rows, 1);
        put_row(f, row, x, y + line, (int)cinfo.output_width);
    }
    int result = row ? WR_SUCCESS : WR_ERR_SYSTEM;
    if (row)
        jpeg_finish_decompress(&cinfo);
    *width = (int)cinfo.output_width;
    *height = (int)cinfo.output_height;
    jpeg_destroy_decompress(&cinfo);
    free(row);
    pthread_mutex_unlock(&lock);
    return result;
}

int wr_encode_to_jpeg(int id, unsigned char *buffer, int capacity, int x, int y, int width, int height, int quality, int *size)
{
    pthread_mutex_lock(&lock);
    frame *f = find(id);
    if (!f) {
        pthread_mutex_unlock(&lock);
        return WR_ERR_NO_SESSION;
    }
    if (width < 1 || height < 1 || x < 0 || y < 0 || x + width > f->width || y + height > f->height) {
        pthread_mutex_unlock(&lock);
        return WR_BAD_PARAMS;
    }
    struct jpeg_compress_struct cinfo;
    struct jpeg_failure err;
    unsigned char *volatile out = NULL;
    unsigned long out_size = 0;
    cinfo.err = jpeg_std_error(&err.mgr);
    err.mgr.error_exit = jpeg_fail;
    if (setjmp(err.back)) {
        jpeg_destroy_compress(&cinfo);
        free(out);
        pthread_mutex_unlock(&lock);
        return WR_ERR_SYSTEM;
    }
    jpeg_create_compress(&cinfo);
    jpeg_mem_dest(&cinfo, (unsigned char **)&out, &out_size);
    cinfo.image_width = (JDIMENSION)width;
    cinfo.image_height = (JDIMENSION)height;
    cinfo.input_components = 3;
    cinfo.in_color_space = JCS_EXT_BGR;
    jpeg_set_defaults(&cinfo);
    /* Outside 1..100 (the original quality) libjpeg's default stays. */
    if (quality >= 1 && quality <= 100)
        jpeg_set_quality(&cinfo, quality, TRUE);
    jpeg_start_compress(&cinfo, TRUE);
    while (cinfo.next_scanline < cinfo.image_height) {
        JSAMPROW rows[1] = { f->pixels + (((size_t)y + cinfo.next_scanline) * f->width + x) * 3 };
        jpeg_write_scanlines(&cinfo, rows, 1);
    }
    jpeg_finish_compress(&cinfo);
    jpeg_destroy_compress(&cinfo);
    pthread_mutex_unlock(&lock);
    int result = WR_ERR_BUFFER;
    if (buffer && out_size <= (unsigned long)capacity) {
        memcpy(buffer, out, out_size);
        result = WR_SUCCESS;
    }
    *size = (int)out_size;
    free(out);
    return result;
}

/* Rows of 24-bit B,G,R pixels, each size / height bytes long (padded or not). */
int wr_draw_bmp(int id, const unsigned char *data, int size, int bytes_per_pixel, int x, int y, int width, int height)
{
    if (!data || bytes_per_pixel != 3 || width < 1 || height < 1 || size / height < width * 3)
        return WR_BAD_PARAMS;
    pthread_mutex_lock(&lock);
    frame *f = find(id);
    if (f)
        for (int j = 0; j < height; j++)
            put_row(f, data + (size_t)j * (size / height), x, y + j, width);
    pthread_mutex_unlock(&lock);
    return f ? WR_SUCCESS : WR_ERR_NO_SESSION;
}

/* Copies a rectangle within the frame; source and destination may overlap. Pixels whose source
   or destination lies outside the frame are left out. */
int wr_move_rect(int id, int x_from, int y_from, int x_to, int y_to, int width, int height)
{
    if (width < 0 || height < 0)
        return WR_BAD_PARAMS;
    pthread_mutex_lock(&lock);
    frame *f = find(id);
    if (!f) {
        pthread_mutex_unlock(&lock);
        return WR_ERR_NO_SESSION;
    }
    int left = 0, right = width;
    if (left < -x_from) left = -x_from;
    if (left < -x_to) left = -x_to;
    if (right > f->width - x_from) right = f->width - x_from;
    if (right > f->width - x_to) right = f->width - x_to;
    /* Rows are walked away from the destination, so each source row is read before it is overwritten. */
    for (int n = 0; left < right && n < height; n++) {
        int j = y_to > y_from ? height - 1 - n : n;
        if (y_from + j < 0 || y_from + j >= f->height || y_to + j < 0 || y_to + j >= f->height)
            continue;
        memmove(f->pixels + ((size_t)(y_to + j) * f->width + x_to + left) * 3,
                f->pixels + ((size_t)(y_from + j) * f->width + x_from + left) * 3, (size_t)(right - left) * 3);
    }
    pthread_mutex_unlock(&lock);
    return WR_SUCCESS;
}

/* The runtime licence check: no key is accepted here, so there is no interoperability id (0). */
int EvaluateInteroperability(const char *runtime_license)
{
    (void)runtime_license;
    return 0;
}
