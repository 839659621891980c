using System;
using System.IO;
using System.Runtime.InteropServices;


namespace Cybelio.Common.IO
{
    /// <summary>
    /// Read-side wrapper over a stream it owns. Disposing it disposes the wrapped stream.
    /// </summary>
    public class BinaryInputStream : IDisposable
    {
        Stream stream;
        int? version;

        public BinaryInputStream(Stream stream)
        {
            // Fail at construction so that every forwarding member below can assume a stream.
            if (stream == null)
                throw new ArgumentNullException("stream");
            this.stream = stream;
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The stream is disposed only on an explicit Dispose. The finalizer passes false because
        /// the stream may already have been finalized. The field is cleared afterwards, so members
        /// must not be used after Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
            }
        }

        ~BinaryInputStream()
        {
            Dispose(false);
        }
        #endregion
        public bool CanRead
        {
            get
            {
                return stream.CanRead;
            }
        }
        public bool CanSeek
        {
            get { return stream.CanSeek; }
        }
        [ComVisible(false)]
        public bool CanTimeout
        {
            get { return stream.CanTimeout; }
        }
        public long Length
        {
            get { return stream.Length; }
        }
        /// <summary>
        /// Read-only here; move with Seek.
        /// </summary>
        public long Position
        {
            get { return stream.Position; }
        }
        [ComVisible(false)]
        public int ReadTimeout
        {
            get
            {
                return stream.ReadTimeout;
            }
            set
            {
                stream.ReadTimeout = value;
            }
        }

        public IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return stream.BeginRead(buffer, offset, count, callback, state);
        }
        
        /// <summary>
        /// Closes the stream but keeps the reference. A later Dispose still runs and disposes it
        /// again.
        /// </summary>
        public void Close()
        {
            stream.Close();
        }
        public int EndRead(IAsyncResult asyncResult)
        {
            return stream.EndRead(asyncResult);
        }
        public int Read(byte[] buffer, int offset, int count)
        {
            return stream.Read(buffer, offset, count);
        }
        public int ReadByte()
        {
            return stream.ReadByte();
        }
        public long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);            
        }
        public void SetLength(long value)
        {
            stream.SetLength(value);
        }
    }
}
