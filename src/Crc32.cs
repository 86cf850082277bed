using System;

/// <summary>
/// Provides utilities for calculating CRC-32 checksums for streams and byte
/// arrays using the same polynomial used by Zip.
/// </summary>
public class Crc32
{
	/// <summary>
	/// Initialises a new instance of the <see cref="Crc32"/> class.
	/// </summary>
	/// <remarks>
	/// Generates a CRC-32 table as per the industry standard polynomial
	/// 04C11DB7 using the reversed bit ordering.
	/// </remarks>
	public Crc32()
	{
		// This is the reflected form of 0x04C11DB7; each table entry is the byte i run through
		// eight shift and xor steps.
		uint poly = 0xedb88320;
		table = new uint[256];
		uint temp = 0;
		for (uint i = 0; i < table.Length; ++i)
		{
			temp = i;
			for (int j = 8; j > 0; --j)
			{
				if ((temp & 1) == 1)
				{
					temp = (temp >> 1) ^ poly;
				}
				else
				{
					temp >>= 1;
				}
			}
			table[i] = temp;
		}
	}

	/// <summary>
	/// Computes the CRC-32 check value for the contents of a byte array.
	/// </summary>
	/// <param name="bytes">
	/// The byte array to calculate the CRC-32 check value for.
	/// </param>
	/// <returns>
	/// An unsigned intergern representing the computed CRC-32 checksum.
	/// </returns>
	public uint ComputeChecksum(byte[] bytes)
	{
		// The register starts at all ones and is inverted at the end, as in standard CRC-32. An
		// empty array therefore gives 0.
		uint crc32 = uint.MaxValue;
		for (int i = 0; i < bytes.Length; ++i)
		{
			// The low byte of the register xored with the input byte selects the table entry for
			// this step.
			byte index = (byte)(((crc32) & 0xff) ^ bytes[i]);
			crc32 = (crc32 >> 8) ^ table[index];
		}
		return ~crc32;
	}

	/// <summary>
	/// Computes the CRC-32 check value bytes for the contents of a byte array.
	/// </summary>
	/// <param name="bytes">
	/// The byte array to calculate the CRC-32 check value for.
	/// </param>
	/// <returns>
	/// An array of bytes representing the CRC-32 check value of the input.
	/// </returns>
	public byte[] ComputeChecksumBytes(byte[] bytes)
	{
		// The byte order follows BitConverter, so it depends on the platform's endianness.
		return BitConverter.GetBytes(ComputeChecksum(bytes));
	}

	private uint[] table;
}
