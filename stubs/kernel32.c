/* Stand-in for Windows, built as libkernel32.so beside the exe and preloaded with LD_PRELOAD:
   uname() reports release 10.0.19045 (Windows 10), which Mono reads as Environment.OSVersion.
   Mono's config maps kernel32.dll to the process's own symbols, where the preload puts
   IsProcessorFeaturePresent(): present, as on an x64 PC, but SSE3 (13) when NO_SSE3 is set. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>
#include <sys/utsname.h>

int uname(struct utsname *name) {
    int (*real)(struct utsname *) = (int (*)(struct utsname *))dlsym(RTLD_NEXT, "uname");
    int result = real(name);
    if (result == 0) {
        strcpy(name->release, "10.0.19045");
    }
    return result;
}

int IsProcessorFeaturePresent(unsigned feature) {
    return !(feature == 13 && getenv("NO_SSE3"));
}
