/*
 * Stand-in for the Windows desktop's user32.dll, for the Viewer under Mono on X11.
 * Mono looks for libuser32.so when the code imports "user32.dll". Only the three calls the
 * Viewer makes are here. Window handles are X window ids (as Mono's Graphics.FromHwnd takes them).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include <X11/Xlib.h>

typedef struct { int left, top, right, bottom; } RECT;

#define SPI_SETDESKWALLPAPER 20

static int ignore_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

/* Reads a window's attributes; 0 when there is no display or no such window. */
static int window_attributes(unsigned long hwnd, XWindowAttributes *attr)
{
	Display *d = XOpenDisplay(NULL);
	int ok;
	if (d == NULL)
		return 0;
	XSetErrorHandler(ignore_error);
	ok = XGetWindowAttributes(d, (Window)hwnd, attr);
	XCloseDisplay(d);
	return ok;
}

int IsWindowVisible(void *hWnd)
{
	XWindowAttributes attr;
	return window_attributes((unsigned long)hWnd, &attr) && attr.map_state == IsViewable;
}

int GetClientRect(void *hWnd, RECT *rect)
{
	XWindowAttributes attr;
	if (!window_attributes((unsigned long)hWnd, &attr))
		return 0;
	rect->left = rect->top = 0;
	rect->right = attr.width;
	rect->bottom = attr.height;
	return 1;
}

/* The desktop keeps the wallpaper file it is given: its path goes to ~/.sss-desktop/wallpaper. */
int SystemParametersInfo(int uAction, int uParam, const char *lpvParam, int fWinIni)
{
	char path[4096];
	const char *home = getenv("HOME");
	FILE *f;
	(void)uParam; (void)fWinIni;
	if (uAction != SPI_SETDESKWALLPAPER || lpvParam == NULL || home == NULL)
		return 0;
	snprintf(path, sizeof path, "%s/.sss-desktop", home);
	mkdir(path, 0755);
	snprintf(path, sizeof path, "%s/.sss-desktop/wallpaper", home);
	f = fopen(path, "w");
	if (f == NULL)
		return 0;
	fprintf(f, "%s\n", lpvParam);
	fclose(f);
	return 1;
}
