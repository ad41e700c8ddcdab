/*
 * Reassembles ACS video and audio packets from bytes fed in arbitrary chunks. Each getFrame call
 * runs a state machine over the queued bytes: find a start code, wait for the 40-byte header, then
 * wait for the payload, returning false and keeping its stage whenever data runs short.
 */
using System;

namespace Rennonor.Utilities {
    internal class DAcsParser : IBaseParser {
        private enum STAGE {
            LEAD = 1,
            HEAD = 2,
            FRAME = 3,
            NONE = 99
        };

        /// <summary>
        /// Persists between getFrame calls, so a partial header or payload waits until feedDatas
        /// supplies the rest.
        /// </summary>
        STAGE _stage = STAGE.LEAD;

        DDataQueue _dataQueue = new DDataQueue();
        byte[] _headBuff = new byte[40];
        DDataQueue _frameQueue = new DDataQueue();
        int _frameLength = 0;
        DAcsPackage _acsPackage;

        public DAcsParser() {
            _stage = STAGE.LEAD;
            Array.Clear(_headBuff, 0, _headBuff.Length);
        }

        ~DAcsParser() {
            _dataQueue = null;
        }

        //
        // Methods
        //
        private Boolean ParseFrame(ref DFramePackage frame) {
            Boolean ret = false;

            while (true) {
                switch (_stage) {
                    case STAGE.LEAD:
                        // Slides a four-byte window: each new byte lands at index 3, and the
                        // window is accepted only when it reads 00 00 01 F5 (video) or 00 00 01 F6
                        // (audio); control packets with F7 are passed over.
                        int got = _dataQueue.Dequeue(_headBuff, 3, 1);
                        if (_headBuff[3] == (byte)0xf5 || _headBuff[3] == (byte)0xf6) {
                            if (_headBuff[2] == 0x01 && _headBuff[1] == 0x00 && _headBuff[0] == 0x00) {//check header
                                _stage = STAGE.HEAD;
                                break;
                            }
                        }
                        if (got > 0) {//copy char
                            Array.Copy(_headBuff, 1, _headBuff, 0, 3);

                        } else {
                            ret = false;
                            return ret;
                        }
                        break;
                    case STAGE.HEAD:
                        // The four start-code bytes are already in place, so the rest of the
                        // 40-byte header is 36 bytes; with fewer queued nothing is consumed and
                        // the call returns false.
                        if (_dataQueue.Length < (_headBuff.Length - 4)) {
                            ret = false;
                            return ret;
                        }
                        _acsPackage = new DAcsPackage();
                        _dataQueue.Dequeue(_headBuff, 4, _headBuff.Length - 4);//move remaining 36 bytes.
                        if (_headBuff[3] == (byte)0xf5) {
                            _acsPackage.media = DMedia.VIDEO;
                            _acsPackage.header = new DAcsVideoHeader(_headBuff);
                        } else if (_headBuff[3] == (byte)0xf6) {
                            _acsPackage.media = DMedia.AUDIO;
                            _acsPackage.header = new DAcsAudioHeader(_headBuff);
                        }
                        // A length above int.MaxValue cannot size a byte array, so the header is
                        // dropped and the scan for a new start code resumes.
                        if (_acsPackage.header.ulDataLength > int.MaxValue) {
                            Array.Clear(_headBuff, 0, _headBuff.Length);
                            _stage = STAGE.LEAD;
                            break;
                        }
                        _frameLength = (int)_acsPackage.header.ulDataLength;
                        _frameQueue.Clear();
                        // Clearing the window keeps leftover start-code bytes from matching again
                        // when the next scan begins.
                        Array.Clear(_headBuff, 0, _headBuff.Length);
                        _stage = STAGE.FRAME;
                        break;
                    case STAGE.FRAME:
                        if (_dataQueue.Length >= _frameLength) {
                            // The package is new for each header, so this allocates exactly the
                            // payload length; for example ulDataLength 1500 waits for 1500 queued
                            // bytes and returns a 1500-byte frame.
                            if (_acsPackage.frame == null || _acsPackage.frame.Length < _frameLength) {
                                    _acsPackage.frame = new byte[_frameLength];
                            }
                            _dataQueue.Dequeue(_acsPackage.frame, 0, _acsPackage.frame.Length);
                            _acsPackage.length = _acsPackage.frame.Length;
                            frame = _acsPackage;
                            ret = true;
                            _stage = STAGE.LEAD;
                        } else {
                            ret = false;
                        }
                        return ret;
                    default:
                        ret = false;
                        _stage = STAGE.LEAD;
                        return ret;
                }
            }
        }

        public int feedDatas(byte[] datas, int size) {
            _dataQueue.Enqueue(datas, 0, size);
            return size;
        }

        public Boolean getFrame(ref DFramePackage frame) {
            return this.ParseFrame(ref frame);
        }

        public DMedia getMediaType() {
            return _acsPackage.media;
        }
    }
}
