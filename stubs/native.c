/* Stand-in for the phone's native coredll.dll and aygshell.dll: built with gcc into
 * libcoredll.so and libaygshell.so beside the exe. The screen answers a QVGA phone, 240 x 320;
 * the window, task bar, SIP and drawing calls succeed and draw nothing (the phone's renderer is
 * not rebuilt here). */
#include <stdint.h>

int GetSystemMetrics(int index) { return index == 0 ? 240 : index == 1 ? 320 : 0; }
void *FindWindow(const char *className, const char *windowName) { return 0; }
int ShowWindow(void *hwnd, int command) { return 1; }
int SipShowIM(int flag) { return 1; }
void *MoveWindow(void *hwnd, int x, int y, int w, int h, int repaint) { return (void *)1; }
uint32_t SHFullScreen(void *hwnd, uint32_t state) { return 1; }
int AlphaBlend(void *dest, int x, int y, int w, int h, void *src, int xs, int ys, int ws, int hs, uint32_t blend) { return 1; }
int BitBlt(void *dest, int x, int y, int w, int h, void *src, int xs, int ys, uint32_t rop) { return 1; }
int GradientFill(void *hdc, void *vertices, uint32_t nvertices, void *mesh, uint32_t nmesh, uint32_t mode) { return 1; }
