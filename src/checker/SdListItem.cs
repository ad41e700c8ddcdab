/*
 * Parses one SD listing entry of four pipe-separated fields and checks it. The constructor sets
 * ValidFormat only when there are exactly four fields. CheckItem then requires fileType "f" or
 * "d", a recording type of exactly one of six letters, and a file size that passes DUtil.StrIsInt.
 * All string comparisons are case-sensitive.
 */
using Rennonor.Utilities;
using System;

namespace Rennonor.checker
{
    public class SdListItem
    {
        public string SdListItemStr;
        public bool ValidFormat = false;
        
        public string fileName = "";
        public string fileType = "";
        public string recordingType = ""; //"d|m|n|s|h|c"
        public string fileSize = "";

        public SdListItem(string sdListItem)
        {
            this.SdListItemStr = sdListItem;
            // For example "a.mp4|f|m|1024" fills all four fields, and any other part count leaves
            // them empty and ValidFormat false.
            string[] sArray = sdListItem.Split('|');

            //check
            if (sArray.Length != 4)
            {
                return;
            }
            else
            {
                this.fileName = sArray[0];
                this.fileType = sArray[1];
                this.recordingType = sArray[2];
                this.fileSize = sArray[3];
                this.ValidFormat = true;
            }
        }

        public bool CheckItem()
        {
            //check
            if (ValidFormat == false)
            {
                return false;
            }

            //fileType
            if(string.Equals(fileType, "f") == false)
            {
                // Only "f" and "d" pass; anything else, including "F", fails.
                if(string.Equals(fileType, "d") == false)
                {
                    return false;
                }
            }

            //recordingType
            if(string.Equals(recordingType, "d") == false)
            {
                // The nested checks accept only an exact match with d, m, n, s, h or c, so "" or
                // "dm" are rejected.
                if( string.Equals(recordingType, "m") == false)
                {
                    if (string.Equals(recordingType, "n") == false)
                    {
                        if (string.Equals(recordingType, "s") == false)
                        {
                            if (string.Equals(recordingType, "h") == false)
                            {
                                if (string.Equals(recordingType, "c") == false)
                                {
                                    return false;
                                }
                            }    
                        }
                    }
                }
            }

            //fileSize
            if (DUtil.StrIsInt(fileSize) == false)
            {
                // Only the form of the size is checked; its value is not bounded.
                return false;
            }

            return true;
        }
    }
}
