/*
 * Stand-in for user32.dll's LoadString and MessageBeep, as MessageBoxEx.cs
 * calls them. Built as libuser32.so and mapped by the dllmap in src/App.config.
 * LoadString reads the button captions of the system's string table (IDs
 * 800-806) from this module only: the handle must be the one LoadLibrary of
 * the kernel32 stand-in gave for user32.dll.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stddef.h>

/* the system's string table: button captions by ID */
static const struct
{
    unsigned int id;
    const char *text;
} string_table[] =
{
    { 800, "OK" },
    { 801, "Cancel" },
    { 802, "&Abort" },
    { 803, "&Retry" },
    { 804, "&Ignore" },
    { 805, "&Yes" },
    { 806, "&No" },
};

/* true when hInstance is the handle of this module */
static int is_this_module(void *hInstance)
{
    Dl_info info;
    void *self;

    if (hInstance == NULL || !dladdr((void *)is_this_module, &info) || info.dli_fname == NULL)
        return 0;
    self = dlopen(info.dli_fname, RTLD_LAZY | RTLD_NOLOAD);
    if (self == NULL)
        return 0;
    dlclose(self);
    return self == hInstance;
}

/*
 * LoadString(hInstance, uID, lpBuffer, nBufferMax): copies the string with ID
 * uID into lpBuffer, at most nBufferMax - 1 characters and a terminating zero,
 * and returns the number of characters copied; 0 when the module has no such
 * string. The caller's CharSet.Auto is 8-bit text under Mono on Linux (UTF-8,
 * not UTF-16 as on Windows), so the characters are chars.
 */
int LoadString(void *hInstance, unsigned int uID, char *lpBuffer, int nBufferMax)
{
    size_t i;
    int n;
    const char *text = NULL;

    if (lpBuffer == NULL || nBufferMax <= 0)
        return 0;
    lpBuffer[0] = 0;
    if (!is_this_module(hInstance))
        return 0;

    for (i = 0; i < sizeof(string_table) / sizeof(string_table[0]); i++)
        if (string_table[i].id == uID)
            text = string_table[i].text;
    if (text == NULL)
        return 0;

    for (n = 0; text[n] && n < nBufferMax - 1; n++)
        lpBuffer[n] = text[n];
    lpBuffer[n] = 0;
    return n;
}

/* MessageBeep(uType): there is no sound device to beep on; succeeds. */
int MessageBeep(unsigned int uType)
{
    return 1;
}
