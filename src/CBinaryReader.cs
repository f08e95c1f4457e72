using System.IO;
using System.Text;

/// <summary>
/// Lee el resto de un mensaje: strings con longitud delante, o de longitud fija
/// </summary>
public class CBinaryReader : BinaryReader
{
	public CBinaryReader(Stream _stream) : base(_stream)
	{
	}

	public string ReadString(int _length)
	{
		return Encoding.UTF8.GetString(ReadBytes(_length));
	}
}
