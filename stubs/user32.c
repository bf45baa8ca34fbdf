/*
 * Stand-in for the Windows calls that HKeyUI makes (user32.dll, gdi32.dll), so that it runs
 * under Mono on Linux. App.config's dllmap sends the program's P/Invokes here; the build
 * compiles it into libuser32.so beside HKeyUI.exe.
 *
 * RegisterHotKey keeps a table and refuses a key pair that another registration holds;
 * UnregisterHotKey frees it. SendMessage returns 0: there is no Windows message queue here.
 * GetDC, ReleaseDC and GetDeviceCaps describe a 96-DPI screen.
 */
#include <stdint.h>

#define MAX_HOTKEYS 256
#define LOGPIXELSX 88

static struct
{
    intptr_t hwnd;
    int id;
    int modifiers;
    int vk;
    int used;
} hotkeys[MAX_HOTKEYS];

int RegisterHotKey(intptr_t hwnd, int id, int modifiers, int vk)
{
    int i, free_slot = -1;
    for (i = 0; i < MAX_HOTKEYS; i++)
    {
        if (hotkeys[i].used && hotkeys[i].modifiers == modifiers && hotkeys[i].vk == vk)
            return 0;
        if (!hotkeys[i].used && free_slot < 0)
            free_slot = i;
    }
    if (free_slot < 0)
        return 0;
    hotkeys[free_slot].hwnd = hwnd;
    hotkeys[free_slot].id = id;
    hotkeys[free_slot].modifiers = modifiers;
    hotkeys[free_slot].vk = vk;
    hotkeys[free_slot].used = 1;
    return 1;
}

int UnregisterHotKey(intptr_t hwnd, int id)
{
    int i;
    for (i = 0; i < MAX_HOTKEYS; i++)
    {
        if (hotkeys[i].used && hotkeys[i].hwnd == hwnd && hotkeys[i].id == id)
        {
            hotkeys[i].used = 0;
            return 1;
        }
    }
    return 0;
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
