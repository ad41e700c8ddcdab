/*
 * Reads resources embedded in the executing assembly. It can list their names, open one as a
 * stream, or copy one to a temporary file and return that file opened at position 0.
 * getResourceFileStream builds on getResourceStream, and each method reports failure by returning
 * null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace Rennonor.Utilities
{
    public class DResource
    {
        public List<String> getResourceList() {
            try
            {
                List<String> list = new List<string>();
                Assembly a = Assembly.GetExecutingAssembly();
                foreach(string item in a.GetManifestResourceNames()) {
                    list.Add(item);
                }
                return list;
            }
            catch {
                // A failure while listing yields null, not an empty list.
                return null;
            }
        }

        public Stream getResourceStream(String name)
        {
            try
            {
                return Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
            }
            catch {
                return null;
            }
        }

        /// <summary>
        /// Returns null when the resource cannot be opened or no temp file can be created;
        /// otherwise the caller owns and must close the FileStream.
        /// </summary>
        public FileStream getResourceFileStream(String name) {
            FileStream fs = null;
            Stream s = this.getResourceStream(name);
            if (s != null) {
                int count = 1;
                while (true)
                {
                    try
                    {
                        // Names run dnt001.tmp, dnt002.tmp and onward in the common templates
                        // folder; FileMode.Create overwrites an existing file.
                        String tmpFilename = String.Format("{0}\\dnt{1:000}.tmp", Environment.GetFolderPath(Environment.SpecialFolder.CommonTemplates), count);
                        fs = new FileStream(tmpFilename, FileMode.Create);
                    }
                    catch (Exception)
                    {
                        count++;
                        // count starts at 1 and is checked after incrementing, so names 001
                        // through 009 are tried: nine attempts.
                        if (count >= 10)
                        {
                            s.Close();
                            return null;
                        }
                        continue;
                    }
                    break;
                }

                int bytesRead;
                byte[] buffer = new byte[8192];
                while ((bytesRead = s.Read(buffer, 0, buffer.Length)) > 0)
                {
                    fs.Write(buffer, 0, bytesRead);
                }
                s.Close();
                // Rewinds so the caller reads the copied content from the start.
                fs.Position = 0;
            }
            return fs;
        }
    }
}
