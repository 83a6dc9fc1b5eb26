/* Stand-in for wintrust.dll (Windows): no Authenticode trust store here, so WinVerifyTrust
   answers every file as not trusted with TRUST_E_NOSIGNATURE. */
#include <stdint.h>

#define TRUST_E_NOSIGNATURE 0x800B0100u

uint32_t WinVerifyTrust(void *hWnd, void *pgActionID, void *pWinTrustData)
{
    return TRUST_E_NOSIGNATURE;
}
