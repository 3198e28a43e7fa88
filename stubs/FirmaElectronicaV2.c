/* Stand-in for the signing app, FirmaElectronicaV2.exe: a native program, so that the process is
   named after its program file, that stays running until it is ended. */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
}
