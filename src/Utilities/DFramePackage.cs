namespace Rennonor.Utilities
{
    /// <summary>
    /// One media frame taken out of a stream by a parser.
    /// </summary>
    public class DFramePackage
    {
        public DMedia media { get; set; }
        public byte[] frame { get; set; }
        public int length { get; set; }
    }
}
