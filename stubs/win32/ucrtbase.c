/*
 * Stand-in for the Windows C runtime ucrtbase.dll (built as out/libucrtbase.so), for running under
 * Mono on Linux. _putenv_s sets the variable in this process's environment, which Mono's
 * Environment and the native stand-ins read; an empty value removes it, as on Windows.
 */
#include <errno.h>
#include <stdlib.h>

int _putenv_s(const char *name, const char *value)
{
	if (!name || !value)
		return EINVAL;
	return (*value ? setenv(name, value, 1) : unsetenv(name)) ? errno : 0;
}
