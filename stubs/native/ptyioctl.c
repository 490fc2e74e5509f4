/* Stand-in for a serial port's modem lines on a pseudo-terminal: Mono's SerialPort.Open sets DTR/RTS with the
   TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC ioctls, which a pty refuses (ENOTTY). Preloaded (LD_PRELOAD, stubs/run.sh),
   this lets those four succeed on a pty, so Com_RS232 opens the socat bridge of a stand-in device. A bit rate
   outside the termios table (62500) is set as a custom divisor with TIOCGSERIAL/TIOCSSERIAL, which a USB serial
   adapter takes and a pty refuses: those succeed too, with the adapter's base clock. Every other ioctl goes to the
   C library's. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <string.h>
#include <linux/serial.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*next_ioctl)(int, unsigned long, void *);
    va_list ap;
    void *arg;
    int rc;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!next_ioctl)
        next_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    rc = next_ioctl(fd, request, arg);
    if (rc < 0 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC))
    {
        if (request == TIOCMGET)
            *(int *)arg = TIOCM_DTR | TIOCM_RTS;
        return 0;
    }
    if (rc < 0 && errno == ENOTTY && (request == TIOCGSERIAL || request == TIOCSSERIAL))
    {
        if (request == TIOCGSERIAL)
        {
            memset(arg, 0, sizeof(struct serial_struct));
            ((struct serial_struct *)arg)->baud_base = 24000000;
        }
        return 0;
    }
    return rc;
}
