/* Mono on Linux only: a plain stand-in of the Windows window-manager calls (user32.dll) that the
   program makes on its own windows (show without focus, keep on top, DPI awareness, window text,
   icons). GetDpiForWindow is left out: the program falls back to 96 dpi when it is missing, as on
   older Windows. Under Mono the windows are managed by Mono's WinForms, so these calls change nothing and
   report no window: false, 0 or null. On Windows the real user32.dll is used.
   Built by .ci/run: gcc -shared -fPIC -o bin/libuser32.so stubs/Native/user32.c */
#include <stddef.h>

int ShowWindow(void *hwnd, int cmd) { return 0; }
int SetWindowPos(int hwnd, int after, int x, int y, int cx, int cy, unsigned flags) { return 0; }
long long SendMessage(void *hwnd, unsigned msg, void *wparam, void *lparam) { return 0; }
int SendMessageA(void *hwnd, unsigned msg, unsigned wparam, int lparam) { return 0; }
int SetProcessDPIAware(void) { return 0; }
void *WindowFromHandle(void *hwnd) { return NULL; }
int PrintWindow(void *hwnd, void *hdc, int flags) { return 0; }
int IsWindow(void *hwnd) { return 0; }
int GetWindowTextLength(void *hwnd) { return 0; }
int GetWindowText(void *hwnd, void *text, int max) { return 0; }
void *GetActiveWindow(void) { return NULL; }
int DestroyIcon(void *icon) { return 0; }
void *CopyIcon(void *icon) { return NULL; }
