/*
 * Stand-in for Windows Shell32.dll (built as out/libShell32.so), for running under Mono on Linux.
 * Programs here carry no Windows icon resources: ExtractIconEx finds no icon.
 */

unsigned int ExtractIconEx(const char *lpszFile, int nIconIndex, void **phiconLarge, void **phiconSmall,
	unsigned int nIcons)
{
	return 0;
}

unsigned int ExtractIconExA(const char *, int, void **, void **, unsigned int) __attribute__((alias("ExtractIconEx")));
