/*
 * Parser contract that takes raw bytes through feedDatas, returns frames by ref through getFrame,
 * and reports its media type.
 */
namespace Rennonor.Utilities
{
    public interface IBaseParser
    {
        int feedDatas(byte[] datas, int size);
        bool getFrame(ref DFramePackage frame);
        DMedia getMediaType();
    }
}
