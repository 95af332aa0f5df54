/*
 * Turns numbers into short strings with two truncated decimals and a magnitude suffix, such as
 * 12345 into 12.34K. Each public Format overload reduces its input to a digit string, and
 * FormatNumberString picks the thousands path for four to six digits or the general path for
 * longer strings, which asks GetSuffixForNumber for K, M, B, T, Q or a generated letter suffix.
 */
using System;
using System.Numerics;
using UnityEngine;
using UnityEngine.UI;

namespace RenleZa {
    public class NumericalFormatter {

        public NumericalFormatter() { }

        public static string Format(BigInteger number) {
            return FormatNumberString(number.ToString());
        }

        public static string Format(double number) {
            if (number < 1000) {
                // Values under 1000 are rounded up, so 12.3 gives 13.
                return Math.Ceiling(number).ToString();
            }

            var seperator = new[] { '.' };
            // The "#" format rounds to a whole number with no decimal part before the digits are
            // counted.
            var numberAsString = number.ToString("#");
            var parts = numberAsString.Split(seperator);

            if(parts.Length > 1) {
                numberAsString = parts[0];
            }

            return FormatNumberString(numberAsString);
        }

        public static string Format(int number) {
            if (number < 1000) {
                // Anything under 1000, negatives included, is returned unchanged.
                return number.ToString();
            }

            return FormatNumberString(number.ToString());
        }

        private static string FormatNumberString(string number) {
            //Ignore if below 1000:
            if (number.Length < 4) {
                return number;
            }

            //For number between 1000 (inclusive) and 1 million
            if (number.Length < 7) {
                return FormatThousands(number);
            }

            return FormatGeneral(number);
        }

        private static string FormatThousands(string number) {
            // For "12345" the leading part is "12" and the next two digits "34" become the
            // decimals, giving 12.34K; the third digit is dropped, not rounded.
            var numberToDisplay = number.Substring(0, number.Length - 3);
            var startIndexOfDecimals = number.Length - 3;
            var decimals = string.Empty;

            if (startIndexOfDecimals > number.Length - 1) {
                decimals = number.Substring(number.Length - 3);
            } else {
                decimals = number.Substring(number.Length - 3, 2);
            }

            return CreateNumericalFormat(numberToDisplay, decimals, "K");
        }

        private static string CreateNumericalFormat(string leadingNumbers, string decimals, string suffix) {
            return string.Format("{0}.{1}{2}", leadingNumbers, decimals, suffix);
        }

        private static string FormatGeneral(string number) {
            //Find index after which we need to add decimals:
            var moduloThousands = (number.Length - 7) % 3;
            var indexOfDecimals = moduloThousands + 1;
            var leadingNumbers = number.Substring(0, indexOfDecimals);
            var decimals = number.Substring(indexOfDecimals, 2);
            var suffix = GetSuffixForNumber(number);

            return CreateNumericalFormat(leadingNumbers, decimals, suffix);
        }

        private static string GetSuffixForNumber(string number) {
            // Counts whole groups of three after the first digit: 4 to 6 digits give 1 (K), 7 to 9
            // give 2 (M).
            var numberOfThousands = (number.Length - 1) / 3;
            switch (numberOfThousands) {
                case 1:
                    return "K";
                case 2:
                    return "M";
                case 3:
                    return "B";
                case 4:
                    return "T";
                case 5:
                    return "Q";
                default:
                    // Past Q, the remaining group count starts letter suffixes at 1, so a 19-digit
                    // number gets A.
                    return GetProceduralSuffix((numberOfThousands - 5));
            }
        }

        private static string GetProceduralSuffix(int numberOfThousandsAfterQ) {
            if (numberOfThousandsAfterQ < 27) {
                // 64 + n maps 1 to A through 26 to Z in ASCII.
                return ((char)(64 + numberOfThousandsAfterQ)).ToString();
            }

            //Rule: For every 26 values, start over with the first character but add another letter:
            var startIndexOverRule = numberOfThousandsAfterQ % 26;
            // n = 27 gives AA, 52 gives AZ and 53 gives BA; a remainder of 0 means Z.
            var lastCharacter = startIndexOverRule == 0 ? "Z" : ((char)(64 + startIndexOverRule)).ToString();

            var firstCharacter = ((char)((numberOfThousandsAfterQ - 1) / 26 + 64)).ToString();

            return firstCharacter + lastCharacter;
        }
    }

    public static class NumericalFormatterExtension {
        /// <summary>
        /// Extension form so a double can call value.Format().
        /// </summary>
        public static string Format(this double number) {
            return NumericalFormatter.Format(number);
        }
    }
}
