/* Stand-in for the Windows CE device (coredll and its neighbours) for running SmartEndKey on
 * Linux under Mono. It is not Windows CE: it lets the project's code run on this machine, asks
 * this machine where it has the real thing (windows on $DISPLAY, processes in /proc) and never
 * acts on the machine itself. Only the functions the code imports are exported. */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <X11/Xlib.h>
#include <X11/Xatom.h>

typedef int BOOL;
typedef void *HANDLE;

/* ---- windows: the X windows on $DISPLAY ------------------------------------------------- */

static int ignore_x_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }

static Display *open_display(void)
{
    XSetErrorHandler(ignore_x_error);
    return XOpenDisplay(NULL);
}

static int window_exists(Display *d, Window w)
{
    XWindowAttributes a;
    return w != 0 && XGetWindowAttributes(d, w, &a);
}

/* The ancestor of w that is a child of the root window (the window manager's frame, if any). */
static Window top_level(Display *d, Window w, Window *managed)
{
    Atom wm_state = XInternAtom(d, "WM_STATE", False);
    *managed = 0;
    for (;;) {
        Window root, parent, *children = NULL;
        unsigned int n;
        Atom type; int format; unsigned long items, after; unsigned char *prop = NULL;
        if (XGetWindowProperty(d, w, wm_state, 0, 2, False, AnyPropertyType, &type, &format,
                               &items, &after, &prop) == Success && type != None && !*managed)
            *managed = w;
        if (prop) XFree(prop);
        if (!XQueryTree(d, w, &root, &parent, &children, &n)) return 0;
        if (children) XFree(children);
        if (parent == root || parent == 0) { if (!*managed) *managed = w; return w; }
        w = parent;
    }
}

/* Windows CE handles here are X window ids. The caller may OR the handle with 1; a Mono form's
 * client window follows its whole window, so the even id leads to the same top-level window. */
static Window window_of(Display *d, HANDLE hwnd)
{
    Window w = (Window)(uintptr_t)hwnd;
    if (window_exists(d, w & ~(Window)1)) return w & ~(Window)1;
    return window_exists(d, w) ? w : 0;
}

BOOL SetForegroundWindow(HANDLE hwnd)
{
    Display *d = open_display();
    if (!d) return 0;
    Window w = window_of(d, hwnd), managed = 0, top = 0;
    if (w) top = top_level(d, w, &managed);
    if (top) {
        XEvent e;
        memset(&e, 0, sizeof e);
        e.xclient.type = ClientMessage;
        e.xclient.window = managed;
        e.xclient.message_type = XInternAtom(d, "_NET_ACTIVE_WINDOW", False);
        e.xclient.format = 32;
        e.xclient.data.l[0] = 2;
        e.xclient.data.l[1] = CurrentTime;
        XSendEvent(d, DefaultRootWindow(d), False,
                   SubstructureRedirectMask | SubstructureNotifyMask, &e);
        XMapRaised(d, top);
        XSetInputFocus(d, managed, RevertToParent, CurrentTime);
        XSync(d, False);
    }
    XCloseDisplay(d);
    return top != 0;
}
