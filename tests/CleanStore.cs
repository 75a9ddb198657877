using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using EbbinghausWord.BLL;
using EbbinghausWord.Entities;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EbbinghausWord.Tests
{
    /// <summary>
    /// The app keeps static state and isolated storage, so each test starts from an empty store,
    /// in the app's folder, where words/gre.xml is.
    /// </summary>
    public abstract class CleanStore
    {
        protected static readonly IsolatedStorageFile Store = IsolatedStorageFile.GetUserStoreForApplication();

        protected CleanStore()
        {
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
            foreach (var directory in Store.GetDirectoryNames("*"))
            {
                foreach (var file in Store.GetFileNames(directory + "/*")) Store.DeleteFile(directory + "/" + file);
            }
            foreach (var file in Store.GetFileNames("*")) Store.DeleteFile(file);
            WordBookManager.IsNeedReflesh = false;
        }

        /// <summary>
        /// Saves a word book made by hand, one entity for each dictionary word.
        /// </summary>
        protected static void SaveBook(Func<string, WordEntity> word)
        {
            DictionaryManager.GetWordDictionary().Keys.Select(word).SaveUserWordBookFile(SystemConfig.UserWordkBookFileName);
        }
    }
}
