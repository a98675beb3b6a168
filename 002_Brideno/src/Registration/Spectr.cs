/*
 * Decodes a spectrum from the raw 16-bit words of a registration record and shapes it for display,
 * summed channels and GDT output. UpdateSumSpecs decodes each record and, when a new spectrum
 * starts, adds it to rolling buffers capped by SumCount and SmoothCount. GetFloatArray then builds
 * the output from those buffers, optionally smooths and normalizes it, and stores the counter that
 * the next UpdateSumSpecs compares against, so the two are called in that order.
 * SeWindowsSumChannels integrates a record's stored array over Windows into numbered channels.
 * GetDataForGdt writes that array out, reusing the last one seen when a record lacks it.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Brideno.Properties;
using System.ComponentModel;

namespace Brideno.Registration;

[GlobalizedObject("Brideno.Properties.Planshet")]
public class Spectr : Curve, ISpectr
{
	private bool visible;

	private int spectrStart;

	private int spectrLength;

	private List<XmlColor> selectionsColors;

	private ArrayValueType valueType;

	private bool sumOnSK;

	private string windowGroup;

	private decimal delta;

	private int selectionCount;

	private bool smothSpec;

	private bool normSpec;

	private int sumCount;

	private int smoothCount;

	private string integralSaveCh;

	private bool writeFloatToLis;

	private bool allowNegativeScale;

	/// <summary>
	/// Each point is an inclusive pair of array indices, in either order, summed by
	/// SeWindowsSumChannels.
	/// </summary>
	private List<Point> windows;

	/// <summary>
	/// Rolling buffer of decoded spectra, oldest first, kept at no more than SmoothCount entries.
	/// </summary>
	private List<float[]> smoothSpecs;

	/// <summary>
	/// Rolling buffer of decoded spectra, oldest first, kept at no more than SumCount entries.
	/// </summary>
	private List<float[]> sumSpecs;

	/// <summary>
	/// Counter of the record last passed to GetFloatArray; starts at 0.
	/// </summary>
	private int lastCounter;

	/// <summary>
	/// Last array found in a record, reused by GetDataForGdt when a later record has none.
	/// </summary>
	private float[] previousData;

	public override string Name
	{
		get
		{
			return base.Name;
		}
		set
		{
			base.Name = value;
			// The channel name is filled from the name only while it is empty, so later renames
			// keep the first derived value.
			if (IntegralSaveCh.Length == 0)
			{
				IntegralSaveCh = Translit.Translate(value);
			}
		}
	}

	[TypeConverter(typeof(BooleanTypeConverter))]
	[GDisplayName("Отображать на графике")]
	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			visible = value;
		}
	}

	[PropertyOrder(100)]
	public int SpectrStart
	{
		get
		{
			return spectrStart;
		}
		set
		{
			spectrStart = value;
		}
	}

	[PropertyOrder(110)]
	public int SpectrLength
	{
		get
		{
			return spectrLength;
		}
		set
		{
			spectrLength = value;
		}
	}

	[GDisplayName("Длина спектра (каналы)")]
	[PropertyOrder(112)]
	public int SpectrLengthChannels
	{
		get
		{
			// Counts 16-bit words rather than values, truncated: length 100 gives 200 for
			// FourBytesLoHi and 50 for one-byte types, and 101 one-byte values give 50.
			return (int)(SpectrLength * GetChannelsPerValue());
		}
	}

	[GDisplayName("Цвета областей выделений")]
	public List<XmlColor> SelectionsColors
	{
		get
		{
			return selectionsColors;
		}
		set
		{
			selectionsColors = value;
		}
	}

	[TypeConverter(typeof(EnumTypeConverter))]
	[PropertyOrder(115)]
	[GDisplayName("Тип получения значения")]
	public ArrayValueType ValueType
	{
		get
		{
			return valueType;
		}
		set
		{
			valueType = value;
		}
	}

	[TypeConverter(typeof(BooleanTypeConverter))]
	[GDisplayName("Суммировать на ШК")]
	public bool SumOnSK
	{
		get
		{
			return sumOnSK;
		}
		set
		{
			sumOnSK = value;
		}
	}

	[DisplayName("Название группы")]
	public string WindowGroup
	{
		get
		{
			return windowGroup;
		}
		set
		{
			windowGroup = value;
		}
	}

	[DisplayName("Дельта")]
	public decimal Delta
	{
		get
		{
			return delta;
		}
		set
		{
			delta = value;
		}
	}

	[DisplayName("Количество областей выделений")]
	public int SelectionCount
	{
		get
		{
			return selectionCount;
		}
		set
		{
			selectionCount = value;
		}
	}

	[TypeConverter(typeof(BooleanTypeConverter))]
	[GDisplayName("Сглаживать спектр")]
	public bool SmothSpec
	{
		get
		{
			return smothSpec;
		}
		set
		{
			smothSpec = value;
		}
	}

	[TypeConverter(typeof(BooleanTypeConverter))]
	[GDisplayName("Нормализовать спектр")]
	public bool NormSpec
	{
		get
		{
			return normSpec;
		}
		set
		{
			normSpec = value;
		}
	}

	[DisplayName("Количество спектров для суммирования")]
	public int SumCount
	{
		get
		{
			return sumCount;
		}
		set
		{
			sumCount = value;
		}
	}

	[GDisplayName("Количество точек усреднения")]
	public int SmoothCount
	{
		get
		{
			return smoothCount;
		}
		set
		{
			smoothCount = value;
		}
	}

	[GDisplayName("Канал сохранения суммы")]
	public string IntegralSaveCh
	{
		get
		{
			return integralSaveCh;
		}
		set
		{
			integralSaveCh = value;
		}
	}

	[TypeConverter(typeof(BooleanTypeConverter))]
	[GDisplayName("Записывать в LIS в виде float")]
	public bool WriteFloatToLis
	{
		get
		{
			return writeFloatToLis;
		}
		set
		{
			writeFloatToLis = value;
		}
	}

	[TypeConverter(typeof(BooleanTypeConverter))]
	[GDisplayName("Допуск отрицательного масштаба")]
	public bool AllowNegaiveScale
	{
		get
		{
			return allowNegativeScale;
		}
		set
		{
			allowNegativeScale = value;
		}
	}

	[Browsable(false)]
	public List<Point> Windows
	{
		get
		{
			return windows;
		}
		set
		{
			windows = value;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public int SeWindowsSumChannels(RegistredData data, int count)
	{
		// The count comes back unchanged when nothing is written, so callers can chain numbering
		// across several spectra.
		if (!data.FloatArray.ContainsKey(Name))
		{
			return count;
		}
		if (IntegralSaveCh.Length <= 0)
		{
			return count;
		}
		if (!Visible)
		{
			return count;
		}
		float[] array = data.FloatArray[Name];
		foreach (Point window in Windows)
		{
			double sum = 0.0;
			// A window (5,2) sums indices 2 through 5; indices outside the array add nothing.
			int first = Math.Min(window.X, window.Y);
			int last = Math.Max(window.X, window.Y);
			for (int i = first; i <= last; i++)
			{
				if (i >= 0 && i < array.Length)
				{
					sum += array[i];
				}
			}
			// With IntegralSaveCh ":Sum" and count 3 the key becomes "sum (3"; an existing value
			// under that key is overwritten.
			string channel = IntegralSaveCh.Trim().TrimStart(':') + " (" + count;
			data.Chanels[channel.ToLower()] = sum;
			count++;
		}
		return count;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override GDTWriter GetGdtWriter(string fileName)
	{
		GDTWriter gdtWriter = base.GetGdtWriter(fileName);
		gdtWriter.Params.Format = 5;
		gdtWriter.Params.Begin = 0m;
		// The range runs over value indices, 0 to SpectrLength - 1.
		gdtWriter.Params.End = SpectrLength - 1;
		return gdtWriter;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string GetMethodName()
	{
		return "Spectr".Loc("Спектр", "Spectr");
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string ConvertToString()
	{
		return "Spectr";
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public Spectr()
	{
		visible = true;
		windowGroup = "";
		delta = decimal.One;
		integralSaveCh = "";
		windows = new List<Point>();
		smoothSpecs = new List<float[]>();
		sumSpecs = new List<float[]>();
		Name = "Спектр";
		SelectionsColors = new List<XmlColor>();
		LineColor = Color.Green;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override string ToString()
	{
		return Name + "";
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private decimal GetChannelsPerValue()
	{
		// Returns how many 16-bit words one value takes; TwoBytes and TwoBytesSig fall to the
		// default of one.
		switch (ValueType)
		{
		case ArrayValueType.TwoBytesLoHi:
			return decimal.One;
		case ArrayValueType.FourBytesLoHi:
			return 2m;
		case ArrayValueType.OneByteSing:
		case ArrayValueType.OneByteUnSing:
		case ArrayValueType.OneByteUnSingRevers:
			return 0.5m;
		case ArrayValueType.Float:
			return 2m;
		default:
			return decimal.One;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float GetValue(int index, ushort[] data)
	{
		return ReadValue(index, data);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private float ReadValue(int index, ushort[] data)
	{
		// SpectrStart is 1-based. Every read past the end of data returns 0 instead of throwing.
		int start = SpectrStart - 1;
		int position = start + index;
		switch (ValueType)
		{
		case ArrayValueType.Float:
		{
			// Two words per value, low word first; with SpectrStart 1, index 3 reads words 6 and 7
			// and reinterprets their little-endian bytes as a float.
			if (start + index * 2 + 1 >= data.Length)
			{
				return 0f;
			}
			MemoryStream memoryStream = new MemoryStream();
			BinaryReader binaryReader = new BinaryReader(memoryStream);
			BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
			ushort low = data[start + index * 2];
			ushort high = data[start + index * 2 + 1];
			binaryWriter.Write(low);
			binaryWriter.Write(high);
			memoryStream.Position = 0L;
			return binaryReader.ReadSingle();
		}
		case ArrayValueType.OneByteUnSing:
		{
			// Two values per word: index 5 reads word offset 2 and, being odd, takes the high
			// byte; the Revers case below swaps which byte even and odd indices take.
			int offset = index / 2;
			if (offset + start >= data.Length)
			{
				return 0f;
			}
			int word = data[start + offset];
			if (index % 2 == 0)
			{
				return word & 0xFF;
			}
			return (word >> 8) & 0xFF;
		}
		case ArrayValueType.OneByteUnSingRevers:
		{
			int offset = index / 2;
			if (offset + start >= data.Length)
			{
				return 0f;
			}
			int word = data[start + offset];
			if (index % 2 != 0)
			{
				return word & 0xFF;
			}
			return (word >> 8) & 0xFF;
		}
		case ArrayValueType.TwoBytes:
			if (position < data.Length)
			{
				return data[position];
			}
			return 0;
		case ArrayValueType.TwoBytesLoHi:
		{
			if (position >= data.Length)
			{
				return 0;
			}
			int swapped = LIS.Swap(data[position]);
			return swapped;
		}
		case ArrayValueType.TwoBytesSig:
			if (position >= data.Length)
			{
				return 0;
			}
			// The word is reinterpreted as signed, so 0xFFFF becomes -1.
			return (short)data[position];
		case ArrayValueType.FourBytesLoHi:
		{
			if (start + index * 2 + 1 >= data.Length)
			{
				return 0f;
			}
			ushort low = data[start + index * 2];
			int high = data[start + index * 2 + 1];
			// Low word plus high word shifted up 16 bits: low 1 and high 2 give 131073.
			return low + (high << 16);
		}
		default:
			if (position >= data.Length)
			{
				return 0;
			}
			return data[position];
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void ClearStatisics()
	{
		// With both buffers empty, GetFloatArray falls back to the current record until
		// UpdateSumSpecs refills them.
		smoothSpecs.Clear();
		sumSpecs.Clear();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public static float[] Smooth(float[] sp)
	{
		float[] array = new float[sp.Length];
		// Gaussian kernel with radius 6 and sigma 2, scaled by 1/(sigma·√2π). Neighbours outside
		// the array are skipped without rescaling the weights, so the first and last six points
		// come out lower.
		int radius = 6;
		float sigma = radius * 2f / 6f;
		double norm = 1.0 / (sigma * Math.Pow(6.283185307179586, 0.5));
		for (int i = 0; i < sp.Length; i++)
		{
			double sum = 0.0;
			for (int j = i - radius; j <= i + radius; j++)
			{
				if (j >= 0 && j < sp.Length)
				{
					sum += sp[j] * norm * Math.Exp(0.0 - Math.Pow(j - i, 2.0) / (2.0 * Math.Pow(sigma, 2.0)));
				}
			}
			array[i] = (float)sum;
		}
		return array;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public void UpdateSumSpecs(RegData rd)
	{
		if (!rd.HasNewData)
		{
			return;
		}
		// A new spectrum starts when the counter falls below the one GetFloatArray saw last, or is
		// -1; with lastCounter 10, counter 2 counts as new, while counter 12 does not.
		bool isNewSpectrum = rd.Counter < lastCounter || rd.Counter == -1;
		float[] array = new float[SpectrLength];
		for (int i = 0; i < SpectrLength; i++)
		{
			array[i] = GetValue(i, rd.DataB);
		}
		if (SumCount > 0)
		{
			if (isNewSpectrum)
			{
				sumSpecs.Add(array);
			}
			// Trimming runs even when nothing was added, so lowering SumCount shrinks the buffer
			// on the next record.
			while (sumSpecs.Count > SumCount)
			{
				sumSpecs.RemoveAt(0);
			}
		}
		if (SmoothCount > 0)
		{
			if (isNewSpectrum)
			{
				smoothSpecs.Add(array);
			}
			while (smoothSpecs.Count > SmoothCount)
			{
				smoothSpecs.RemoveAt(0);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public float[] GetFloatArray(RegData rd)
	{
		float[] current = new float[SpectrLength];
		for (int i = 0; i < SpectrLength; i++)
		{
			current[i] = GetValue(i, rd.DataB);
		}
		float[] result = new float[SpectrLength];
		current.CopyTo(result, 0);
		// The result is the average of the buffered spectra, not of the current record. The
		// current record is used only when both counts are 0 or no spectrum is buffered yet.
		if (SmoothCount > 0 && smoothSpecs.Count > 0)
		{
			float[] total = new float[current.Length];
			for (int i = 0; i < smoothSpecs.Count; i++)
			{
				for (int j = 0; j < current.Length; j++)
				{
					total[j] += smoothSpecs[i][j];
				}
			}
			// Two buffered spectra [2,4] and [4,8] average to [3,6].
			for (int j = 0; j < SpectrLength; j++)
			{
				result[j] = total[j] / smoothSpecs.Count;
			}
		}
		// When SumCount is positive the buffered sum replaces any average. With an empty sum
		// buffer this gives all zeros.
		if (SumCount > 0)
		{
			float[] sum = new float[current.Length];
			for (int i = 0; i < sumSpecs.Count; i++)
			{
				for (int j = 0; j < current.Length; j++)
				{
					sum[j] += sumSpecs[i][j];
				}
			}
			sum.CopyTo(result, 0);
		}
		if (SmothSpec)
		{
			result = Smooth(result);
		}
		if (NormSpec)
		{
			// Divides by the largest value, so [2,4] becomes [0.5,1]; an all-zero maximum yields
			// zeros instead of a division.
			float max = result.Max();
			for (int j = 0; j < result.Length; j++)
			{
				if (max == 0f)
				{
					result[j] = 0f;
				}
				else
				{
					result[j] /= max;
				}
			}
		}
		// Saved for the new-spectrum test in the next UpdateSumSpecs call.
		lastCounter = rd.Counter;
		return result;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override void ClearPrevData()
	{
		base.ClearPrevData();
		// After this, GetDataForGdt writes zeros until a record holds this spectrum again.
		previousData = null;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public override object GetDataForGdt(OneStepRecord r, bool previousIfEmpty)
	{
		float[] array = null;
		// A null record or one without this name yields the cached array, or zeros of SpectrLength
		// if nothing is cached.
		if (r != null && r.FloatArray.ContainsKey(Name))
		{
			previousData = r.FloatArray[Name];
			array = r.FloatArray[Name];
		}
		else if (previousData == null)
		{
			array = new float[SpectrLength];
		}
		else
		{
			array = previousData;
		}
		if (WriteFloatToLis)
		{
			return array;
		}
		// Math.Round rounds halves to even, so 2.5 is written as 2 and 3.5 as 4.
		return array.Select(value => (ushort)Math.Round(value)).ToArray();
	}
}
