// Stand-in for Torrimex's Win32 wrapper of CopyFileEx (kernel32), which copies a file and reports the
// progress to a callback. The copy is real (a stream copy in chunks, replacing the destination); the
// options the stand-in cannot honour are ignored.
using System;
using System.IO;

namespace Torrimex.Toolkit
{
    /// <summary>
    /// CopyFileEx options.
    /// </summary>
    [Flags]
    public enum CopyFileOptions
    {
        AllowDecryptedDestination = 0x8,
        ReplaceExisting = 0x10000
    }

    /// <summary>
    /// What a progress callback asks of the copy (PROGRESS_CONTINUE).
    /// </summary>
    public enum CopyFileCallbackAction
    {
        Continue = 0
    }

    /// <summary>
    /// Progress callback of FileRoutines.CopyFile.
    /// </summary>
    public delegate CopyFileCallbackAction CopyFileCallback(FileInfo source, FileInfo destination, object state, long totalFileSize, long totalBytesTransferred);

    public static class FileRoutines
    {
        private const int ChunkSize = 64 * 1024;

        /// <summary>
        /// Copies a file, calling the callback after each chunk.
        /// </summary>
        public static void CopyFile(FileInfo source, FileInfo destination, CopyFileOptions options, CopyFileCallback callback, object state)
        {
            using (FileStream input = source.OpenRead())
            using (FileStream output = new FileStream(destination.FullName, FileMode.Create, FileAccess.Write))
            {
                byte[] buffer = new byte[ChunkSize];
                long copied = 0;
                for (int read = input.Read(buffer, 0, buffer.Length); read > 0; read = input.Read(buffer, 0, buffer.Length))
                {
                    output.Write(buffer, 0, read);
                    copied += read;
                    if (callback != null)
                    {
                        callback(source, destination, state, input.Length, copied);
                    }
                }
            }
        }
    }
}
