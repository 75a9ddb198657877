/*
 * Copies the in-memory word book to a backup file in isolated storage and restores it from there.
 * A restore replaces the book, rebuilds the queue, saves the restored book as the user word book,
 * and sets the refresh flag so the review page fetches a word on its next visit.
 */
using System.IO.IsolatedStorage;
using System.Windows;
using EbbinghausWord.Entities;

namespace EbbinghausWord.BLL
{
   public class BackupManager
    {
        public static void BackupWorkbook()
        {
            StoreManager.SaveUserWordBookFile(WordBookManager.WordBook, SystemConfig.BackupFileName);
        }

        public static void ResotreWorkbook()
        {
            // The book is replaced before the queue is rebuilt because a saved queue file is
            // resolved against WordBook by English text.
            WordBookManager.WordBook = StoreManager.OpenFile(SystemConfig.BackupFileName);
            WordQueueManager.InitQueue();
            StoreManager.SaveUserWordbook();
            WordBookManager.IsNeedReflesh = true;
        }

        public static bool IsExistBackup()
        {
            return StoreManager.IsFileExist(SystemConfig.BackupFileName);
        }

        public static string GetBackupDate()
        {
            if (!IsExistBackup())
            {
                return "(无)";
            }
            return StoreManager.GetFileLastWriteTime(SystemConfig.BackupFileName).ToString("yyyy-MM-dd HH:mm:ss");
        }


    }
}
