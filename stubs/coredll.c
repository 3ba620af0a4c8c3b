/*
 * Stand-in for coredll.dll, the device's OS library, built into libcoredll.so beside
 * LorvoTix.exe, where Mono finds it for "coredll.dll".
 *
 * CreateEvent/CloseHandle: a named event is a lock (flock) on a file in the temporary folder
 * whose name is derived from the event's name, so it is held across processes; a second
 * CreateEvent of a held name leaves errno at ERROR_ALREADY_EXISTS.
 *
 * BitBlt: under Mono an HDC from Graphics.GetHdc() is libgdiplus's graphics itself, whose head
 * is an int followed by its cairo_t*. The source's cairo target is painted onto the
 * destination; the caller releases both handles with ReleaseHdc.
 */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/file.h>
#include <unistd.h>

#define ERROR_ALREADY_EXISTS 183

/* cairo (libcairo.so.2), declared by hand. */
typedef struct _cairo cairo_t;
typedef struct _cairo_surface cairo_surface_t;
#define CAIRO_OPERATOR_SOURCE 1
extern cairo_surface_t *cairo_get_target(cairo_t *cr);
extern void cairo_surface_flush(cairo_surface_t *surface);
extern void cairo_save(cairo_t *cr);
extern void cairo_restore(cairo_t *cr);
extern void cairo_identity_matrix(cairo_t *cr);
extern void cairo_reset_clip(cairo_t *cr);
extern void cairo_set_operator(cairo_t *cr, int op);
extern void cairo_set_source_surface(cairo_t *cr, cairo_surface_t *surface, double x, double y);
extern void cairo_rectangle(cairo_t *cr, double x, double y, double width, double height);
extern void cairo_fill(cairo_t *cr);

struct gdip_graphics_head {
    int backend;
    cairo_t *ct;
};

void *CreateEvent(void *attributes, int manual_reset, int initial_state, const char *name)
{
    char path[4096];
    const char *tmp = getenv("TMPDIR");
    uint64_t hash = 1469598103934665603ULL;
    const char *c;
    int fd;

    for (c = name ? name : ""; *c; c++)
        hash = (hash ^ (unsigned char)*c) * 1099511628211ULL;
    snprintf(path, sizeof path, "%s/coredll-event-%016llx.lock", tmp && *tmp ? tmp : "/tmp",
             (unsigned long long)hash);

    fd = open(path, O_RDWR | O_CREAT, 0666);
    if (fd < 0)
        return NULL;
    if (flock(fd, LOCK_EX | LOCK_NB) != 0) {
        errno = ERROR_ALREADY_EXISTS;
        return (void *)(intptr_t)(fd + 1);
    }
    errno = 0;
    return (void *)(intptr_t)(fd + 1);
}

int CloseHandle(void *handle)
{
    if (handle == NULL)
        return 0;
    return close((int)(intptr_t)handle - 1) == 0;
}

int BitBlt(void *hdcDest, int nXDest, int nYDest, int nWidth, int nHeight,
           void *hdcSrc, int nXSrc, int nYSrc, int dwRop)
{
    cairo_t *dest = ((struct gdip_graphics_head *)hdcDest)->ct;
    cairo_t *src = ((struct gdip_graphics_head *)hdcSrc)->ct;
    cairo_surface_t *source = cairo_get_target(src);

    (void)dwRop; /* SRCCOPY is the only operation the program asks for */
    cairo_surface_flush(source);
    cairo_save(dest);
    cairo_identity_matrix(dest);
    cairo_reset_clip(dest);
    cairo_set_operator(dest, CAIRO_OPERATOR_SOURCE);
    cairo_set_source_surface(dest, source, nXDest - nXSrc, nYDest - nYSrc);
    cairo_rectangle(dest, nXDest, nYDest, nWidth, nHeight);
    cairo_fill(dest);
    cairo_restore(dest);
    cairo_surface_flush(cairo_get_target(dest));
    return 1;
}
