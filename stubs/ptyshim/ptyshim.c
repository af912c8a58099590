/* Stand-in for the serial cable's modem lines: an LD_PRELOAD shim that lets Mono's SerialPort open a pty.
   Modem-line ioctls that a pty refuses report success (TIOCMGET: DSR, CTS and CD set). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <unistd.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long req, ...)
{
    static int (*real)(int, unsigned long, ...);
    va_list ap;
    void *arg;
    va_start(ap, req);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real)
        real = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int rc = real(fd, req, arg);
    if (rc == -1 && (errno == ENOTTY || errno == EINVAL) &&
        (req == TIOCMBIS || req == TIOCMBIC || req == TIOCMSET || req == TIOCMGET))
    {
        char *name = ttyname(fd);
        if (name && strncmp(name, "/dev/pts/", 9) == 0)
        {
            if (req == TIOCMGET && arg)
                *(int *)arg = TIOCM_DSR | TIOCM_CTS | TIOCM_CD;
            errno = 0;
            return 0;
        }
    }
    return rc;
}
