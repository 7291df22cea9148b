/* Stand-in for the two user32.dll calls that frmMain imports, for running under Mono off Windows.
   There is no window manager to ask: no window is reported in front, and flashing does nothing. */
#include <stddef.h>

void *GetForegroundWindow(void)
{
    return NULL;
}

int FlashWindow(void *hwnd, int bInvert)
{
    (void)hwnd;
    (void)bInvert;
    return 0;
}
