/* Plain stand-in for Windows' user32.dll, for running PlayerUI under Mono on Linux.
 * It holds only the functions that src/WinAPI.cs declares. Class and window styles are kept
 * per window handle and index and given back on Get; the calls that would act on a screen
 * (capture, moves, redraw, menus) succeed and do nothing else. Each call logs one line to stderr. */
#include <stdio.h>
#include <stdint.h>

#define MAX_STYLES 256

/* kind: 'C' for a class value, 'W' for a window value */
static struct { char kind; void *hwnd; int index; int value; } styles[MAX_STYLES];
static int count;

static int *style(char kind, void *hwnd, int index)
{
    for (int i = 0; i < count; i++)
        if (styles[i].kind == kind && styles[i].hwnd == hwnd && styles[i].index == index)
            return &styles[i].value;
    if (count == MAX_STYLES)
        count = 0;
    styles[count].kind = kind;
    styles[count].hwnd = hwnd;
    styles[count].index = index;
    styles[count].value = 0;
    return &styles[count++].value;
}

static int set_style(char kind, void *hwnd, int index, int value)
{
    int *p = style(kind, hwnd, index);
    int old = *p;
    *p = value;
    return old;
}

int SetClassLong(void *hwnd, int nIndex, int dwNewLong)
{
    fprintf(stderr, "user32: SetClassLong(%p, %d, %d)\n", hwnd, nIndex, dwNewLong);
    return set_style('C', hwnd, nIndex, dwNewLong);
}

int GetClassLong(void *hwnd, int nIndex)
{
    fprintf(stderr, "user32: GetClassLong(%p, %d)\n", hwnd, nIndex);
    return *style('C', hwnd, nIndex);
}

int ReleaseCapture(void)
{
    fprintf(stderr, "user32: ReleaseCapture()\n");
    return 1;
}

int SendMessage(void *hwnd, int wMsg, int wParam, int lParam)
{
    fprintf(stderr, "user32: SendMessage(%p, %d, %d, %d)\n", hwnd, wMsg, wParam, lParam);
    return 1;
}

int GetWindowLong(void *hWnd, int nIndex)
{
    fprintf(stderr, "user32: GetWindowLong(%p, %d)\n", hWnd, nIndex);
    return *style('W', hWnd, nIndex);
}

intptr_t SetWindowLong(void *hWnd, int nIndex, int dwNewLong)
{
    fprintf(stderr, "user32: SetWindowLong(%p, %d, %d)\n", hWnd, nIndex, dwNewLong);
    return set_style('W', hWnd, nIndex, dwNewLong);
}

int GetSystemMenu(int hwnd, int bRevert)
{
    fprintf(stderr, "user32: GetSystemMenu(%d, %d)\n", hwnd, bRevert);
    return hwnd;
}

int AppendMenu(int hMenu, int Flagsw, int IDNewItem, const char *lpNewItem)
{
    fprintf(stderr, "user32: AppendMenu(%d, %d, %d, %s)\n", hMenu, Flagsw, IDNewItem, lpNewItem ? lpNewItem : "(null)");
    return 1;
}
