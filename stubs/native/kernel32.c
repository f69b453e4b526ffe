/*
 * Stand-in for kernel32's LoadLibrary and FreeLibrary, as MessageBoxEx.cs calls
 * them to get and release the module handle of user32.dll. Built as
 * libkernel32.so and mapped by the dllmap in src/App.config.
 * The module named by the path (its last part, "user32.dll" ...) is loaded as
 * the stand-in lib<name>.so that lies beside this library; the handle is the
 * one dlopen gives, or NULL where there is no such module.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *lpFileName)
{
    Dl_info info;
    const char *name;
    const char *p;
    char dir[4096];
    char path[4096 + 256 + 8];
    char base[256];
    size_t n;

    if (lpFileName == NULL)
        return NULL;

    /* last part of the path, either separator */
    name = lpFileName;
    for (p = lpFileName; *p; p++)
        if (*p == '\\' || *p == '/')
            name = p + 1;

    /* module name in lower case, without ".dll" */
    for (n = 0; name[n] && n < sizeof(base) - 1; n++)
        base[n] = (char)tolower((unsigned char)name[n]);
    base[n] = '\0';
    if (n > 4 && strcmp(base + n - 4, ".dll") == 0)
        base[n - 4] = '\0';

    /* the folder of this library */
    if (!dladdr((void *)LoadLibrary, &info) || info.dli_fname == NULL)
        return NULL;
    snprintf(dir, sizeof(dir), "%s", info.dli_fname);
    p = strrchr(dir, '/');
    if (p != NULL)
        dir[p - dir] = '\0';
    else
        snprintf(dir, sizeof(dir), ".");

    snprintf(path, sizeof(path), "%s/lib%s.so", dir, base);
    return dlopen(path, RTLD_NOW);
}

/* releases a handle LoadLibrary gave; nonzero on success, as Windows' BOOL */
int FreeLibrary(void *hModule)
{
    return hModule != NULL && dlclose(hModule) == 0;
}
