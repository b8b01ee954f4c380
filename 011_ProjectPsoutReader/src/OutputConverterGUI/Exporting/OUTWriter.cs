/*
 * Formats trace values into fixed-width OUT text rows. Each row r takes element r of every column
 * array, and each value gets one of four layouts chosen by its magnitude. Each row ends with a
 * line break. WriteValues writes straight to the stream. WriteValuesAlt gathers rows in one static
 * StringBuilder shared by all calls and writes it out in blocks.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;

using Culture = OutputConverterGUI.Exporting.BaseExporter;

using IO = System.IO;

namespace OutputConverterGUI.Exporting
{
    /// <summary>
    /// A static class where the OUT writing method is stored.
    /// </summary>
    internal static class OUTWriter
    {
        private static StringBuilder oBuilder = new StringBuilder();

        private static Stopwatch stopwatch = new Stopwatch();

        private const int BUILDER_MAX_CAPACITY = 150_000;

        /// <summary>
        /// Column c is values[c] and each row reads index r across all columns, so every array
        /// needs at least row_count entries.
        /// </summary>
        internal static void WriteValues(IO.StreamWriter sw, int row_count, double[][] values)
        {
            for (int r = 0; r < row_count; r++)
            {
                for (int c = 0; c < values.Length; c++)
                    writeValue(values[c][r], sw);
                sw.WriteLine();
            }
        }

        internal static void WriteValuesAlt(IO.StreamWriter sw, int row_count, double[][] values)
        {
            try
            {
                StringBuilder builder = oBuilder;
                // With 3 columns this gives 50,000. Within a 512-row call the builder is then
                // written out at r = 1, after the first row, and again at the end.
                int iterations = BUILDER_MAX_CAPACITY / values.Length;

                for (int r = 0; r < row_count; r++)
                {
                    if (r % iterations == 1)
                    {
                        sw.Write(builder.ToString());
                        builder.Clear();
                    }

                    for (int c = 0; c < values.Length; c++)
                        buildValue(values[c][r], builder);
                    builder.AppendLine();
                }

                sw.Write(builder.ToString());
                builder.Clear();
            }
            catch (Exception e) when (!ExceptionHandler.IsCritical(e))
            {
                // Clears the shared builder so the next call does not start with half-written
                // rows, then rethrows.
                oBuilder.Clear();
                throw;
            }
        }


        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void writeValue(double value, IO.StreamWriter sw)
        {
            // Formats with the writer's own format provider. The truncated case below uses
            // BaseExporter's Culture.
            double abs = Math.Abs(value);

            // Zero and values from 1 up to but not including 10 get 13 decimals right-aligned in
            // 19 characters, then five spaces.
            if (value == 0 || (abs >= 1 && abs < 10))
            {
                sw.Write("{0, 19:N13}     ", value);
                return;
            }
            // Values from 0.1 up to but not including 1 get 14 decimals in the same width.
            if (abs >= 0.1 && abs < 1)
            {
                sw.Write("{0, 19:N14}     ", value);
                return;
            }
            // Very small or very large magnitudes use exponent form: a literal leading 0, a
            // 14-digit fraction and a signed exponent of at least two digits. It is right-aligned
            // in 23 characters with one trailing space, so each column stays 24 characters wide.
            if (abs < 0.1 || abs >= 1e14)
            {
                sw.Write("{0, 23:\\0.00000000000000E+00} ", value);
                return;
            }

            // Values from 10 up to but not including 1e14 are cut to 15 characters, or 16 for
            // negatives to make room for the sign. Group separators added by N count toward that.
            // With a '.' separator, 123.456 becomes "123.45600000000".
            int n = (value > 0) ? 15 : 16;
            sw.Write("{0, 19}     ", value.ToString("N13", Culture.Culture).Substring(0, n));
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        internal static void buildValue(double value, StringBuilder builder)
        {
            // Same four layouts as writeValue, but every format uses BaseExporter's Culture.
            double abs = Math.Abs(value);

            if (value == 0 || (abs >= 1 && abs < 10))
            {
                builder.AppendFormat(Culture.Culture, "{0, 19:N13}     ", value);
                return;
            }
            if (abs >= 0.1 && abs < 1)
            {
                builder.AppendFormat(Culture.Culture, "{0, 19:N14}     ", value);
                return;
            }
            if (abs < 0.1 || abs >= 1e14)
            {
                builder.AppendFormat(Culture.Culture, "{0, 23:\\0.00000000000000E+00} ", value);
                return;
            }

            int n = (value > 0) ? 15 : 16;
            builder.AppendFormat(Culture.Culture, "{0, 19}     ", value.ToString("N13", Culture.Culture).Substring(0, n));
        }
    }
}
