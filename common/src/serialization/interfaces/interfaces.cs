namespace TorreNia.LanveMex.common.serialization.interfaces
{
	/// <summary>
	/// Marks a class written by the Serializer (see common.io.ISerializable).
	/// </summary>
	public interface ISerializable
	{
	}

	/// <summary>
	/// Transforms the bytes the Serializer writes and reads (for example obfuscation). Output parsers
	/// run in the order registered; input parsers run in the reverse order.
	/// </summary>
	public abstract class IStreamParser
	{
		protected abstract void ParseOutput(ref byte[] buffer, int offset, int len);

		protected abstract int ParseInput(ref byte[] buffer, int offset, int len);

		internal void Output(ref byte[] buffer, int offset, int len)
		{
			ParseOutput(ref buffer, offset, len);
		}

		internal int Input(ref byte[] buffer, int offset, int len)
		{
			return ParseInput(ref buffer, offset, len);
		}
	}
}
