/*
 * Converts text to an int, giving 0 whenever parsing fails.
 */
namespace VisionFramework.Tools.Utility;

    public static class StringExtensions
    {
        public static int ToInt(this string str)
        {
            return int.TryParse(str, out var value) ? value : 0;
        }
    }
