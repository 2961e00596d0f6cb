/*
 * Loads tab-separated data sheets bundled under Resources/DataStorage into memory before the first
 * scene, and keeps a writable copy of each on disk. At startup InitData reads the sheet list and
 * copies any missing sheet to disk. It replaces R_ sheets whose bytes differ from the bundle, and
 * rebuilds RW_ sheets whose line and column counts changed, copying the saved values back in.
 * Every sheet is then parsed into a DataSheet and cached by name in _dataSheets. GetData, SetData
 * and GetDataCount read that cache, and SetData also rewrites the sheet's whole file on each
 * change.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Macaron
{
    public static class DataIOManager
    {
        /// <summary>
        /// One parsed sheet: _data maps a zero-based row index to a Hashtable of header key to cell
        /// string, and _keyList keeps the headers in file order so rows can be written back with
        /// their columns in the same order.
        /// </summary>
        private struct DataSheet
        {
            public SortedDictionary<int, Hashtable> _data;
            public List<string> _keyList;

            /// <summary>
            /// Parsing happens in the constructor, so a malformed row throws here, during InitData.
            /// </summary>
            public DataSheet(string _text)
            {
                ParseStringToDictionary(_text, out _data, out _keyList);
            }
        }

        /// <summary>
        /// Relative to Application.dataPath; only CreateDataSheetList uses it, to write the list
        /// file next to the sheet sources.
        /// </summary>
        private const string DATASTORAGE_PATH = "/Resources/DataStorage/";
        private const string DATA_SHEET_LIST_NAME = "DataSheetList";
        private const string EXTENSION = ".macaron";

        /// <summary>
        /// When false, Logger drops Log and Error messages but still prints warnings.
        /// </summary>
        private static bool _isDebugMode = true;
        /// <summary>
        /// Filled once by InitData; Dictionary.Add throws if a name repeats, so a duplicate line in
        /// the sheet list stops loading.
        /// </summary>
        private static Dictionary<string, DataSheet> _dataSheets = new Dictionary<string, DataSheet>();

        /// <summary>
        /// BeforeSceneLoad runs this once, before the first scene loads, so every sheet is cached
        /// before scene scripts query it.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void InitData()
        {
            bool _exist = true;
            string[] _dataSheetList = GetDataSheetList();

            //1. Delete Change (Compare Original File and Save File)
            for (int i = 0; i < _dataSheetList.Length; i++)
            {
                bool _result = CheckTSVExist(_dataSheetList[i]);

                // A missing disk copy is created straight from the bundled asset; an existing one
                // is checked according to its name prefix.
                if (_result == false)
                {
                    CreateTSV(_dataSheetList[i]);
                }
                else if (_result == _exist)
                {
                    // For R_ sheets, any byte difference between the disk copy and the bundle,
                    // found by comparing MD5 hex strings, replaces the disk copy with the bundle.
                    if (_dataSheetList[i].StartsWith("R_"))
                    {
                        byte[] _bytes1 = GetBytesDataFromTSV(_dataSheetList[i]);
                        byte[] _bytes2 = GetBytesDataFromResources(_dataSheetList[i]);

                        string _md5_1 = GetMD5HashCode(_bytes1);
                        string _md5_2 = GetMD5HashCode(_bytes2);

                        if (_md5_1.Equals(_md5_2) == false)
                        {
                            DeleteTSV(_dataSheetList[i]);
                            CreateTSV(_dataSheetList[i]);
                            Logger(" TSV File Change (R_) : " + _dataSheetList[i], LogType.Warning);
                        }
                    }
                    else if (_dataSheetList[i].StartsWith("RW_"))
                    {
                        int oldKeyCount = GetKeyCountFromTSV(_dataSheetList[i]);
                        int oldDataCount = GetDataCountFromTSV(_dataSheetList[i]);

                        int newKeyCount = GetKeyCountFromResources(_dataSheetList[i]);
                        int newDataCount = GetDataCountFromResources(_dataSheetList[i]);

                        if (oldKeyCount + oldDataCount != newKeyCount + newDataCount)
                        {
                            // The old disk text is parsed before the delete, since it is the only
                            // copy of the saved values.
                            string _oldText = BytesToString(GetBytesDataFromTSV(_dataSheetList[i]));
                            DataSheet _oldDataSheet = new DataSheet(_oldText);

                            DeleteTSV(_dataSheetList[i]);
                            CreateTSV(_dataSheetList[i]);

                            string _newText = BytesToString(GetBytesDataFromTSV(_dataSheetList[i]));
                            DataSheet _newDataSheet = new DataSheet(_newText);

                            _newDataSheet = MergeData(_oldDataSheet, _newDataSheet);
                            string _data = ParseDataSheetToString(_newDataSheet);

                            // The merged text goes back to disk so that the parsing loop below
                            // reads it.
                            SaveTSV(_dataSheetList[i], StringToBytes(_data));
                            Logger(" TSV File Change : (RW_) " + _dataSheetList[i], LogType.Warning);
                        }
                    }
                }
            }

            //2. Parse To Memory
            for (int i = 0; i < _dataSheetList.Length; i++)
            {
                // Reads from disk rather than Resources, so saved RW_ values are what gets cached.
                // A missing file gives null bytes, and UTF-8 decoding of null throws.
                string _text = BytesToString(GetBytesDataFromTSV(_dataSheetList[i]));
                DataSheet _dataSheet = new DataSheet(_text);

                _dataSheets.Add(_dataSheetList[i], _dataSheet);
            }

            Logger(" *** Load Complete ***");
        }

        /// <summary>
        /// Looks up the sheet, then the row index, then the column key. An unknown sheet or row
        /// throws KeyNotFoundException, while an unknown key gives a null cell and ToString throws.
        /// </summary>
        public static string GetData(string _dataSheetName, string _key, int _index)
        {
            return _dataSheets[_dataSheetName]._data[_index][_key].ToString();
        }

        /// <summary>
        /// Updates the cell in memory, then serializes the whole sheet and overwrites its file, so
        /// each call costs a full write. StringBuilder writes the value's ToString form, and it
        /// reads back as a string after the next load. A key not in _keyList is stored in memory
        /// but never written.
        /// </summary>
        public static void SetData(string _dataSheetName, string _key, int _index, object _value)
        {
            _dataSheets[_dataSheetName]._data[_index][_key] = _value;

            string _data = ParseDataSheetToString(_dataSheets[_dataSheetName]);
            SaveTSV(_dataSheetName, StringToBytes(_data));
        }

        /// <summary>
        /// Counts data rows only; the header line is not included.
        /// </summary>
        public static int GetDataCount(string _dataSheetName)
        {
            return _dataSheets[_dataSheetName]._data.Count;
        }

        /// <summary>
        /// Writes the headers joined by tabs, then a newline, then each row's cells in header
        /// order, with newlines between rows and none after the last. Rows are fetched by index 0
        /// to Count-1, matching the keys ParseStringToDictionary assigns. Example: keys {A,B} and
        /// one row {A:1,B:2} give "A\tB\n1\t2".
        /// </summary>
        private static string ParseDataSheetToString(DataSheet _dataSheet)
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < _dataSheet._keyList.Count; i++)
            {
                if (i == 0)
                {
                    sb.Append(_dataSheet._keyList[i]);
                }
                else
                {
                    sb.Append("\t");
                    sb.Append(_dataSheet._keyList[i]);
                }
            }

            sb.Append("\n");

            for (int i = 0; i < _dataSheet._data.Count; i++)
            {
                if (i != 0)
                {
                    sb.Append("\n");
                }

                for (int j = 0; j < _dataSheet._keyList.Count; j++)
                {
                    if (j == 0)
                    {
                        sb.Append(_dataSheet._data[i][_dataSheet._keyList[j]]);
                    }
                    else
                    {
                        sb.Append("\t");
                        sb.Append(_dataSheet._data[i][_dataSheet._keyList[j]]);
                    }
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Copies old values by row index and key. Columns that exist only in the new sheet, and
        /// rows past the old count, keep the bundled values; old rows past the new count are
        /// dropped. Copying the struct shares its dictionary, so the new sheet is changed in place.
        /// </summary>
        private static DataSheet MergeData(DataSheet _oldDataSheet, DataSheet _newDataSheet)
        {
            DataSheet _data = _newDataSheet;

            for (int i = 0; i < _oldDataSheet._data.Count && i < _data._data.Count; i++)
            {
                for (int j = 0; j < _oldDataSheet._keyList.Count; j++)
                {
                    // An old key that is missing from the new headers is still added to the row
                    // Hashtable, but it is never written out, because serialization follows the
                    // new key list.
                    _data._data[i][_oldDataSheet._keyList[j]] = _oldDataSheet._data[i][_oldDataSheet._keyList[j]];
                }
            }

            return _data;
        }

        private static void ParseStringToDictionary(string _data, out SortedDictionary<int, Hashtable> _sDictionary, out List<string> _keyList)
        {
            _sDictionary = new SortedDictionary<int, Hashtable>();
            _keyList = new List<string>();

            // Splits on '\n' only, so "\r\n" files keep a '\r' on the last field. Every line after
            // the header becomes a row; newlines at the end of the file start none. A row with
            // fewer fields than keys throws.
            string[] rows = _data.TrimEnd('\n').Split('\n');
            string[] datas;

            for (int i = 0; i < rows.Length; i++)
            {
                // The first line supplies the headers; each later line i is stored under key i-1,
                // so data rows are numbered from 0.
                if (i == 0)
                {
                    datas = rows[i].Split('\t');
                    for (int j = 0; j < datas.Length; j++)
                    {
                        _keyList.Add(datas[j]);
                    }
                }
                else
                {
                    Hashtable _ht = new Hashtable();
                    datas = rows[i].Split('\t');
                    for (int j = 0; j < _keyList.Count; j++)
                    {
                        // Fields beyond the header count are ignored, and Hashtable.Add throws if
                        // a header name repeats.
                        _ht.Add(_keyList[j], datas[j]);
                    }
                    _sDictionary.Add(i - 1, _ht);
                }
            }
        }

        /// <summary>
        /// Counts tab-separated fields on the first line of the bundled text. With no newline in
        /// the text, IndexOf returns -1 and Substring throws.
        /// </summary>
        private static int GetKeyCountFromResources(string _fileName)
        {
            byte[] _bytes = GetBytesDataFromResources(_fileName);
            string _string = BytesToString(_bytes);

            int _index = _string.IndexOf('\n');

            _string = _string.Substring(0, _index);

            string[] _strings = _string.Split('\t');

            return _strings.Length;
        }

        /// <summary>
        /// Counts the pieces left after splitting on newline, so a trailing newline adds an empty
        /// piece: "A\n1\n" gives 3. InitData compares this count only with the disk-side count.
        /// </summary>
        private static int GetDataCountFromResources(string _fileName)
        {
            byte[] _bytes = GetBytesDataFromResources(_fileName);
            string _string = BytesToString(_bytes);

            string[] _strings = _string.Split('\n');

            return _strings.Length;
        }

        /// <summary>
        /// Same header count as GetKeyCountFromResources, read from the disk copy instead.
        /// </summary>
        private static int GetKeyCountFromTSV(string _fileName)
        {
            byte[] _bytes = GetBytesDataFromTSV(_fileName);
            string _string = BytesToString(_bytes);

            int _index = _string.IndexOf('\n');

            _string = _string.Substring(0, _index);

            string[] _strings = _string.Split('\t');

            return _strings.Length;
        }

        /// <summary>
        /// Same line count as GetDataCountFromResources, read from the disk copy instead.
        /// </summary>
        private static int GetDataCountFromTSV(string _fileName)
        {
            byte[] _bytes = GetBytesDataFromTSV(_fileName);
            string _string = BytesToString(_bytes);

            string[] _strings = _string.Split('\n');

            return _strings.Length;
        }

        /// <summary>
        /// Each of the 16 hash bytes becomes two lowercase hex digits, giving a 32-character
        /// string; byte 0x0A, for example, becomes "0a".
        /// </summary>
        private static string GetMD5HashCode(byte[] _bytes)
        {
            MD5CryptoServiceProvider MD5Provider = new MD5CryptoServiceProvider();
            byte[] _hashCode = MD5Provider.ComputeHash(_bytes);

            StringBuilder _sb = new StringBuilder();

            for (int i = 0; i < _hashCode.Length; i++)
            {
                _sb.Append(Convert.ToString(_hashCode[i], 16).PadLeft(2, '0'));
            }

            return _sb.ToString().PadLeft(32, '0');
        }

        /// <summary>
        /// Logs and returns null when the disk copy is absent; callers pass the result straight on
        /// to decoding or hashing.
        /// </summary>
        private static byte[] GetBytesDataFromTSV(string _fileName)
        {
            string _path = GetTSVPath(_fileName);            

            if (File.Exists(_path))
            {
                return File.ReadAllBytes(_path);
            }

            Logger("GetBytesDataFromTSV : File Not Exist", LogType.Error);
            return null;
        }

        /// <summary>
        /// Copies the bundled bytes unchanged. If the asset is missing or empty, null reaches
        /// File.WriteAllBytes, and SaveTSV catches and logs the exception it throws.
        /// </summary>
        private static void CreateTSV(string _fileName)
        {
            byte[] _bytes = GetBytesDataFromResources(_fileName);
            SaveTSV(_fileName, _bytes);
        }

        /// <summary>
        /// Write exceptions are caught and logged, not rethrown.
        /// </summary>
        private static void SaveTSV(string _fileName, byte[] _bytes)
        {
            string _path = GetTSVPath(_fileName);

            try
            {
                File.WriteAllBytes(_path, _bytes);
            }
            catch
            {
                Logger("SaveTSV : File Write Error", LogType.Error);
            }
        }

        /// <summary>
        /// File.Delete does not throw for a file that is not there; other errors are logged and not
        /// rethrown.
        /// </summary>
        private static void DeleteTSV(string _fileName)
        {
            string _path = GetTSVPath(_fileName);

            try
            {
                File.Delete(_path);
            }
            catch
            {
                Logger("DeleteTSV : File Delete Error", LogType.Error);
            }
        }

        private static bool CheckTSVExist(string _fileName)
        {
            string _path = GetTSVPath(_fileName);

            if (File.Exists(_path))
                return true;

            return false;
        }

        /// <summary>
        /// Appends .macaron and puts the file in the parent folder of
        /// Application.persistentDataPath, found by cutting at the last '/'. Example: "/a/b/files"
        /// and "Sheet" give "/a/b/Sheet.macaron". The path is logged on every call.
        /// </summary>
        private static string GetTSVPath(string _fileName)
       { 
            _fileName = string.Format("{0}{1}", _fileName, EXTENSION);

            string _path = Application.persistentDataPath;
            _path = _path.Substring(0, _path.LastIndexOf('/'));
            Debug.Log("android path = " + _path);
            return Path.Combine(_path, _fileName);
        }

        /// <summary>
        /// Each newline-separated line of the DataSheetList asset is taken as a sheet name. A
        /// trailing newline adds an empty name, and Windows line endings leave a '\r' on each name.
        /// </summary>
        private static string[] GetDataSheetList()
        {
            byte[] _bytes = GetBytesDataFromResources(DATA_SHEET_LIST_NAME);
            string _string = BytesToString(_bytes);

            if (_string.Contains("\n"))
            {
                return _string.Split('\n');
            }
            else
            {
                return new string[] { _string };
            }
        }

        /// <summary>
        /// Resources.Load takes the path under a Resources folder without a file extension. It
        /// gives null for a missing asset, and this method also returns null for an empty one.
        /// </summary>
        private static byte[] GetBytesDataFromResources(string _fileName)
        {
            string _path = string.Format("{0}{1}", "DataStorage/", _fileName);
            TextAsset _textAsset = Resources.Load(_path) as TextAsset;

            if (_textAsset == null)
            {

                Logger("GetBytesDataFromResources : File Not Exist", LogType.Error);
                return null;
            }

            if (_textAsset.bytes == null || _textAsset.bytes.Length <= 0)
            {
                Logger("GetBytesDataFromResources : File Empty", LogType.Error);
                return null;
            }

            return _textAsset.bytes;
        }

        /// <summary>
        /// Rebuilds the DataSheetList text file from the .txt files in DataStorage, one name per
        /// line without extension, leaving out the list file itself.
        /// </summary>
        private static void CreateDataSheetList()
        {
            DirectoryInfo _di = new DirectoryInfo(Application.dataPath + DATASTORAGE_PATH);
            FileInfo[] _fi = _di.GetFiles("*.txt", SearchOption.TopDirectoryOnly);

            string _path = string.Format("{0}{1}{2}{3}", Application.dataPath, DATASTORAGE_PATH, DATA_SHEET_LIST_NAME, ".txt");

            if (File.Exists(_path))
            {
                File.Delete(_path);
                Logger("File Delete : DataSheetList.txt");
            }

            StringBuilder _sb = new StringBuilder();
            string _fileName = string.Empty;

            for (int i = 0; i < _fi.Length; i++)
            {
                _fileName = _fi[i].Name;
                // Cuts at the first dot, so "R_Data.v2.txt" becomes "R_Data".
                _fileName = _fileName.Substring(0, _fileName.IndexOf('.'));

                if (_fileName.Equals(DATA_SHEET_LIST_NAME))
                    continue;

                if (_sb.Length < 1)
                {
                    _sb.Append(_fileName);
                }
                else
                {
                    _sb.Append("\n");
                    _sb.Append(_fileName);
                }
            }

            File.WriteAllText(_path, _sb.ToString());
            Logger("File Create : DataSheetList.txt");
        }

        /// <summary>
        /// Encoding.UTF8.GetString keeps a leading byte order mark as U+FEFF, which then becomes
        /// part of the first header or sheet name.
        /// </summary>
        private static string BytesToString(byte[] _bytes)
        {
            return Encoding.UTF8.GetString(_bytes);
        }

        private static byte[] StringToBytes(string _string)
        {
            return Encoding.UTF8.GetBytes(_string);
        }

        #region Logger
        private static void Logger(string _log)
        {
            if (_isDebugMode == false)
                return;

            Logger(_log, LogType.Log);
        }

        /// <summary>
        /// Warnings print whatever _isDebugMode is set to; other types print only in debug mode,
        /// and types other than Log, Error and Warning are never printed.
        /// </summary>
        private static void Logger(string _log, LogType _type)
        {
            if (_isDebugMode == false && _type != LogType.Warning)
                return;

            switch (_type)
            {
                case LogType.Log: { Debug.Log(_log); } break;
                case LogType.Error: { Debug.LogError(_log); } break;
                case LogType.Warning: { Debug.LogWarning(_log); } break;
            }
        }
        #endregion
    }
}
