/*
 * Stand-in for the Windows DLLs that DalleRex.CommonLib calls, for Mono on Linux.
 * DalleRex.CommonLib.dll.config maps comctl32.dll, user32.dll, kernel32.dll and msvcr70.dll here.
 *
 * - comctl32 InitCommonControlsEx, kernel32 LoadLibraryEx / FreeLibrary and user32 SendMessage
 *   are a plain stand-in for the common controls' AVI player, which is a renderer: the calls
 *   succeed as they would on Windows, and nothing is drawn.
 * - msvcr70 _controlfp is a working replacement: it sets the processor's floating-point
 *   environment through <fenv.h> and returns the control word in the C runtime's encoding.
 */
#define _GNU_SOURCE
#include <fcntl.h>
#include <fenv.h>
#include <stdint.h>
#include <sys/stat.h>
#include <unistd.h>
#if defined(__i386__) || defined(__x86_64__)
#include <fpu_control.h>
#endif

#define ACM_OPEN 0x0464
#define ACM_PLAY 0x0465
#define ACM_STOP 0x0466

int InitCommonControlsEx(const void *icc)
{
	return icc != 0;
}

/* A module loaded as a data file: any non-zero handle will do, since nothing is read from it. */
int LoadLibraryEx(const char *file, int hFile, int flags)
{
	return file != 0 && *file != 0 ? 1 : 0;
}

int FreeLibrary(int module)
{
	return module != 0;
}

static int readable_file(const char *path)
{
	struct stat st;
	int fd = open(path, O_RDONLY);
	int ok = fd >= 0 && fstat(fd, &st) == 0 && S_ISREG(st.st_mode);
	if (fd >= 0)
		close(fd);
	return ok;
}

/* ACM_OPEN opens a clip by resource id from a loaded module (wParam), or from the file that
   lParam names; with neither it is the close form, which reports 0 as on Windows. */
int SendMessage(void *hwnd, int msg, int wParam, intptr_t lParam)
{
	switch (msg)
	{
	case ACM_OPEN:
		if (wParam != 0)
			return 1;
		return lParam != 0 && readable_file((const char *)lParam);
	case ACM_PLAY:
	case ACM_STOP:
		return 1;
	}
	return 0;
}

/* The C runtime's control word encoding, as FixFPU declares it. */
#define MCW_EM 0x0008001F
#define EM_DENORMAL 0x00080000
#define MCW_RC 0x00000300
#define MCW_PC 0x00030000
#define PC_24 0x00020000
#define PC_53 0x00010000

static const struct { unsigned int ms; int fe; } exceptions[] = {
	{ 0x10, FE_INVALID }, { 0x08, FE_DIVBYZERO }, { 0x04, FE_OVERFLOW },
	{ 0x02, FE_UNDERFLOW }, { 0x01, FE_INEXACT } };
static const struct { unsigned int ms; int fe; } roundings[] = {
	{ 0x000, FE_TONEAREST }, { 0x100, FE_DOWNWARD }, { 0x200, FE_UPWARD }, { 0x300, FE_TOWARDZERO } };
#define COUNT(a) (sizeof(a) / sizeof((a)[0]))

static unsigned int control_word(void)
{
	unsigned int word = EM_DENORMAL;	/* no denormal trap outside the x87 */
	int enabled = fegetexcept(), rounding = fegetround();
	unsigned int i;

	for (i = 0; i < COUNT(exceptions); i++)
		if (!(enabled & exceptions[i].fe))
			word |= exceptions[i].ms;	/* a set bit masks the exception */
	for (i = 0; i < COUNT(roundings); i++)
		if (rounding == roundings[i].fe)
			word |= roundings[i].ms;
#if defined(__i386__) || defined(__x86_64__)
	{
		fpu_control_t cw;
		_FPU_GETCW(cw);
		if (!(cw & _FPU_MASK_DM))
			word &= ~EM_DENORMAL;
		if ((cw & _FPU_EXTENDED) == _FPU_DOUBLE)
			word |= PC_53;
		else if ((cw & _FPU_EXTENDED) == _FPU_SINGLE)
			word |= PC_24;
	}
#endif
	return word;
}

unsigned int _controlfp(unsigned int value, unsigned int mask)
{
	unsigned int i;

	if (mask & MCW_RC)
		for (i = 0; i < COUNT(roundings); i++)
			if ((value & MCW_RC) == roundings[i].ms)
				fesetround(roundings[i].fe);
	for (i = 0; i < COUNT(exceptions); i++)
		if (mask & exceptions[i].ms)
		{
			if (value & exceptions[i].ms)
				fedisableexcept(exceptions[i].fe);
			else
				feenableexcept(exceptions[i].fe);
		}
#if defined(__i386__) || defined(__x86_64__)
	if (mask & (MCW_PC | EM_DENORMAL))
	{
		fpu_control_t cw;
		_FPU_GETCW(cw);
		if (mask & EM_DENORMAL)
			cw = (value & EM_DENORMAL) ? (cw | _FPU_MASK_DM) : (cw & ~_FPU_MASK_DM);
		if (mask & MCW_PC)
			cw = (cw & ~_FPU_EXTENDED) | ((value & MCW_PC) == PC_53 ? _FPU_DOUBLE
				: (value & MCW_PC) == PC_24 ? _FPU_SINGLE : _FPU_EXTENDED);
		_FPU_SETCW(cw);
	}
#endif
	return control_word();
}
