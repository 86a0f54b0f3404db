/*
 * Holds two C++ texts, a source file and the ExtDepend.h header it includes. Together they define
 * memmove, memset, byte-copy and byte-fill helpers, _fltused and _purecall, so that a module DLL
 * built with /NODEFAULTLIB still links without the default C runtime.
 */
namespace Privalix.TwinCAT.XAE.Vsx.FenraVik.SafetyTransformation.Templating
{
    public class ExtDependCppTemplate
    {
        /// <summary>
        /// memmove copies from the end when the source lies below the destination, which keeps
        /// overlapping ranges intact. With src at p, dest at p+1 and n of 3, it copies p+2 to p+3,
        /// then p+1 to p+2, then p to p+1. selectany lets duplicate _fltused definitions merge at
        /// link time. Doubled quotes in the literal become single quotes in the output.
        /// </summary>
        public static string FileContent { get { return @"//////////////////////////////////////////////////////////////////////////////
// Resolve external dependencies being unresolved due to /NODEFAULTLIB flag.
//
// These functions are workarounds for the default linked library functions
// missing due to the need to create module DLLs without /IMPORTS dependencies.
// If you get more linker errors, put function definitons here, if possible.
//////////////////////////////////////////////////////////////////////////////

#include ""ExtDepend.h""

extern ""C"" __declspec(selectany) int _fltused=1;

extern ""C"" __declspec(dllexport) void * memmove(void *dest, const void *src, size_t n)
{
    unsigned char *dp = (unsigned char*)dest;
    const unsigned char *sp = (const unsigned char*)src;
    if (sp < dp)
        for (dp += n, sp += n; n--;)
            *--dp = *--sp;
    else
        while(n--)
            *dp++ = *sp++;
    return dest;
}

void * __memcpy(void *dest, const void *src, size_t n)
{
    unsigned char *dp = (unsigned char*)dest;
    const unsigned char *sp = (const unsigned char*)src;
    while(n--)
        *dp++ = *sp++;
    return dest;
}

void * __memset(void *src, int c, size_t n)
{
    unsigned char *dp = (unsigned char*)src;
    while(n--)
        *dp++ = (unsigned char)c;
    return src;
}

extern ""C"" void * __cdecl memset(void *src, int c, size_t n)
{
    return __memset(src, c, n);
}

// Run-time error handler invoked by compiler when pure virtual functions are called
        extern ""C"" int __cdecl _purecall() 
{
    // Just to satisfy the linker, should not be called anyway as this cannot
    // happen due to user-defined application code.
    return 0;
}
        "; } }
    }
    public class ExtDependHTemplate
    {
        public static string FileContent { get { return @"//////////////////////////////////////////////////////////////////////////////
// Resolve external dependencies being unresolved due to /NODEFAULTLIB flag.
//
// These functions are workarounds for the default linked library functions
// missing due to the need to create module DLLs without /IMPORTS dependencies.
// If you get more linker errors, put function definitons here, if possible.
//////////////////////////////////////////////////////////////////////////////
#pragma once

void * __memcpy(void *dest, const void *src, size_t n);
void * __memset(void *src, int c, size_t n);

extern ""C"" void * __cdecl memset(void *src, int c, size_t n);
#pragma function(memset)
void* __cdecl memset(void* src, int c, size_t n);

                "; } }
    }
}
