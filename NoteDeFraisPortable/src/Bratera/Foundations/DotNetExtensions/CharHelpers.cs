namespace Bratera.Foundations.DotNetExtensions
{
    public static class CharHelpers
    {
        /// <summary>
        /// True for a Latin letter without diacritic, upper or lower case.
        /// </summary>
        public static bool IsAtoZ(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}
