/*
 * Plain data holder that stores a name, an integer image resource and a label, all filled in by
 * its constructor.
 */
namespace com.quadeVo.Fragments
{
    class SlidingMenuItem
    {
        public string Nom { get; set; }
        public int ImageResource { get; set; }
        public string Label { get; set; }
        public SlidingMenuItem(string name, int imageRes, string label)
        {
            Nom = name;
            ImageResource = imageRes;
            Label = label;
        }
    }
}
