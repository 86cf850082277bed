using System;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// TimeSpan kept alongside a shuffled, xored copy; reading or writing checks the two still match.
/// </summary>
public class SecureTimeSpan
{
	private System.TimeSpan _Value;        // the secure variable
	private ulong _Value2;         // duplicated of the secure variable
	private const ulong k = 3423521391871652372;              // key to xor
	private ulong RandomSeed;            // randomize the xor
	private System.Random rnd = new System.Random();

	private bool _IsTampered;

	public SecureTimeSpan()
	{
		_IsTampered = false;

		RandomSeed = GetRandomULong();

		_Value = System.TimeSpan.Zero;
		// The copy must be made from the same RandomSeed that Check will later use.
		_Value2 = Obfuscate(_Value);
	}

	// Hacker able to modify memory addresses can't reset _Value to default, 
	// but s/he can reset (modified) _Value. also s/he can't reset (modified)
	// _Value2 because s/he doesn't know the secret.
	public bool IsTampered
	{
		get { return _IsTampered; }
	}

	public System.TimeSpan Value
	{
		get
		{
			Check();
			return _Value;
		}
		set
		{
			// Checked before overwriting, so a tampered value is still flagged and not silently
			// replaced.
			Check();

			// A new seed on every write, so the stored copy changes even when the same value is
			// written twice.
			RandomSeed = GetRandomULong();
			_Value = value;
			_Value2 = Obfuscate(value);
		}
	}

	// Flag tampering when the value no longer matches its obfuscated copy.
	private void Check()
	{
		// compute hash and compare
		ulong v2 = Obfuscate(_Value);
		if (v2 != _Value2)
		{
			// The flag is never cleared once set.
			_IsTampered = true;
		}
	}

	private ulong Obfuscate(System.TimeSpan Value)
	{
		ulong v = (ulong)Value.Ticks;
		ulong r = ((v & 0x0000FF0000000000) << 16) |
					((v & 0x000000000000FF00) << 40) |
					((v & 0xFF00000000000000) >> 16) |
					((v & 0x00000000000000FF) << 32) |
					((v & 0x00FF000000000000) >> 24) |
					((v & 0x00000000FF000000) >> 8) |
					((v & 0x000000FF00000000) >> 24) |
					((v & 0x0000000000FF0000) >> 16);  /* byte shuffle */

		r = r ^ k;                                    /* xor with k */
		r = r ^ RandomSeed;                                    /* xor with randomizer */

		return r;
	}

	// 64-bit random number
	private ulong GetRandomULong()
	{
		// Each call gives 32 bits; the mask keeps only the low 32 of a sign-extended negative
		// result before the halves are combined.
		ulong r1 = (ulong)rnd.Next(int.MinValue, int.MaxValue);
		ulong r2 = (ulong)rnd.Next(int.MinValue, int.MaxValue);

		return (((r1 & 0xFFFFFFFF) << 32) | (r2 & 0xFFFFFFFF));
	}
}
