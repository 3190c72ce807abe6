namespace Branetec.Modeling.GenDocCLI {
    using System;
    using System.Runtime.InteropServices;
    using VFS;

    /// <summary>
    /// Field order and packing must match the native callback table exactly. Each delegate is
    /// marshalled as a function pointer, so inserting or moving a field shifts every later entry.
    /// The delegates must stay referenced while native code may call them, because the pointers do
    /// not keep them alive.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct Callbacks {
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_INT_ANSICHAR FileOpen;           //int    __fastcall (*FileOpen) (char** FName);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_INT_ANSICHAR FileCreate;         //int    __fastcall (*FileCreate) (char** FName);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_INT_ANSICHAR FileCreateV;        //int    __fastcall (*FileCreateV) (char** FName);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_INT_INT FileClose;               //int    __fastcall (*FileClose) (int handle);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_INT_INT FileFlush;               //long   __fastcall (*FileFlush) (int handle);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_LONG_INT_LONG_INT FileSeek;      //long   __fastcall (*FileSeek) (int handle, long foffset, int origin);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_READ FileRead;                   //int    __fastcall (*FileRead) (int handle, char* buffer, int count);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_READ FileWrite;                  //int    __fastcall (*FileWrite) (int handle, char* buffer, int count);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_FILENAMEDATE FileNameDate;       //long   __fastcall (*FileNameDate) (char* FName);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_FILESTATUS FileStatus;           //int    __fastcall (*FileStatus) (int handle, long* ftime, long* fsize);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_GETCURTIME GetCurTime;           //long   __fastcall (*GetCurTime) (void);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_MSG Msg;                         //void   __fastcall (*Msg) (int Kind, int ErrCode, const char* FName, long LNum, long CopCol, long ColNum, const char* Params);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_PROGRESS Progress;               //int    __fastcall (*Progress) (int Kind, const char* Name, long LineNum, long TotalLines);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_USERMEMGET UserMemGet;           //int    __fastcall (*UserMemGet) (void* Buf, void* UserSrc, long Size);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_USERMEMPUT UserMemPut;           //int    __fastcall (*UserMemPut) (void* UserDest, void* Buf, long Size);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_USERREGS UserRegisters;          //int* __fastcall (*UserRegisters) (void);
        /// <summary>
        /// Each DCC_DUMMY entry still fills one pointer slot of the table.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY StartFuncCall;             //int __fastcall (*StartFuncCall)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY DoneFuncCall;              //int __fastcall (*DoneFuncCall)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY CallFunction;              //int __fastcall (*CallFunction)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY ReserveStackSpace;         //int __fastcall (*ReserveStackSpace)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY ReleaseStackSpace;         //int __fastcall (*ReleaseStackSpace)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY GetRegisters;              //int __fastcall (*GetRegisters)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY SetRegisters;              //int __fastcall (*SetRegisters)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY GetPackageAddress;         //int __fastcall (*GetPackageAddress)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY ImplicitPackageBuild;      //int __fastcall (*ImplicitPackageBuild)(int);
        [MarshalAs(UnmanagedType.FunctionPtr)]
        public DCC_DUMMY MultilineMessage;          //int __fastcall (*MultilineMessage)(int);
    }

    /// <summary>
    /// The file name arrives as a null-terminated ANSI string.
    /// </summary>
    public delegate int DCC_INT_ANSICHAR([MarshalAs(UnmanagedType.LPStr)] string FileName);
    public delegate int DCC_INT_INT(int i1);
    /// <summary>
    /// C long is 32 bits on Windows, so the native long offset and result map to int.
    /// </summary>
    public delegate int DCC_LONG_INT_LONG_INT(int i1, int i2, int i3);
    /// <summary>
    /// SizeParamIndex 2 makes count the buffer's element count. [In][Out] copies the bytes both
    /// ways, which lets FileRead's callee fill the array and FileWrite's read it.
    /// </summary>
    public delegate int DCC_READ(int handle, [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] buffer, int count);
    public delegate long DCC_FILENAMEDATE([MarshalAs(UnmanagedType.LPStr)] string FileName);
    /// <summary>
    /// The callee writes time and size through these references.
    /// </summary>
    public delegate int DCC_FILESTATUS(int handle, ref int time, ref int size);
    public delegate long DCC_GETCURTIME();
    /// <summary>
    /// Both file name and message text arrive as ANSI strings; Line, StartCol and EndCol are
    /// 32-bit.
    /// </summary>
    public delegate void DCC_MSG(int Kind, int errIdx, [MarshalAs(UnmanagedType.LPStr)] string FileName, int Line, int StartCol, int EndCol, [MarshalAs(UnmanagedType.LPStr)] string Message);
    public delegate int DCC_PROGRESS(int Kind, [MarshalAs(UnmanagedType.LPStr)] string Name, int LineNum, int TotalLines);
    /// <summary>
    /// Size, at index 2, sets how many bytes are marshalled and copied back into Buf.
    /// </summary>
    public delegate int DCC_USERMEMGET([In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] Buf, IntPtr UserSrc, int Size);
    /// <summary>
    /// Size, at index 2, gives Buf's length.
    /// </summary>
    public delegate int DCC_USERMEMPUT(IntPtr UserDest, [In][Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] Buf, int Size);
    public delegate IntPtr DCC_USERREGS();
    public delegate int DCC_DUMMY();
}
