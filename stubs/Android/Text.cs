// Stand-in for Android.Text (+ .Style) of Mono.Android: input filters, spannable strings, input types.
using System;
using System.Collections.Generic;
using Android.Graphics;
using Java.Lang;

namespace Android.Text
{
	[Flags]
	public enum InputTypes
	{
		Null = 0,
		ClassText = 1,
		ClassNumber = 2,
		ClassPhone = 3,
		ClassDatetime = 4,
		NumberFlagSigned = 4096,
		NumberFlagDecimal = 8192,
		TextFlagCapCharacters = 4096,
		TextFlagCapWords = 8192,
		TextFlagCapSentences = 16384,
		TextFlagNoSuggestions = 524288,
		TextVariationEmailAddress = 32,
		TextVariationPassword = 128,
		TextVariationVisiblePassword = 144,
		NumberVariationPassword = 16
	}

	[Flags]
	public enum SpanTypes
	{
		InclusiveExclusive = 17,
		InclusiveInclusive = 18,
		ExclusiveExclusive = 33,
		ExclusiveInclusive = 34
	}

	public interface ISpanned : ICharSequence
	{
		int GetSpanStart(Java.Lang.Object tag);
		int GetSpanEnd(Java.Lang.Object tag);
		Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
		void RemoveSpan(Java.Lang.Object what);
	}

	public interface IInputFilter
	{
		ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}

	public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
	{
		readonly int _Max;

		public InputFilterLengthFilter(int max) { _Max = max; }

		public int Max => _Max;

		public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
		{
			int keep = _Max - (dest.Length() - (dend - dstart));
			if (keep <= 0)
			{
				return new Java.Lang.String("");
			}
			if (keep >= end - start)
			{
				return null;
			}
			// Unlike Android, this cut does not step back when it would split a surrogate pair.
			return new Java.Lang.String(source.ToString().Substring(start, keep));
		}
	}

	public class SpannableString : Java.Lang.Object, ISpannable
	{
		readonly string _Text;
		readonly List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> _Spans = new List<(Java.Lang.Object, int, int, SpanTypes)>();

		public SpannableString(string source) { _Text = source ?? ""; }
		public SpannableString(ICharSequence source)
		{
			_Text = source?.ToString() ?? "";
			if (source is SpannableString s)
			{
				_Spans.AddRange(s._Spans);
			}
		}

		public char CharAt(int index) => _Text[index];
		public int Length() => _Text.Length;
		public override string ToString() => _Text;
		public IEnumerator<char> GetEnumerator() => _Text.GetEnumerator();
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end > _Text.Length || start > end)
			{
				throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {_Text.Length}");
			}
			RemoveSpan(what);
			_Spans.Add((what, start, end, flags));
		}

		public void RemoveSpan(Java.Lang.Object what) => _Spans.RemoveAll(s => s.What == what);
		public int GetSpanStart(Java.Lang.Object tag) => _Spans.Find(s => s.What == tag) is var s && s.What != null ? s.Start : -1;
		public int GetSpanEnd(Java.Lang.Object tag) => _Spans.Find(s => s.What == tag) is var s && s.What != null ? s.End : -1;

		/// <summary>
		/// The type argument is ignored in this stub, so spans of every kind that touch the range
		/// come back, whereas Android returns only spans of that class.
		/// </summary>
		public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type) =>
			_Spans.FindAll(s => s.Start < end && s.End > start || s.Start == start).ConvertAll(s => s.What).ToArray();

		internal IEnumerable<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)> Spans => _Spans;
	}

	public static class TextUtils
	{
		public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);

		/// <summary>
		/// The kind argument is ignored in this stub, and sources other than SpannableString copy
		/// nothing, whereas Android copies only spans of that class, from any Spanned.
		/// </summary>
		public static void CopySpansFrom(ISpanned source, int start, int end, Java.Lang.Class kind, ISpannable dest, int destoff)
		{
			if (source is SpannableString s)
			{
				foreach (var span in new List<(Java.Lang.Object What, int Start, int End, SpanTypes Flags)>(s.Spans))
				{
					int st = System.Math.Max(span.Start, start), en = System.Math.Min(span.End, end);
					if (st <= en)
					{
						dest.SetSpan(span.What, System.Math.Min(st - start + destoff, dest.Length()), System.Math.Min(en - start + destoff, dest.Length()), span.Flags);
					}
				}
			}
		}
	}

	public class TextPaint : Paint
	{
	}

	public interface IEditable : ISpannable
	{
	}

	public class TextChangedEventArgs : EventArgs
	{
		public TextChangedEventArgs(ICharSequence text, int start, int before, int after)
		{
			Text = text; Start = start; BeforeCount = before; AfterCount = after;
		}

		public IEnumerable<char> Text { get; }
		public int Start { get; }
		public int BeforeCount { get; }
		public int AfterCount { get; }
	}

	public class AfterTextChangedEventArgs : EventArgs
	{
		public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
		public IEditable Editable { get; }
	}
}

namespace Android.Text.Style
{
	public class TypefaceSpan : Java.Lang.Object
	{
		public TypefaceSpan(string family) { Family = family; }
		public string Family { get; }
		/// <summary>
		/// Empty in this stub, whereas Android applies the family's typeface to the paint.
		/// </summary>
		public virtual void UpdateDrawState(TextPaint ds) { }
		public virtual void UpdateMeasureState(TextPaint paint) { }
	}
}

namespace Java.Lang
{
	public sealed class Class : Object
	{
		public Class(Type type) { Type = type; }
		public Type Type { get; }
		public static Class FromType(Type type) => new Class(type);
	}
}
