/*
 * Wraps the application's isolated store, which a static constructor opens once. Collections are
 * saved as one ToString line per item. Files are read back through
 * WordEntity.CreateEntityFromString, and each word then takes its translation and phonetic from
 * the dictionary, so those come from the XML rather than from the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Text;
using System.Windows;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
    public static class StoreManager
    {
        private static readonly IsolatedStorageFile _isolatedStorageFile;

        static StoreManager()
        {
            _isolatedStorageFile = IsolatedStorageFile.GetUserStoreForApplication();
        }
        public static void SaveUserWordbook()
        {
            // Reading WordBook here may first load or build the book.
            WordBookManager.WordBook.SaveUserWordBookFile(SystemConfig.UserWordkBookFileName);
        }

        public static bool IsFileExist(string fileName)
        {
            return _isolatedStorageFile.FileExists(fileName);
        }

        public static void DeleteFile(string fileName)
        {
            _isolatedStorageFile.DeleteFile(fileName);
        }

        public static DateTimeOffset GetFileLastWriteTime(string fileName)
        {
            return _isolatedStorageFile.GetLastWriteTime(fileName);
        }

        public static void SaveUserWordBookFile<T>(this IEnumerable<T> collection, string fileName)
        {
            // FileMode.Create truncates an existing file, so the file holds exactly the current
            // collection; the whole text is built in memory and written in one call.
            var fileStream = _isolatedStorageFile.OpenFile(fileName, FileMode.Create, FileAccess.ReadWrite);

            var sr = new StreamWriter(fileStream);
            StringBuilder sb = new StringBuilder();
            foreach (var item in collection)
            {
                sb.AppendLine(item.ToString());
            }
            sr.Write(sb.ToString());
            sr.Close();
            fileStream.Close();
        }

        public static List<WordEntity> OpenFile(string fileName)
        {
            // OpenOrCreate makes a missing file read as an empty list and also leaves an empty
            // file behind, so a later IsFileExist check returns true.
            var fileStream = _isolatedStorageFile.OpenFile(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite);

            var sr = new StreamReader(fileStream);

            var wordList = new List<WordEntity>();
            // Fetched before reading, so this call may trigger the XML load.
            var dictionary = DictionaryManager.GetWordDictionary();
            while (true)
            {
                var line = sr.ReadLine();
                if (line == null)
                {
                    break;
                }
                try
                {
                    // A line that fails to parse is reported in a message box and skipped, so the
                    // list can be shorter than the file.
                    wordList.Add(WordEntity.CreateEntityFromString(line));
                }
                catch (Exception)
                {
                    MessageBox.Show("ErrorLine : " + line);
                }

            }

            fileStream.Close();
            wordList.ForEach(x => {
                try
                {
                    // A word missing from the dictionary raises KeyNotFoundException; a message is
                    // shown and the word stays in the list with the values it already had.
                    x.Chinese = dictionary[x.English].Chinese;
                    x.Soundmark = dictionary[x.English].Soundmark;
                }
                catch (Exception)
                { 
                    MessageBox.Show(x.English+"在词典中不存在！");
                }
                    });
            return wordList;
        }
    }
}
