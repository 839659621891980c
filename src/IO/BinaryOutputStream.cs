using System;
using System.IO;
using System.Runtime.InteropServices;


namespace Cybelio.Common.IO
{
    /// <summary>
    /// Write-side wrapper that owns the stream and begins it with an Int32 version header.
    /// </summary>
    public class BinaryOutputStream : IDisposable
    {
        Stream stream;
        int version;
        BinaryWriter writer;
        
        public BinaryOutputStream(Stream stream,int version)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            this.stream = stream;
            // The writer wraps the same stream, so the header and raw writes through this class
            // share one position.
            writer = new BinaryWriter(stream);            
            this.version = version;
            // The header is written immediately, before any caller data. It takes 4 little-endian
            // bytes, so Position is 4 greater than at construction when the constructor returns.
            writer.Write(version);
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The writer goes first so that anything it holds reaches the stream. Disposing a
                // BinaryWriter also closes its stream, so the stream's own Dispose below repeats
                // that.
                if (writer != null)
                {
                    writer.Dispose();
                    writer = null;
                }

                if (stream != null)
                {
                    stream.Dispose();
                    stream = null;
                }
            }
        }

        ~BinaryOutputStream()
        {
            Dispose(false);
        }
        #endregion


        public bool CanSeek
        {
            get { return stream.CanSeek; }
        }
        [ComVisible(false)]
        public bool CanTimeout
        {
            get { return stream.CanTimeout; }
        }
        public bool CanWrite
        {
            get { return stream.CanWrite; }
        }
        public long Length
        {
            get { return stream.Length; }
        }
        public long Position
        {
            get { return stream.Position; }
        }
        [ComVisible(false)]
        public int WriteTimeout
        {
            get
            {
                return stream.WriteTimeout;
            }
            set
            {
                stream.WriteTimeout = value;
            }
        }

        public IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
        {
            return stream.BeginWrite(buffer, offset, count, callback, state);
        }
        public void Close()
        {
            stream.Close();
        }        
        public void EndWrite(IAsyncResult asyncResult)
        {
            stream.EndWrite(asyncResult);
        }
        public void Flush()
        {
            stream.Flush();
        }
        public long Seek(long offset, SeekOrigin origin)
        {
            return stream.Seek(offset, origin);
        }
        public void SetLength(long value)
        {
            stream.SetLength(value);
        }
        /// <summary>
        /// Goes straight to the stream, after the version header.
        /// </summary>
        public void Write(byte[] buffer, int offset, int count)
        {
            stream.Write(buffer, offset, count);
        }
        public void WriteByte(byte value)
        {
            stream.WriteByte(value);
        }
    }
}
