/* Stand-in for the Delphi compiler library (dcc32250.dll / dcc64250.dll): the cache and init calls do nothing. */
int CompilerInit0(void) { return 0; }
int ClearUnitCache(void) { return 0; }
int ClearPackageCache(void) { return 0; }
