/*
 * Stand-in for Windows advapi32.dll (built as out/libadvapi32.so), for running under Mono on Linux.
 * There are no access tokens here: the calls behind IniFile.ExitSystem succeed without effect
 * (the machine is never shut down from here; user32's ExitWindowsEx refuses).
 */

/* The LUID of SeShutdownPrivilege (19), the one privilege the code looks up. */
int LookupPrivilegeValue(const char *lpSystemName, const char *lpName, unsigned int *lpLuid)
{
	lpLuid[0] = 19;
	lpLuid[1] = 0;
	return 1;
}

int OpenProcessToken(int ProcessHandle, unsigned int DesiredAccess, int *TokenHandle)
{
	*TokenHandle = 1;
	return 1;
}

int AdjustTokenPrivileges(int TokenHandle, int DisableAllPrivileges, void *NewState, int BufferLength,
	int PreviousState, int ReturnLength)
{
	return 1;
}
