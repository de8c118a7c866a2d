/*
 * Declares a disposable output contract that adds object writing, raw byte-range writes and
 * stream-style length, position, flush and close control to data output.
 */
using System;

namespace TorreNia.LanveMex.common.io
{
    public interface IObjectOutput : IDataOutput, IDisposable, IObjectIO
    {
        void WriteObject(object obj);

        void Write(byte[] buffer, int offset, int count);

        bool CanSeek { get; }

        long Length { get; }
        void SetLength(long value);

        long Position { get; set; }

        void Flush();
        void Close();
    }
}
