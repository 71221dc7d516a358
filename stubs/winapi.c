/* Stand-in for the Windows API that src/NativeMethods.cs declares, for Linux only; on Windows the
   real kernel32.dll and user32.dll are used. Built as libkernel32.dll.so and libuser32.dll.so. */
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <unistd.h>

/* Like Windows for PROCESS_QUERY_INFORMATION: a handle when the process's image can be read, else NULL. */
void *OpenProcess(unsigned int access, int inherit, int pid)
{
	char link[32], image[PATH_MAX];
	snprintf(link, sizeof link, "/proc/%d/exe", pid);
	return readlink(link, image, sizeof image) > 0 ? (void *)(intptr_t)pid : NULL;
}

/* The handle above holds nothing, so closing it releases nothing. */
int CloseHandle(void *handle) { return 1; }

/* There are no windows here: these change nothing. */
int IsZoomed(void *hWnd) { return 0; }
int ShowWindow(void *hWnd, int nCmdShow) { return 0; }
int SetForegroundWindow(void *hWnd) { return 0; }
