/* Plain stand-in for Windows' kernel32, for running PlayerUI under Mono on Linux.
 * It holds only SetProcessWorkingSetSize, which src/WinAPI.cs declares: it logs one line to
 * stderr and succeeds; Linux trims no working set on request. */
#include <stdio.h>

int SetProcessWorkingSetSize(int hProcess, int dwMinimumWorkingSetSize, int dwMaximumWorkingSetSize)
{
    fprintf(stderr, "kernel32: SetProcessWorkingSetSize(%d, %d, %d)\n", hProcess, dwMinimumWorkingSetSize, dwMaximumWorkingSetSize);
    return 1;
}
