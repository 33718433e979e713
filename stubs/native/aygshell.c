/*
 * Stand-in for aygshell.dll, the Windows Mobile shell library, with the sound calls G-Watch makes
 * through DllImport; built as libaygshell.so beside GWatch.exe. This machine has no sound device
 * here: each call writes one line naming it, and the file, to stderr and succeeds at once.
 */
#include <stdio.h>

unsigned SndPlaySync(const char *file, unsigned flags)
{
    fprintf(stderr, "aygshell: SndPlaySync(%s)\n", file ? file : "");
    return 0;
}

unsigned SndStop(int scope, void *sound)
{
    fprintf(stderr, "aygshell: SndStop()\n");
    return 0;
}
