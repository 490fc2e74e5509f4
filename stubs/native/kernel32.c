/* Stand-in for the two Windows kernel32 calls CyriVel makes (ComUtilV1.FindComs checks for the FTDI driver with
   LoadLibrary/FreeLibrary); mapped to this library by the dllmap in src/App.config, it loads with dlopen/dlclose. */
#include <dlfcn.h>

void *LoadLibrary(const char *dllToLoad)
{
    return dlopen(dllToLoad, RTLD_LAZY);
}

int FreeLibrary(void *hModule)
{
    return hModule != 0 && dlclose(hModule) == 0;
}
