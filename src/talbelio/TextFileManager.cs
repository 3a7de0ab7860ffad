/*
 * Static helpers for plain text. They read the first line of a local file, write a string as a
 * file's whole content, and split TSV or CSV text into rows of fields. The reader and writer are
 * closed before each method returns, and parsing works on an in-memory string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace talbelio
{
    //! テキストファイルを取り扱うクラス
    public class TextFileManager
    {
        /// <summary>
        /// ローカルに保存してあるファイルの先頭行を読み込む
        /// </summary>
        public static string ReadLocalFile(string Path)
        {
            StreamReader streamReader = null;
            string str = null;
            // A missing file gives null instead of an exception. Only the first line is returned,
            // so a string with line breaks written by WriteLocalFile reads back as its first line
            // only.
            if (File.Exists(Path))
            {   //! 存在していればデータを読み込む
                streamReader = new StreamReader(Path);
                str = streamReader.ReadLine();
                streamReader.Close();
            }

            return str;
        }

        /// <summary>
        /// ローカルにファイルを保存する
        /// </summary>
        public static bool WriteLocalFile(string path, string sourceString)
        {
            StreamWriter _file = null;

            // CreateText replaces any existing file at path, so each call overwrites rather than
            // appends; WriteLine also adds a trailing newline. A file that can't be opened gives
            // null, so the method returns false.
            try
            {
                _file = File.CreateText(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
            }

            if (_file == null)
            {   //!ファイルが開けない場合
                Debug.LogWarning("PlayerPrefs::Flush() opening file for writing failed: " + path);
                return false;
            }

            //! ファイルに書き込み
            _file.WriteLine(sourceString);
            _file.Close();

            return true;

        }

        //! Textを解析して期待するリストを返す
        private static List<string[]> FormatTextToList(string str, string sep)
        {
            List<string[]> list = new List<string[]>();

            StringReader reader = new StringReader(str);

            while (reader.Peek() > -1)
            {
                string line = reader.ReadLine();

                // Split treats each character of sep as a separator and does no quoting. For
                // example, "1\t2\n3" gives rows [1,2] and [3], and an empty line gives a single
                // empty field.
                list.Add(line.Split(sep.ToCharArray()));
            }

            return list;
        }

        //! Tsvを解析して期待するリストを返す
        public static List<string[]> FormatTsvToList(string str)
        {
            return FormatTextToList(str, "\t");
        }

        //! Csvを解析して期待するリストを返す
        public static List<string[]> FormatCsvToList(string str)
        {
            return FormatTextToList(str, ",");
        }
    }

}// namespace talbelio
