/*
 * Dumps each buffer it is given into its own numbered .dat file inside a per-model folder. Open
 * wipes and recreates that folder and resets the counter, so it has to run before any Write. Each
 * Write then opens, fills and closes one file, and Close releases any file still held.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Rennonor.Utilities
{
    internal class DDumpRawData
    {

        private string _folderPath;
        private string _rootPath;
        private string _modelName;
        /// <summary>
        /// Number of the last file created. _OpenFile raises it before trying to open, so a failed
        /// open still uses up a number.
        /// </summary>
        private Int32 _fileCounter;
        private FileStream _fs;
        private BinaryWriter _binWriter;


        public DDumpRawData()
        {
            _folderPath = "";
            _rootPath = "";
            _modelName = "";
            _fileCounter = 0;
            _fs = null;
            _binWriter = null;
        }

        public bool Open(string path, string modelname)
        {
            _rootPath = path;
            _modelName = modelname;
            _fileCounter = 0;

            // With root "dump" and model "cam" this gives "dump\cam"; the separator is always a
            // backslash.
            _folderPath = string.Format("{0}\\{1}", _rootPath, _modelName);

            // Any earlier dump for the same model is deleted with everything in it, so each Open
            // starts from an empty folder. Open has no try, so a failing delete or create throws
            // to the caller instead of returning false.
            if (Directory.Exists(_folderPath))
            {
                Directory.Delete(_folderPath, true);
            }

            Directory.CreateDirectory(_folderPath);

            return true;
        }

        public void Close()
        {
            _CloseFile();
        }

        private bool _OpenFile()
        {
            // A file left open by a write that threw is closed before the next one opens.
            _CloseFile();
            try
            {
                _fileCounter++;
                // D8 pads the counter to eight digits, so the third file is 00000003.dat and the
                // names sort in write order.
                var path = string.Format("{0}\\{1:D8}.dat", _folderPath, _fileCounter);
                _fs = File.Open(path, FileMode.Create);
                _binWriter = new BinaryWriter(_fs);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private void _CloseFile()
        {
            if (_binWriter != null)
            {
                _binWriter.Close();
            }
            _binWriter = null;

            if (_fs != null)
            {
                _fs.Close();
            }
            _fs = null;
        }

        public void Write(byte[] data, int offset, int count)
        {
            // If the file cannot be opened, the data is dropped with no error reported.
            if (_OpenFile())
            {
                _binWriter.Write(data, offset, count);
            }
            _CloseFile();
        }

        public void Write(byte[] data)
        {
            if (_OpenFile())
            {
                _binWriter.Write(data);
            }
            _CloseFile();
        }
    }
}
