// Stand-in for Torrimex's Win32 wrapper of CopyFileEx (kernel32), which copies a file and reports the
// progress to a callback that may cancel the copy. The copy is real (a stream copy in chunks); the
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
        None = 0x0,
        FailIfDestinationExists = 0x1,
        Restartable = 0x2,
        AllowDecryptedDestination = 0x8,
        ReplaceExisting = 0x10000
    }

    /// <summary>
    /// What a progress callback asks of the copy (PROGRESS_CONTINUE, _CANCEL, _STOP, _QUIET).
    /// </summary>
    public enum CopyFileCallbackAction
    {
        Continue = 0,
        Cancel = 1,
        Stop = 2,
        Quiet = 3
    }

    /// <summary>
    /// Progress callback of FileRoutines.CopyFile.
    /// </summary>
    public delegate CopyFileCallbackAction CopyFileCallback(FileInfo source, FileInfo destination, object state, long totalFileSize, long totalBytesTransferred);

    public static class FileRoutines
    {
        private const int ChunkSize = 64 * 1024;

        /// <summary>
        /// Copies a file, calling the callback after each chunk; Cancel or Stop ends the copy (Cancel
        /// deletes the partial destination) with an OperationCanceledException.
        /// </summary>
        public static void CopyFile(FileInfo source, FileInfo destination, CopyFileOptions options, CopyFileCallback callback, object state)
        {
            bool quiet = false;
            FileMode mode = (options & CopyFileOptions.FailIfDestinationExists) != 0 ? FileMode.CreateNew : FileMode.Create;
            using (FileStream input = source.OpenRead())
            using (FileStream output = new FileStream(destination.FullName, mode, FileAccess.Write))
            {
                byte[] buffer = new byte[ChunkSize];
                long copied = 0;
                for (int read = input.Read(buffer, 0, buffer.Length); read > 0; read = input.Read(buffer, 0, buffer.Length))
                {
                    output.Write(buffer, 0, read);
                    copied += read;
                    CopyFileCallbackAction action = callback == null || quiet ? CopyFileCallbackAction.Continue : callback(source, destination, state, input.Length, copied);
                    quiet |= action == CopyFileCallbackAction.Quiet;
                    if (action == CopyFileCallbackAction.Cancel || action == CopyFileCallbackAction.Stop)
                    {
                        output.Close();
                        if (action == CopyFileCallbackAction.Cancel)
                        {
                            destination.Delete();
                        }
                        throw new OperationCanceledException("The copy of " + source.Name + " was cancelled");
                    }
                }
            }
        }
    }
}
