/* Stand-in for ShellExecute of Windows's shell32, which JalsaVel's Common and FileManage call:
   the Windows shell is a host program, so this only prints the verb, file and parameters and
   answers 42 (success) for a file or folder that exists, 2 (file not found) else. Mono loads
   DllImport("shell32.dll") from libshell32.so beside the assembly. */
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

intptr_t ShellExecute(void *hwnd, const char *operation, const char *file, const char *parameters,
                      const char *directory, int show)
{
    printf("ShellExecute %s \"%s\" %s\n", operation ? operation : "", file ? file : "", parameters ? parameters : "");
    fflush(stdout);
    return file && access(file, F_OK) == 0 ? 42 : 2;
}
