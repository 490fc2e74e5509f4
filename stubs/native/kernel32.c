/* Stand-in for the two Windows kernel32 calls CyriVel makes (ComUtilV1.FindComs checks for the FTDI driver with
   LoadLibrary/FreeLibrary); mapped to this library by the dllmap in src/App.config. As LoadLibrary does, a plain
   name is looked for first in the program's folder (where this library lies), then by the system's search. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <string.h>

void *LoadLibrary(const char *dllToLoad)
{
    Dl_info info;
    char path[4096];
    const char *slash;
    void *h;

    if (!strchr(dllToLoad, '/') && dladdr((void *)LoadLibrary, &info) && info.dli_fname &&
        (slash = strrchr(info.dli_fname, '/')) != NULL)
    {
        snprintf(path, sizeof path, "%.*s/%s", (int)(slash - info.dli_fname), info.dli_fname, dllToLoad);
        if ((h = dlopen(path, RTLD_LAZY)) != NULL)
            return h;
    }
    return dlopen(dllToLoad, RTLD_LAZY);
}

int FreeLibrary(void *hModule)
{
    return hModule != 0 && dlclose(hModule) == 0;
}
