/*
 * Holds a reader lock on a file name for the lifetime of a stream. The constructor takes the lock
 * at once, before LoadStream awaits the stream task. Dispose closes the stream, if one was loaded,
 * and then releases the lock, so every instance must be disposed even when loading fails.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using NoteDeFraisPortable.Model;

namespace NoteDeFraisPortable.Storage
{
    public class LockFileReaderStream : IDisposable
    {
        private Stream _stream;
        private string fileName;
        private Task<Stream> _getStream;

        public Stream Stream => _stream;

        public LockFileReaderStream(Task<Stream> getStream, string fileName)
        {
            this.fileName = fileName;
            _getStream = getStream;
            ViewModel.Current.AquireReaderLockForFileStorage(fileName);
        }

        public async Task<LockFileReaderStream> LoadStream()
        {
            _stream = await _getStream.ConfigureAwait(false);
            return this;
        }

        public void Dispose()
        {
            _stream?.Dispose();
            ViewModel.Current.ReleaseReaderLockForFileStorage(fileName);
        }
    }
}
