/* Host stand-in for putty.exe and Proxifier.exe: a program that writes its arguments to
   "<its own path>.args", where a run can read them, and stays running until it is killed. */
#include <stdio.h>
#include <unistd.h>

int main(int argc, char **argv)
{
    char path[4096];
    ssize_t length = readlink("/proc/self/exe", path, sizeof path - 6);
    if (length > 0) {
        snprintf(path + length, 6, ".args");
        FILE *file = fopen(path, "w");
        for (int i = 1; file && i < argc; i++)
            fprintf(file, i > 1 ? " %s" : "%s", argv[i]);
        if (file)
            fclose(file);
    }
    for (;;)
        pause();
}
