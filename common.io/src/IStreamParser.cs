/*
 * Declares two-way buffer parsing; both methods take the buffer by ref, so either may replace it.
 */
namespace TorreNia.LanveMex.common.io
{
    public interface IStreamParser
    {
        void ParseOutput(ref byte[] buffer, int offset, int len);

        int ParseInput(ref byte[] buffer, int offset, int len);
    }
}
