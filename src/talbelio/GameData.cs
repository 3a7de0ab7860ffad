/*
 * The game's save store. Values are kept in memory and read from one file under persistentDataPath
 * on first use; every Set writes them back through Flush as one line of tab-separated keys and
 * values, so a set value is kept however the app ends, as PlayerPrefs keeps it. Numbers are
 * written in the invariant culture, and a missing file means every default.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace talbelio
{
    //! PlayerPrefsの代わりにデータを保存するクラス
    public static class GameData
    {
        const string FILE_NAME = "gamedata.tsv";

        static Dictionary<string, string> data;

        static string FilePath
        {
            get { return Application.persistentDataPath + "/" + FILE_NAME; }
        }

        //! 最初に使う時にファイルから読み込む
        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                {
                    data = new Dictionary<string, string>();
                    string line = TextFileManager.ReadLocalFile(FilePath);
                    if (!string.IsNullOrEmpty(line))
                    {
                        string[] cells = TextFileManager.FormatTsvToList(line)[0];
                        for (int i = 0; i + 1 < cells.Length; i += 2)
                        {
                            data[cells[i]] = cells[i + 1];
                        }
                    }
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value;
            return Data.TryGetValue(key, out value) ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Data[key] = value.ToString(CultureInfo.InvariantCulture);
            Flush();
        }

        public static float GetFloat(string key, float defaultValue)
        {
            string value;
            return Data.TryGetValue(key, out value) ? float.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static void SetFloat(string key, float value)
        {
            Data[key] = value.ToString("R", CultureInfo.InvariantCulture);
            Flush();
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            string value;
            return Data.TryGetValue(key, out value) ? bool.Parse(value) : defaultValue;
        }

        public static void SetBool(string key, bool value)
        {
            Data[key] = value.ToString();
            Flush();
        }

        //! ファイルに書き出す
        public static void Flush()
        {
            var cells = new List<string>();
            foreach (var pair in Data)
            {
                cells.Add(pair.Key);
                cells.Add(pair.Value);
            }
            TextFileManager.WriteLocalFile(FilePath, string.Join("\t", cells));
        }
    }
}
