/* Stand-in for the Windows window/desktop entry points that cMessageBox calls (dwmapi, user32,
   shell32), for Mono on Linux. There is no desktop composition, beep or icon library here: the
   calls do nothing and report "off" / "not done". (ReleaseCapture, SendMessage, AnimateWindow are
   in asp_win32.c.) */
#include <stdint.h>

#define DWM_E_COMPOSITIONDISABLED ((int32_t)0x80263001)

/* Composition is off: *pfEnabled = FALSE, S_OK. */
int32_t DwmIsCompositionEnabled(int32_t *pfEnabled)
{
    if (pfEnabled) *pfEnabled = 0;
    return 0;
}

int32_t DwmExtendFrameIntoClientArea(void *hwnd, void *margins) { return DWM_E_COMPOSITIONDISABLED; }

int32_t DwmSetWindowAttribute(void *hwnd, int32_t attr, void *value, int32_t size) { return DWM_E_COMPOSITIONDISABLED; }

/* No sound played: FALSE. */
int32_t MessageBeep(uint32_t type) { return 0; }

/* No icons extracted: 0. */
uint32_t ExtractIconEx(const char *file, int32_t index, void **large, void **small, uint32_t count) { return 0; }
