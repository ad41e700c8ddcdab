namespace Rennonor.Utilities {
    /// <summary>
    /// Frame package carrying an Advanced IP-Camera Stream (ACS) header
    /// </summary>
    public class DAcsPackage : DFramePackage {
        /// <summary>
        /// The parser sets this to DAcsVideoHeader or DAcsAudioHeader, depending on the type code.
        /// </summary>
        public DAcsHeader header { get; set; }

        public DAcsPackage() {
        }
    }
}
