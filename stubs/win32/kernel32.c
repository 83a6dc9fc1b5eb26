/* Stand-in for kernel32.dll (Windows): the entry points the project calls, for Mono on Linux.
   Build: every .c file in stubs/win32 goes into one libwin32stub.so (see Directory.Build.targets). */
#include <stdint.h>

/* Mono's embedding API, exported by the mono executable that loads this library. */
typedef struct _MonoObject MonoObject;
extern void *mono_get_corlib(void);
extern void *mono_domain_get(void);
extern void *mono_class_from_name(void *image, const char *name_space, const char *name);
extern void *mono_method_desc_new(const char *name, int include_namespace);
extern void *mono_method_desc_search_in_class(void *desc, void *klass);
extern void *mono_string_new(void *domain, const char *text);
extern MonoObject *mono_runtime_invoke(void *method, void *obj, void **params, MonoObject **exc);
extern void *mono_object_unbox(MonoObject *obj);

#define GENERIC_READ 0x80000000u
#define GENERIC_WRITE 0x40000000u
#define INVALID_HANDLE_VALUE ((intptr_t)-1)

/* CreateFile as declared with CharSet.Auto: Mono on Linux binds the plain name and passes UTF-8.
   Mono's file handles must come from Mono's own table for FileStream/SafeFileHandle to take them,
   so the file is opened through System.IO.MonoIO.Open. Win32 creation dispositions 1-5 and share
   bits equal FileMode and FileShare values; flags, attributes and templates are not used. */
intptr_t CreateFile(const char *lpFileName, uint32_t dwDesiredAccess, uint32_t dwShareMode, void *lpSecurityAttributes,
                    uint32_t dwCreationDisposition, uint32_t dwFlagsAndAttributes, void *hTemplateFile)
{
    static void *open_method;
    if (!open_method) {
        void *klass = mono_class_from_name(mono_get_corlib(), "System.IO", "MonoIO");
        open_method = mono_method_desc_search_in_class(mono_method_desc_new(
            "System.IO.MonoIO:Open(string,System.IO.FileMode,System.IO.FileAccess,System.IO.FileShare,System.IO.FileOptions,System.IO.MonoIOError&)", 1), klass);
    }
    int32_t mode = (int32_t)dwCreationDisposition;
    int32_t access = ((dwDesiredAccess & GENERIC_READ) ? 1 : 0) | ((dwDesiredAccess & GENERIC_WRITE) ? 2 : 0);
    int32_t share = (int32_t)(dwShareMode & 7);
    int32_t options = 0, error = 0;
    void *args[] = { mono_string_new(mono_domain_get(), lpFileName), &mode, &access, &share, &options, &error };
    MonoObject *exc = 0;
    MonoObject *result = mono_runtime_invoke(open_method, 0, args, &exc);
    return (exc || !result) ? INVALID_HANDLE_VALUE : *(intptr_t *)mono_object_unbox(result);
}

/* Handles here are Mono's own or pointers the caller owns: there is nothing to close. */
int CloseHandle(void *h) { return 1; }
