/*
 * UI color constants. Six color names come first. Each of those six colors then gets a background
 * hex value and a text hex value. After that come older background values and a few single-purpose
 * colors.
 */
namespace NoteDeFraisPortable
{
    public static class ColorsConstants
    {
        public const string WhiteStr = "white";
        public const string BlueStr = "blue";
        public const string YellowStr = "yellow";
        public const string GreenStr = "green";
        public const string RedStr = "red";
        public const string GreyStr = "grey";

        public const string GreyBorderColor = "#C0C6D6";

        public const string WhiteStateBgColor = "#FFFFFF";
        public const string BlueStateBgColor = "#D6E0FF";
        public const string YellowStateBgColor = "#FDF4D3";
        public const string GreenStateBgColor = "#D0F5E8";
        public const string RedStateBgColor = "#F6D9D9";
        public const string GreyStateBgColor = "#E6EAF3";

        /// <summary>
        /// White and grey state text share one hex value, so the two look the same as text.
        /// </summary>
        public const string WhiteStateTextColor = "#2F455C";
        public const string BlueStateTextColor = "#2952CC";
        public const string YellowStateTextColor = "#876D14";
        public const string GreenStateTextColor = "#0C7A53";
        public const string RedStateTextColor = "#A83232";
        public const string GreyStateTextColor = "#2F455C";

        /// <summary>
        /// Older backgrounds exist for five of the six colors, with none for white. The old blue
        /// and old grey backgrounds equal the current blue and grey text values.
        /// </summary>
        public const string OldBlueStateBgColor = "#2952CC";
        public const string OldYellowStateBgColor = "#C49F1D";
        public const string OldGreenStateBgColor = "#10A36E";
        public const string OldRedStateBgColor = "#D23F3F";
        public const string OldGreyStateBgColor = "#2F455C";

        public const string TitleAndroid = "#212121";

        public const string PlaceHolderProject = "#727272";
    }
}
