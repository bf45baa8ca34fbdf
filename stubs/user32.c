/*
 * Stand-in for the Windows calls that HKeyUI makes (user32.dll, gdi32.dll), so that it runs
 * under Mono on Linux. App.config's dllmap sends the program's P/Invokes here; the build
 * compiles it into libuser32.so beside HKeyUI.exe.
 *
 * RegisterHotKey keeps a table and refuses a key pair that another registration holds;
 * UnregisterHotKey frees it. Under X11 ($DISPLAY) a registered pair is also grabbed on the root
 * window, and a press of it posts WM_HOTKEY (wParam = the ID) to the registering window as the
 * ClientMessage that Mono's X11 driver takes for a posted message; without a display only the
 * table is kept. SendMessage returns 0: there is no Windows message queue here.
 * GetDC, ReleaseDC and GetDeviceCaps describe a 96-DPI screen.
 */
#include <stdint.h>
#include <pthread.h>
#include <X11/Xlib.h>
#include <X11/keysym.h>

#define MAX_HOTKEYS 256
#define LOGPIXELSX 88
#define WM_HOTKEY 786
#define VK_F1 0x70
#define MOD_ALT 1
#define MOD_CONTROL 2
#define MOD_SHIFT 4

static struct
{
    intptr_t hwnd;
    int id;
    int modifiers;
    int vk;
    int used;
} hotkeys[MAX_HOTKEYS];

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy;
static int display_tried;

static unsigned int x_modifiers(int modifiers)
{
    return (modifiers & MOD_ALT ? Mod1Mask : 0) | (modifiers & MOD_CONTROL ? ControlMask : 0) |
        (modifiers & MOD_SHIFT ? ShiftMask : 0);
}

static KeyCode x_keycode(int vk)
{
    return XKeysymToKeycode(dpy, XK_F1 + vk - VK_F1);
}

/* Grabs (or ungrabs) the pair, whatever Caps Lock and Num Lock are. */
static void grab(int modifiers, int vk, int on)
{
    static const unsigned int locks[] = { 0, LockMask, Mod2Mask, LockMask | Mod2Mask };
    unsigned int i;
    for (i = 0; i < sizeof locks / sizeof locks[0]; i++)
    {
        if (on)
            XGrabKey(dpy, x_keycode(vk), x_modifiers(modifiers) | locks[i], DefaultRootWindow(dpy),
                False, GrabModeAsync, GrabModeAsync);
        else
            XUngrabKey(dpy, x_keycode(vk), x_modifiers(modifiers) | locks[i], DefaultRootWindow(dpy));
    }
    XFlush(dpy);
}

static void post_hotkey(intptr_t hwnd, int id)
{
    XEvent ev = { 0 };
    ev.xclient.type = ClientMessage;
    ev.xclient.window = (Window)hwnd;
    ev.xclient.message_type = XInternAtom(dpy, "_SWF_PostMessageAtom", False);
    ev.xclient.format = 32;
    ev.xclient.data.l[0] = hwnd;
    ev.xclient.data.l[1] = WM_HOTKEY;
    ev.xclient.data.l[2] = id;
    ev.xclient.data.l[3] = 0;
    XSendEvent(dpy, (Window)hwnd, False, NoEventMask, &ev);
    XFlush(dpy);
}

static void *watch_keys(void *unused)
{
    XEvent ev;
    int i;
    for (;;)
    {
        XNextEvent(dpy, &ev);
        if (ev.type != KeyPress)
            continue;
        pthread_mutex_lock(&lock);
        for (i = 0; i < MAX_HOTKEYS; i++)
        {
            if (hotkeys[i].used && ev.xkey.keycode == x_keycode(hotkeys[i].vk) &&
                (ev.xkey.state & (ShiftMask | ControlMask | Mod1Mask)) == x_modifiers(hotkeys[i].modifiers))
            {
                post_hotkey(hotkeys[i].hwnd, hotkeys[i].id);
                break;
            }
        }
        pthread_mutex_unlock(&lock);
    }
    return unused;
}

/* The stand-in's own connection to the display, and its key thread, on the first registration. */
static void open_display(void)
{
    pthread_t thread;
    if (display_tried)
        return;
    display_tried = 1;
    XInitThreads();
    dpy = XOpenDisplay(NULL);
    if (dpy && pthread_create(&thread, NULL, watch_keys, NULL) == 0)
        pthread_detach(thread);
}

int RegisterHotKey(intptr_t hwnd, int id, int modifiers, int vk)
{
    int i, free_slot = -1;
    pthread_mutex_lock(&lock);
    open_display();
    for (i = 0; i < MAX_HOTKEYS; i++)
    {
        if (hotkeys[i].used && hotkeys[i].modifiers == modifiers && hotkeys[i].vk == vk)
        {
            pthread_mutex_unlock(&lock);
            return 0;
        }
        if (!hotkeys[i].used && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0)
    {
        pthread_mutex_unlock(&lock);
        return 0;
    }
    hotkeys[free_slot].hwnd = hwnd;
    hotkeys[free_slot].id = id;
    hotkeys[free_slot].modifiers = modifiers;
    hotkeys[free_slot].vk = vk;
    hotkeys[free_slot].used = 1;
    if (dpy)
        grab(modifiers, vk, 1);
    pthread_mutex_unlock(&lock);
    return 1;
}

int UnregisterHotKey(intptr_t hwnd, int id)
{
    int i, found = 0;
    pthread_mutex_lock(&lock);
    for (i = 0; i < MAX_HOTKEYS; i++)
    {
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id)
        {
            hotkeys[i].used = 0;
            if (dpy)
                grab(hotkeys[i].modifiers, hotkeys[i].vk, 0);
            found = 1;
            break;
        }
    }
    pthread_mutex_unlock(&lock);
    return found;
}

intptr_t SendMessage(intptr_t hwnd, int msg, intptr_t wparam, intptr_t lparam)
{
    return 0;
}

int GetDC(int hwnd)
{
    return 1;
}

int ReleaseDC(int hwnd, int hdc)
{
    return 1;
}

int GetDeviceCaps(int hdc, int index)
{
    return index == LOGPIXELSX ? 96 : 0;
}
