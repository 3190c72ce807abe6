/*
 * Serves Tools API file reads from the in-memory PlatformFile text held by XProjectHost rather
 * than from disk. OpenFile and GetReader wrap a name in a FakeVirtualFile, which finds or
 * registers the file; its reader then hands out UTF-8 bytes from a running offset.
 */
namespace Branetec.Modeling.GenDocCLI.ProjectX {
    using System;
    using Borland.Studio.ToolsAPI;

    class FakeVirtualFileService : IOTAVirtualFileService {
        #region IOTAVirtualFileService Members

        IOTAVirtualFile IOTAVirtualFileService.OpenFile(string filename) {
            return new FakeVirtualFile(filename);
        }

        IOTAFileReader IOTAVirtualFileService.GetReader(string filename, int offset) {
            IOTAVirtualFile fvf = new FakeVirtualFile(filename);
            return fvf.GetReader(offset);
        }

        IOTAFileWriter IOTAVirtualFileService.GetWriter(string filename) {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }

    class FakeVirtualFile : IOTAVirtualFile {
        VFS.PlatformFile pf;

        internal FakeVirtualFile(string fileName) {
            pf = XProjectHost.GetFile(fileName);
            // A name unknown to the loaded projects is registered as an include file, so later
            // lookups of that name find it.
            if(pf == null)
                pf = XProjectHost.AddIncludeFile(fileName);
        }


        #region IOTAVirtualFile Members

        IOTAFileReader IOTAVirtualFile.GetReader(int offset) {
            return new FakeFileReader(pf, offset);
        }

        IOTAFileWriter IOTAVirtualFile.GetWriter() {
            throw new Exception("The method or operation is not implemented.");
        }

        void IOTAVirtualFile.Close() {
        }

        #endregion
    }

    class FakeFileReader : IOTAFileReader {
        int offset;
        byte[] all;

        internal FakeFileReader(VFS.PlatformFile file, int offset) {
            // The whole text is encoded once here, so this reader does not see later changes to
            // the file's Text.
            all = System.Text.Encoding.UTF8.GetBytes(file.Text);
            this.offset = offset;
        }
        #region IOTAFileReader Members

        byte[] IOTAFileReader.Read(int length, int padding) {
            // Padding is added only when the request reaches or passes the end. For example, with
            // 10 bytes, offset 6, length 4 and padding 2, the array is 6 long, 4 bytes are copied,
            // the last 2 stay zero, and offset becomes 10. A shorter read returns exactly length
            // bytes.
            bool beyondEnd = offset + length >= all.Length;
            byte[] ret = new byte[beyondEnd ? (all.Length - offset + padding) : length];
            int realLength = beyondEnd ? (ret.Length - padding) : ret.Length;
            Array.Copy(all, offset, ret, 0, realLength);
            offset += realLength;
            return ret;
        }

        void IOTAFileReader.Close() {
        }
        #endregion
    }
}
