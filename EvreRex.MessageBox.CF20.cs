/*
 * Provides small interop and drawing helpers, a 14-day trial check and an integer-keyed string
 * lookup over an embedded resource. ResourceStrings.GetString decodes each string the first time
 * its id is asked for and caches it, and PolicyAttribute and TrialTracker take their default label
 * and registry names from it. TrialTracker keeps the trial start under the current user's registry
 * as text from VolumeDateCrypto.EncryptDate. It writes today's date on first use and otherwise
 * reports the days left. GradientPainter fills a rectangle through a device context borrowed from
 * a Graphics object, and the handle structs convert to and from BrushHandle by copying one
 * pointer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// May be applied several times to one target and is not inherited; all three apply flags start
/// true and the label starts as a resource string.
/// </summary>
[AttributeUsage(AttributeTargets.Delegate | AttributeTargets.Parameter | AttributeTargets.Interface | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Enum | AttributeTargets.Struct | AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true, Inherited = false)]
[ComVisible(true)]
internal sealed class PolicyAttribute : Attribute
{
	public PolicyAttribute()
	{
		this.applyToTypes = true;
		this.applyToMembers = true;
		this.label = ResourceStrings.GetString(1450932227);
		this.applyToAssemblies = true;
	}

	public bool GetApplyToTypes()
	{
		return this.applyToTypes;
	}

	public void SetApplyToTypes(bool value)
	{
		this.applyToTypes = value;
	}

	public bool GetApplyToMembers()
	{
		return this.applyToMembers;
	}

	public void SetApplyToMembers(bool value)
	{
		this.applyToMembers = value;
	}

	public string GetLabel()
	{
		return this.label;
	}

	public void SetLabel(string value)
	{
		this.label = value;
	}

	public bool GetApplyToAssemblies()
	{
		return this.applyToAssemblies;
	}

	public void SetApplyToAssemblies(bool value)
	{
		this.applyToAssemblies = value;
	}

	private bool applyToTypes;

	private bool applyToMembers;

	private string label;

	private bool applyToAssemblies;
}

[StructLayout(LayoutKind.Sequential)]
internal sealed class InteropHeader
{
	/// <summary>
	/// Sequential layout keeps the fields in declared order for marshaling, and Version is set to 1
	/// by both constructors because the parameterless one chains here.
	/// </summary>
	public InteropHeader(int mode, bool isEnabled, bool isVisible)
	{
		this.Version = 1U;
		this.mode = mode;
		this.IsEnabled = isEnabled;
		this.IsVisible = isVisible;
	}

	public InteropHeader() : this(0, false, false)
	{
	}

	public uint Version;

	private int mode;

	public bool IsEnabled;

	public bool IsVisible;
}

internal struct NativeHandle2
{
	/// <summary>
	/// Only the pointer moves across, so converting to BrushHandle and back gives the same value;
	/// the reverse direction must be written as a cast.
	/// </summary>
	public static implicit operator BrushHandle(NativeHandle2 handle)
	{
		return new BrushHandle
		{
			Value = handle.value
		};
	}

	public static explicit operator NativeHandle2(BrushHandle handle)
	{
		return new NativeHandle2
		{
			value = handle.Value
		};
	}

	private IntPtr value;
}

internal struct IntPoint
{
	public IntPoint(IntPoint point)
	{
		this.X = point.X;
		this.Y = point.Y;
	}

	public IntPoint(IntOffset offset)
	{
		this.X = offset.X;
		this.Y = offset.Y;
	}

	public IntPoint(int x, int y)
	{
		this.X = x;
		this.Y = y;
	}

	public static IntPoint operator +(IntPoint left, IntPoint right)
	{
		return new IntPoint(left.X + right.X, left.Y + right.Y);
	}

	public static IntPoint operator -(IntPoint left, IntPoint right)
	{
		return new IntPoint(left.X - right.X, left.Y - right.Y);
	}

	/// <summary>
	/// Returns false for null or for any object that is not an IntPoint, so only a boxed IntPoint
	/// is compared field by field.
	/// </summary>
	public override bool Equals(object obj)
	{
		return obj != null && obj is IntPoint && this.IsEqualTo((IntPoint)obj);
	}

	public bool IsEqualTo(IntPoint other)
	{
		return this.X == other.X && this.Y == other.Y;
	}

	public int X;

	public int Y;
}

internal sealed class TrialTracker
{
	public TrialTracker(string keyPrefix)
	{
		this.keyPrefix = keyPrefix;
	}

	/// <summary>
	/// Opens the key for writing, makes sure the subkey exists, then stores the text under
	/// keyPrefix plus a fixed suffix, so each prefix keeps its own start date.
	/// </summary>
	private void WriteStartDate(string value)
	{
		RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(ResourceStrings.GetString(1450932632), true);
		registryKey.CreateSubKey(ResourceStrings.GetString(1450932623));
		RegistryKey registryKey2 = registryKey.OpenSubKey(ResourceStrings.GetString(1450932623), true);
		string name = this.keyPrefix + ResourceStrings.GetString(1450932671);
		registryKey.CreateSubKey(name);
		registryKey2.SetValue(name, value);
		registryKey2.Close();
		registryKey.Close();
	}

	/// <summary>
	/// Gives null when the key is absent; a present key without the named value also yields null
	/// through GetValue.
	/// </summary>
	private string ReadStartDate()
	{
		RegistryKey registryKey = Registry.CurrentUser.OpenSubKey(ResourceStrings.GetString(1450932658));
		string result;
		if (registryKey == null)
		{
			result = null;
		}
		else
		{
			string text = (string)registryKey.GetValue(this.keyPrefix + ResourceStrings.GetString(1450932671));
			registryKey.Close();
			result = text;
		}
		return result;
	}

	/// <summary>
	/// A missing or empty start date begins the trial and grants the full 14 days. Text that fails
	/// to decode comes back as DateTime.MaxValue and fails with daysLeft 0. Otherwise a start 10
	/// days ago gives an end 4 days ahead, daysLeft 4 and true, while 20 days ago gives daysLeft -6
	/// and false. A start date later than today also fails.
	/// </summary>
	public bool CheckTrial(out int daysLeft)
	{
		daysLeft = 0;
		string text = this.ReadStartDate();
		bool result;
		if (text == null || string.Empty.Equals(text))
		{
			this.StartTrial();
			daysLeft = 14;
			result = true;
		}
		else
		{
			DateTime startDate = this.ParseDate(text);
			if (DateTime.MaxValue.Equals(startDate))
			{
				result = false;
			}
			else
			{
				DateTime endDate = startDate.AddDays(14.0);
				TimeSpan timeSpan = endDate - DateTime.Today;
				daysLeft = timeSpan.Days;
				result = (DateTime.Today.CompareTo(startDate) >= 0 && DateTime.Today.CompareTo(endDate) <= 0);
			}
		}
		return result;
	}

	private void StartTrial()
	{
		string value = this.FormatDate(DateTime.Today);
		this.WriteStartDate(value);
	}

	/// <summary>
	/// Any exception from decoding is swallowed and leaves DateTime.MaxValue, which CheckTrial
	/// reads as an invalid date.
	/// </summary>
	internal DateTime ParseDate(string value)
	{
		DateTime result = DateTime.MaxValue;
		try
		{
			result = VolumeDateCrypto.DecryptDate(value);
		}
		catch (Exception)
		{
		}
		return result;
	}

	internal string FormatDate(DateTime date)
	{
		return VolumeDateCrypto.EncryptDate(date);
	}

	private string keyPrefix;
}

internal sealed partial class GradientPainter
{
	public GradientPainter()
	{
	}

	/// <summary>
	/// Builds one rectangle from two vertices, the top-left corner with startColor and the
	/// bottom-right with endColor, addressed by indices 0 and 1, and passes mode as the fill mode.
	/// </summary>
	public static bool PaintGradient(Graphics graphics, Rectangle rect, Color startColor, Color endColor, GradientPainter.DitherMode mode)
	{
		GradientFiller.GradientVertex[] vertices = new GradientFiller.GradientVertex[2];
		vertices[0] = new GradientFiller.GradientVertex(rect.X, rect.Y, startColor);
		vertices[1] = new GradientFiller.GradientVertex(rect.Right, rect.Bottom, endColor);
		GradientFiller.GradientRect[] rects = new GradientFiller.GradientRect[]
		{
			new GradientFiller.GradientRect(0U, 1U)
		};
		// The device context is held only for the native fill and released right after, since the
		// Graphics object can't be drawn on while it is taken.
		IntPtr hdc = graphics.GetHdc();
		bool result = GradientFiller.FillGradient(hdc, vertices, (uint)vertices.Length, rects, (uint)rects.Length, (uint)(int)mode);
		graphics.ReleaseHdc(hdc);
		return result;
	}
}

internal static class ResourceStrings
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		string result;
		// Once all entries are cached, lookups read the dictionary without locking, and an unknown
		// id then returns null.
		if (ResourceStrings.complete)
		{
			ResourceStrings.cache.TryGetValue(id, out result);
		}
		else
		{
			Dictionary<int, string> dictionary = ResourceStrings.cache;
			lock (dictionary)
			{
				string text;
				if (ResourceStrings.cache.TryGetValue(id, out text))
				{
					result = text;
				}
				else
				{
					// The first uncached lookup opens the resource and reads its header. A nonzero
					// first length means one shared key for every entry, otherwise a key length
					// that applies to all entries. The public key token is kept only for a
					// strong-named assembly, and an empty token counts as none.
					if (ResourceStrings.reader == null)
					{
						Assembly assembly = Assembly.GetExecutingAssembly();
						ResourceStrings.rawMode = false;
						ResourceStrings.reader = new BinaryReader(assembly.GetManifestResourceStream("\u2000\u2002\u2007\u2002\u2009\u2001\u2001\u2004\u2002"));
						short sharedLength = (short)(ResourceStrings.reader.ReadInt16() ^ 29219);
						if (sharedLength == 0)
						{
							ResourceStrings.keyLength = (short)(ResourceStrings.reader.ReadInt16() ^ 32082);
						}
						else
						{
							ResourceStrings.sharedKey = ResourceStrings.reader.ReadBytes((int)sharedLength);
						}
						AssemblyName assemblyName = assembly.GetName();
						ResourceStrings.publicKeyToken = assemblyName.GetPublicKeyToken();
						if (ResourceStrings.publicKeyToken != null && ResourceStrings.publicKeyToken.Length == 0)
						{
							ResourceStrings.publicKeyToken = null;
						}
					}
					// The id, mixed with a constant, gives the byte position of the entry in the
					// stream.
					int offset = id ^ 1450932636;
					ResourceStrings.reader.BaseStream.Position = (long)offset;
					byte[] key;
					if (ResourceStrings.sharedKey != null)
					{
						key = ResourceStrings.sharedKey;
					}
					else
					{
						short currentKeyLength;
						// A key length of -1 means each entry stores its own key length ahead of
						// its key, and a length of 0 means no key.
						if (ResourceStrings.keyLength == -1)
						{
							currentKeyLength = ((short)(ResourceStrings.reader.ReadInt16() ^ 5255 ^ offset));
						}
						else
						{
							currentKeyLength = ResourceStrings.keyLength;
						}
						if (currentKeyLength == 0)
						{
							key = null;
						}
						else
						{
							key = ResourceStrings.reader.ReadBytes((int)currentKeyLength);
						}
					}
					// The high bit of the decoded length marks one byte per character and is
					// masked off to leave the byte count.
					int length = ResourceStrings.reader.ReadInt32() ^ offset ^ 1418806181;
					bool isAscii = (length & int.MinValue) != 0;
					if (isAscii)
					{
						length &= int.MaxValue;
					}
					byte[] data = XorCipher.Transform(key, ResourceStrings.reader.ReadBytes(length));
					// rawMode is set false above, so this runs exactly when a token exists. Each
					// byte is XORed with token byte i mod 8 rotated left three bits; for example
					// 0x21 becomes 0x09.
					if ((ResourceStrings.publicKeyToken != null) != ResourceStrings.rawMode)
					{
						for (int i = 0; i < length; i++)
						{
							byte tokenByte = ResourceStrings.publicKeyToken[i & 7];
							tokenByte = (byte)((int)(tokenByte << 3) | (int)(tokenByte >> 5));
							data[i] ^= tokenByte;
						}
					}
					// The one-byte form widens each byte to a char; otherwise the bytes are read
					// as UTF-16 little-endian.
					if (isAscii && !ResourceStrings.rawMode)
					{
						char[] chars = new char[length];
						for (int j = 0; j < length; j++)
						{
							chars[j] = (char)data[j];
						}
						text = new string(chars);
					}
					else
					{
						text = Encoding.Unicode.GetString(data, 0, data.Length);
					}
					if (ResourceStrings.rawMode)
					{
						text = (id + length ^ 936568).ToString("X");
					}
					// Interning makes equal strings share one instance before caching.
					text = string.Intern(text);
					ResourceStrings.cache.Add(id, text);
					// After the 52nd distinct entry the reader is closed and key material dropped,
					// and complete switches later calls to the lock-free path.
					if (ResourceStrings.cache.Count == 52)
					{
						ResourceStrings.reader.Close();
						ResourceStrings.reader = null;
						ResourceStrings.publicKeyToken = null;
						ResourceStrings.sharedKey = null;
						ResourceStrings.complete = true;
					}
					result = text;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Capacity matches the 52-entry count at which loading stops.
	/// </summary>
	private static readonly Dictionary<int, string> cache = new Dictionary<int, string>(52);

	private static BinaryReader reader;

	private static byte[] sharedKey;

	private static short keyLength;

	private static bool rawMode;

	private static byte[] publicKeyToken;

	private static bool complete;
}

internal struct NativeRegionHandle
{
	/// <summary>
	/// Mirrors NativeHandle2, copying only the pointer in either direction.
	/// </summary>
	public static implicit operator BrushHandle(NativeRegionHandle handle)
	{
		return new BrushHandle
		{
			Value = handle.value
		};
	}

	public static explicit operator NativeRegionHandle(BrushHandle handle)
	{
		return new NativeRegionHandle
		{
			value = handle.Value
		};
	}

	private IntPtr value;
}
