/*
 * bzlocshim: a stand-in, for Mono on Linux, for two Windows DLLs that BzLocation
 * calls through P/Invoke:
 *   - PPZlib123.dll, a zlib build with the Windows z_stream layout (32-bit
 *     "unsigned long" fields). Calls are handed on to the system zlib
 *     (libz.so.1, loaded with dlopen), copying fields between the two layouts.
 *   - shell32.dll's SHGetFolderPath, for CSIDL_APPDATA only.
 * BzLocation.dll.config maps both DLL names to this library.
 */
#include <dlfcn.h>
#include <pwd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <unistd.h>

/* Keep zlib.h's prototypes out of the way of the exports of the same names. */
#define deflateInit_ zlib_deflateInit_
#define deflate zlib_deflate
#define deflateEnd zlib_deflateEnd
#define inflateInit_ zlib_inflateInit_
#define inflate zlib_inflate
#define inflateEnd zlib_inflateEnd
#include <zlib.h>
#undef deflateInit_
#undef deflate
#undef deflateEnd
#undef inflateInit_
#undef inflate
#undef inflateEnd

/* z_stream as laid out by the managed struct in Zip.cs (Windows layout). */
typedef struct {
	void *next_in;
	uint32_t avail_in, total_in;
	void *next_out;
	uint32_t avail_out, total_out;
	char *msg;
	z_stream *state;	/* the real zlib stream */
	void *zalloc, *zfree, *opaque;
	int32_t data_type;
	uint32_t adler, reserved;
} win_stream;

typedef int (*step_fn)(z_stream *, int);
typedef int (*end_fn)(z_stream *);

static int (*real_deflateInit_)(z_stream *, int, const char *, int);
static int (*real_inflateInit_)(z_stream *, const char *, int);
static step_fn real_deflate, real_inflate;
static end_fn real_deflateEnd, real_inflateEnd;
static int loaded;

__attribute__((constructor)) static void load_zlib(void)
{
	void *h = dlopen("libz.so.1", RTLD_NOW | RTLD_LOCAL);

	if (!h)
		return;
	real_deflateInit_ = (int (*)(z_stream *, int, const char *, int))dlsym(h, "deflateInit_");
	real_inflateInit_ = (int (*)(z_stream *, const char *, int))dlsym(h, "inflateInit_");
	real_deflate = (step_fn)dlsym(h, "deflate");
	real_inflate = (step_fn)dlsym(h, "inflate");
	real_deflateEnd = (end_fn)dlsym(h, "deflateEnd");
	real_inflateEnd = (end_fn)dlsym(h, "inflateEnd");
	loaded = real_deflateInit_ && real_inflateInit_ && real_deflate && real_inflate &&
		 real_deflateEnd && real_inflateEnd;
}

static int init(win_stream *ws, int deflating, int level, const char *version, int size)
{
	z_stream *zs;
	int ret;

	if (!ws || size != (int)sizeof(win_stream) || !loaded)
		return Z_VERSION_ERROR;
	ws->state = NULL;
	if (!(zs = calloc(1, sizeof(*zs))))	/* zalloc/zfree/opaque = Z_NULL */
		return Z_MEM_ERROR;
	ret = deflating ? real_deflateInit_(zs, level, version, (int)sizeof(z_stream))
			: real_inflateInit_(zs, version, (int)sizeof(z_stream));
	ws->msg = zs->msg;
	ws->total_in = ws->total_out = 0;
	ws->adler = (uint32_t)zs->adler;
	if (ret == Z_OK)
		ws->state = zs;
	else
		free(zs);
	return ret;
}

static int step(step_fn fn, win_stream *ws, int flush)
{
	z_stream *zs;
	int ret;

	if (!ws || !(zs = ws->state))
		return Z_STREAM_ERROR;
	zs->next_in = ws->next_in;
	zs->avail_in = ws->avail_in;
	zs->next_out = ws->next_out;
	zs->avail_out = ws->avail_out;
	ret = fn(zs, flush);
	ws->next_in = zs->next_in;
	ws->avail_in = zs->avail_in;
	ws->next_out = zs->next_out;
	ws->avail_out = zs->avail_out;
	ws->total_in = (uint32_t)zs->total_in;
	ws->total_out = (uint32_t)zs->total_out;
	ws->msg = zs->msg;
	ws->data_type = zs->data_type;
	ws->adler = (uint32_t)zs->adler;
	return ret;
}

static int end(end_fn fn, win_stream *ws)
{
	int ret;

	if (!ws || !ws->state)
		return Z_STREAM_ERROR;
	ret = fn(ws->state);
	free(ws->state), ws->state = NULL;
	return ret;
}

int deflateInit_(win_stream *ws, int level, const char *version, int stream_size)
{ return init(ws, 1, level, version, stream_size); }
int inflateInit_(win_stream *ws, const char *version, int stream_size)
{ return init(ws, 0, 0, version, stream_size); }
int deflate(win_stream *ws, int flush) { return step(real_deflate, ws, flush); }
int inflate(win_stream *ws, int flush) { return step(real_inflate, ws, flush); }
int deflateEnd(win_stream *ws) { return end(real_deflateEnd, ws); }
int inflateEnd(win_stream *ws) { return end(real_inflateEnd, ws); }

#define CSIDL_APPDATA 26
/*
 * Windows callers pass a MAX_PATH (260) buffer, but Mono marshals the caller's
 * StringBuilder(256) as a buffer of only capacity + 1 bytes, so write no more.
 */
#define PATH_BUF 257
#define HR(x) ((intptr_t)(int32_t)(x))

/* Writes the folder Mono's Environment.GetFolderPath(ApplicationData) gives. */
intptr_t SHGetFolderPath(void *hwnd, int folder, void *token, uint32_t flags, char *path)
{
	const char *base = getenv("XDG_CONFIG_HOME"), *suffix = "";
	struct passwd *pw;
	int n;

	(void)hwnd; (void)token; (void)flags;
	if (!path)
		return HR(0x80070057);			/* E_INVALIDARG */
	path[0] = '\0';
	if (folder != CSIDL_APPDATA)
		return HR(0x80070057);			/* E_INVALIDARG */
	if (!base || !*base) {
		base = getenv("HOME");
		if (!base && (pw = getpwuid(getuid())))
			base = pw->pw_dir;
		if (!base)
			return HR(0x80004005);		/* E_FAIL */
		suffix = "/.config";
	}
	n = snprintf(path, PATH_BUF, "%s%s", base, suffix);
	if (n < 0 || n >= PATH_BUF) {
		path[0] = '\0';
		return HR(0x8007007A);			/* ERROR_INSUFFICIENT_BUFFER */
	}
	return 0;
}
