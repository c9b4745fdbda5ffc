/*
 * Configures EditText fields for a chosen kind of input. An enum value picks the keyboard type
 * flags and, for names and initials, input filters that drop whitespace as text is typed or
 * pasted. NoSpacesFilter does the per-character work, and NoSpacesStartFilter narrows it to the
 * field's first position by overriding IsCharAllowed. Two further helpers apply a styled hint and
 * read one string attribute from an XML attribute set.
 */
using Android.Content;
using Android.Text.Style;
using Android.Text;
using Android.Util;
using WellaVik.Android.Common.Enums;
using Android.Widget;
using Android.Views;
using Android.Graphics;
using Android.Content.Res;
using WellaVik.Android.Common.Controls.Other;

namespace WellaVik.Android.Common.Helpers
{
    public static class CustomControlHelper
    {
        public class NoSpacesFilter : Java.Lang.Object, IInputFilter
        {
            /// <summary>
            /// Android passes the incoming text source[start..end) and the range dest[dstart..dend)
            /// it replaces.
            /// </summary>
            public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                // Stays true only when no character was removed, and then null is returned, which
                // tells Android to keep the original input.
                bool modified = true;
                Java.Lang.StringBuilder stringBuilder = new Java.Lang.StringBuilder(end - start);
                for (int i = start; i < end; i++)
                {
                    // Index this character will take in the field, e.g. typing "a b" at dstart 4
                    // gives 4, 5, 6. Removed characters still count, so pasting two leading spaces
                    // into an empty name field drops only the one at position 0.
                    int positionInText = i - start + dstart;
                    char currentChar = source.CharAt(i);

                    if (IsCharAllowed(currentChar, positionInText))
                    {
                        stringBuilder.Append(currentChar);
                    }
                    else
                    {
                        modified = false;
                    }
                }

                if (modified)
                {
                    return null;
                }

                if (source is ISpanned)
                {
                    SpannableString filteredSpannable = new SpannableString(stringBuilder);
                    // Spans from the source are copied onto the filtered text at offset 0, so
                    // styled input keeps its markup.
                    TextUtils.CopySpansFrom((ISpanned)source, start, stringBuilder.Length(), null, filteredSpannable, 0);
                    return filteredSpannable;
                }
                else
                {
                    return stringBuilder;
                }
            }

            protected virtual bool IsCharAllowed(char c, int pos)
            {
                // IsSpaceChar is true for Unicode space, line and paragraph separators but not for
                // tabs or newlines, so those pass.
                return !Java.Lang.Character.IsSpaceChar(c);
            }
        }

        public class NoSpacesStartFilter : NoSpacesFilter
        {
            protected override bool IsCharAllowed(char c, int pos)
            {
                // Only position 0 is restricted, so "Ann Lee" is accepted but a leading space is
                // not.
                return (pos != 0) || base.IsCharAllowed(c, pos);
            }
        }

        /// <summary>
        /// SetFilters replaces any filters already on the field, and only Name and Initials call
        /// it. The typeface style is applied in every case, None included.
        /// </summary>
        public static void ApplyCustomInputType(CustomInputType type, EditText txtTextInput, TypefaceStyle typefaceStyle)
        {
            switch (type)
            {
                case CustomInputType.Password:

                    txtTextInput.InputType = InputTypes.ClassText | InputTypes.TextVariationPassword;
                    break;
                case CustomInputType.Email:
                    txtTextInput.InputType = InputTypes.ClassText | InputTypes.TextVariationEmailAddress;

                    break;
                case CustomInputType.Name:
                    txtTextInput.SetFilters(new IInputFilter[] { new NoSpacesStartFilter() });
                    txtTextInput.InputType = InputTypes.ClassText | InputTypes.TextFlagCapWords;
                    break;
                case CustomInputType.Initials:
                    // Filters run in array order, so spaces are removed before the two-character
                    // cap counts, e.g. pasting "A B" yields "AB".
                    IInputFilter[] filters =
                    {
                        new NoSpacesFilter(),
                        new InputFilterLengthFilter(2), // Set the desired max length
                    };
                    txtTextInput.SetFilters(filters);
                    // The visible-password variation shows no suggestions, so two upper-case
                    // letters are entered as typed. The text class is set so the variation and
                    // caps flag take effect.
                    txtTextInput.InputType = InputTypes.ClassText | InputTypes.TextFlagCapCharacters | InputTypes.TextVariationVisiblePassword;
                    break;
                case CustomInputType.Number:
                    txtTextInput.InputType = InputTypes.ClassNumber;

                    break;
                case CustomInputType.NumberDecimal:

                    txtTextInput.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal;
                    break;
                case CustomInputType.Phone:
                    txtTextInput.InputType = InputTypes.ClassPhone;
                    break;
                case CustomInputType.None:
                    break;
                default:
                    break;
            }
            txtTextInput.SetTypeface(Typeface.Default, typefaceStyle);
        }

        public static void ApplyCustomHint(EditText txtTextInput, string hint, TypefaceStyle typefaceStyle)
        {
            TypefaceSpan typefaceSpan = new CustomTypefaceSpan(Typeface.Create(Typeface.Default, typefaceStyle));
            SpannableString spannableString = new SpannableString(hint);
            spannableString.SetSpan(typefaceSpan, 0, spannableString.Length(), SpanTypes.InclusiveExclusive);
            txtTextInput.HintFormatted = spannableString;
        }

        /// <summary>
        /// Only one attribute is requested, so index 0 is that attribute, and IndexCount is 0 when
        /// it isn't set. A null attrs returns defaultValue without using context.
        /// </summary>
        public static string GetStringAttributeValue(this IAttributeSet? attrs, Context context, int attribute, string defaultValue = null)
        {
            string value = defaultValue;
            if (attrs == null)
            { return value; }
            var ta = context.ObtainStyledAttributes(attrs, new int[] { attribute });
            if (ta.IndexCount != 0)
            {
                value = ta.GetString(0);
            }
            ta.Recycle();
            return value;
        }


    }
}
