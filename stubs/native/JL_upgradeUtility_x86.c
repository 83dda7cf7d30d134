/*
 * Stand-in for the vendor's native upgrade library JL_upgradeUtility_x86.dll, which these
 * machines lack. It flashes nothing: it reads the whole firmware file and reports whether there
 * was firmware to write.
 */
#include <stdio.h>

#define JL_ERROR_OPEN_FAILED (-1)
#define JL_ERROR_EMPTY_FILE (-2)

/* 0 for a non-empty firmware file; a negative code when it can't be opened or is empty. */
int JL_Upgrade(const char *devicePath, const char *ufwPath)
{
    char buffer[4096];
    size_t read;
    long total = 0;
    FILE *file = fopen(ufwPath, "rb");

    (void)devicePath;
    if (file == NULL)
        return JL_ERROR_OPEN_FAILED;
    while ((read = fread(buffer, 1, sizeof buffer, file)) > 0)
        total += (long)read;
    fclose(file);
    return total > 0 ? 0 : JL_ERROR_EMPTY_FILE;
}
