/* Plain stand-in for the Windows desktop's user32.dll, which Linux lacks. Built into
   stubs/libuser32.so, where Mono's DllImport of "user32.dll" finds it; Windows builds use the
   real user32. Setting the wallpaper checks that the picture opens and prints its path. */
#include <stdio.h>

#define SPI_SETDESKWALLPAPER 20

int SystemParametersInfo(unsigned action, unsigned param, const char *value, unsigned flags)
{
    FILE *file;

    if (action != SPI_SETDESKWALLPAPER || (file = fopen(value, "rb")) == NULL)
        return 0;
    fclose(file);
    printf("desktop wallpaper: %s\n", value);
    fflush(stdout);
    return 1;
}
