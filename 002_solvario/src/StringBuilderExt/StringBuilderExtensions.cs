/*
 * Appends integers and floats to a StringBuilder as digit characters, with optional left padding
 * and, for floats, a fixed number of decimal places, without building an intermediate string.
 * Every overload returns the same builder for chaining. The int overloads write the sign and pass
 * the magnitude to the uint overload, which does the digit work. The float overload splits the
 * value into an integer part and a rounded fraction, and sends both through the int and uint
 * paths.
 */
using System;
using System.Text;
using UnityEngine;

namespace StringBuilderExt
{
    public static class StringBuilderExtensions
    {
        /// <summary>
        /// Each digit is picked from this table by value % base_val, so bases up to 16 stay within
        /// it.
        /// </summary>
        private static readonly char[] ms_digits = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };
        private static readonly uint ms_default_decimal_places = 5u;
        private static readonly char ms_default_pad_char = '0';

        // http://stackoverflow.com/questions/11138730/fastest-way-to-convert-integer-to-string/11138948#11138948
        public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val, uint pad_amount, char pad_char, uint base_val)
        {
            // get the number of digits to pad
            uint digits = 0;
            // The do-while counts zero as one digit.
            uint tmp = uint_val;
            do {
                tmp /= base_val;
                ++digits;
            } while (tmp > 0);

            // padding
            string_builder.Append(pad_char, (int)Math.Max(pad_amount, digits));

            // The pad characters just appended number max(pad_amount, digits), and this loop
            // overwrites the last digits of them from right to left. Example: 42 with pad 5 and
            // '0' in base 10 appends "00000", which becomes "00042".
            int i = string_builder.Length;
            for (; digits > 0; --digits) {
                --i;
                string_builder[i] = ms_digits[uint_val % base_val];
                uint_val /= base_val;
            }

            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val)
        {
            Concat(string_builder, uint_val, 0, ms_default_pad_char, 10);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val, uint pad_amount)
        {
            Concat(string_builder, uint_val, pad_amount, ms_default_pad_char, 10);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, uint uint_val, uint pad_amount, char pad_char)
        {
            Concat(string_builder, uint_val, pad_amount, pad_char, 10);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, int int_val, uint pad_amount, char pad_char, uint base_val)
        {
            if (int_val < 0) {
                // Writes the sign, then gets the magnitude without overflow for int.MinValue. The
                // value -1 - int_val is at most int.MaxValue, and the final +1 wraps in unchecked
                // arithmetic to a value that casts to 2147483648. Padding comes after the sign, so
                // -5 with pad 3 gives "-005".
                string_builder.Append('-');
                // https://stackoverflow.com/questions/10073913/integer-overflow-when-calling-math-absint-minvalue
                uint uint_val = (uint)(-1 - int_val + 1);
                Concat(string_builder, uint_val, pad_amount, pad_char, base_val);
            }
            else {
                Concat(string_builder, (uint)int_val, pad_amount, pad_char, base_val);
            }

            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, int int_val)
        {
            Concat(string_builder, int_val, 0, ms_default_pad_char, 10);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, int int_val, uint pad_amount)
        {
            Concat(string_builder, int_val, pad_amount, ms_default_pad_char, 10);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, int int_val, uint pad_amount, char pad_char)
        {
            Concat(string_builder, int_val, pad_amount, pad_char, 10);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, float float_val, uint decimal_places, uint pad_amount, char pad_char)
        {
            // round
            if (decimal_places == 0) {
                int rounded_val;
                if (float_val >= 0.0f) {
                    // Rounds half away from zero: 2.5 becomes 3 and -2.5 becomes -3.
                    rounded_val = (int)(float_val + 0.5f);
                }
                else {
                    rounded_val = (int)(float_val - 0.5f);
                }

                Concat(string_builder, rounded_val, pad_amount, pad_char, 10);
            }
            else {
                int int_part = (int)float_val;
                float abs_fract_part = Math.Abs(float_val - int_part);
                uint fract_digits = decimal_places;
                uint fract_scale = 1u;
                // Multiplies the absolute fraction by 10 once per decimal place, then rounds by
                // adding 0.5 and truncating. Example: 3.14159 with 2 places gives 14.159 + 0.5,
                // truncated to 14, printed as 3.14.
                do {
                    abs_fract_part *= 10.0f;
                    fract_scale *= 10u;
                    --decimal_places;
                } while (decimal_places > 0);
                abs_fract_part += 0.5f;
                uint fract_val = (uint)abs_fract_part;
                // A fraction that rounds up to the full scale carries into the integer part. For
                // 1.999 with 2 places the fraction rounds to 100, which becomes 0 with integer
                // part 2, printed as 2.00.
                if (fract_val >= fract_scale) {
                    fract_val -= fract_scale;
                    int_part += (float_val < 0.0f) ? -1 : 1;
                }
                Concat(string_builder, int_part, pad_amount, pad_char, 10);
                string_builder.Append('.');
                // The fraction is zero-padded to decimal_places digits, so 0.05 with 2 places
                // prints ".05", not ".5". pad_amount and pad_char apply only to the integer part.
                Concat(string_builder, fract_val, fract_digits, '0', 10);
            }

            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, float float_val)
        {
            // Defaults to five decimal places and no padding.
            Concat(string_builder, float_val, ms_default_decimal_places, 0, ms_default_pad_char);

            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, float float_val, uint decimal_places)
        {
            Concat(string_builder, float_val, decimal_places, 0, ms_default_pad_char);
            return string_builder;
        }

        public static StringBuilder Concat(this StringBuilder string_builder, float float_val, uint decimal_places, uint pad_amount)
        {
            Concat(string_builder, float_val, decimal_places, pad_amount, ms_default_pad_char);
            return string_builder;
        }
    }
}
