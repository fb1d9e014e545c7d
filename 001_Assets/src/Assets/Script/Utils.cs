using System;
using System.Text;

// Reads and writes values in the byte arrays that the game saves with NGUITools.Save: each call works at offset and
// moves it past the value. Numbers are 4 bytes, little-endian; a text is its UTF-8 byte count (4 bytes) and its bytes.
public static class Utils
{
	public static void SetInt(byte[] data, ref int offset, int value)
	{
		data[offset] = (byte)value;
		data[offset + 1] = (byte)(value >> 8);
		data[offset + 2] = (byte)(value >> 16);
		data[offset + 3] = (byte)(value >> 24);
		offset += 4;
	}

	public static int GetInt(byte[] data, ref int offset)
	{
		int value = data[offset] | (data[offset + 1] << 8) | (data[offset + 2] << 16) | (data[offset + 3] << 24);
		offset += 4;
		return value;
	}

	public static void SetByte(byte[] data, ref int offset, byte value)
	{
		data[offset] = value;
		offset += 1;
	}

	public static byte GetByte(byte[] data, ref int offset)
	{
		byte value = data[offset];
		offset += 1;
		return value;
	}

	public static void SetString(byte[] data, ref int offset, string value)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
		SetInt(data, ref offset, bytes.Length);
		Array.Copy(bytes, 0, data, offset, bytes.Length);
		offset += bytes.Length;
	}

	public static string GetString(byte[] data, ref int offset)
	{
		int length = GetInt(data, ref offset);
		string value = Encoding.UTF8.GetString(data, offset, length);
		offset += length;
		return value;
	}
}
