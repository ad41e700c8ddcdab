/*
 * Maps a protocol version string to the name of an embedded XML resource and opens it as a stream.
 * Versions not in the table fall back to the first row. It also turns dotted version strings into
 * integers that can be compared with the NIPCA_1_9_x constants.
 */
using System;
using System.Windows.Forms;
using Rennonor.Utilities;
using System.IO;

namespace Rennonor.nipca
{
    public class nipca_manager
    {

        public static string NIPCA_DEFAULT_VER = "1.9.7";
        // resouses variable
        private static string[,] _nipca_resouses = new string[,]{
          {"default","Rennonor.nipca.nipca_1_9_6.xml"}, 
          {"1.9","Rennonor.nipca.nipca_1_9_5.xml"}, 
          {"1.9.5","Rennonor.nipca.nipca_1_9_5.xml"}, 
          {"1.9.6","Rennonor.nipca.nipca_1_9_6.xml"},
          {"1.9.7","Rennonor.nipca.nipca_1_9_7.xml"},
          {"1.9.8","Rennonor.nipca.nipca_1_9_8.xml"},
        };
  
        public static int NIPCA_1_9_5 = 10905;
        public static int NIPCA_1_9_6 = 10906;
        public static int NIPCA_1_9_7 = 10907;
        public static int NIPCA_1_9_8 = 10908;

	

        /// <summary>
        /// Exact string match on column 0. For example, "1.9.6" gives
        /// "Rennonor.nipca.nipca_1_9_6.xml", while "2.0" or null gives the "default" row's
        /// resource.
        /// </summary>
        static string getNipcaResFilePath(string version)
        {
            for (int i = 0; i < _nipca_resouses.GetLength(0); i++)
            {
                if (string.Equals(version, _nipca_resouses[i, 0]))
                    return _nipca_resouses[i, 1];
            }
            return _nipca_resouses[0, 1];
        }

        /// <summary>
        /// Returns whatever DResource.getResourceStream gives; callers treat a null stream as a
        /// missing resource.
        /// </summary>
        public static Stream getNipcaResourceStream(string version)
        {
            string resouceName = getNipcaResFilePath(version);
            DResource d = new DResource();
            return d.getResourceStream(resouceName);

        }

        /// <summary>
        /// Weights each dotted part by 100 per position, counting from the right. For example,
        /// "1.9.7" gives 7 + 9*100 + 1*10000 = 10907, which equals NIPCA_1_9_7. A part that
        /// DUtil.StrToInt rejects adds 0 but still moves the weight.
        /// </summary>
        static public int getNipcaVersionInt(string version)
        {
            if (string.IsNullOrEmpty(version))
                return 0;
            string[] nip_ver = version.Split('.');
            int ver = 0;
            int weight = 1;
            int nip;
            for (int i = nip_ver.GetLength(0) - 1; i >= 0; i--)
            {
                nip = 0;
                if (DUtil.StrToInt(nip_ver[i], out nip))
                {
                    ver = ver + (nip * weight);
                }
                weight = weight * 100;
            }
            return ver;
        }


    }
}
