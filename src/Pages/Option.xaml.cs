/*
 * Options page for study records: backup and restore, clearing, and rebuilding the word book in
 * order or shuffled. Each destructive action asks for OK or Cancel first and does nothing on
 * Cancel. The restore button's enabled state and the backup date text come from BackupManager on
 * load and again after each backup.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using EbbinghausWord.BLL;

namespace EbbinghausWord.Pages
{
    /// <summary>
    /// 配置界面
    /// </summary>
    public partial class Option : PhoneApplicationPage
    {
        public Option()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Restore is offered only while a backup exists.
            restore.IsEnabled = BackupManager.IsExistBackup();
            RefreshBackupTextBlock();
        }

        //更新备份日期界面
        private void RefreshBackupTextBlock()
        {
            backupTextBlock.Text = BackupManager.GetBackupDate();
        }

        //备份按钮事件
        private void backup_Click(object sender, RoutedEventArgs e)
        {
            BackupManager.BackupWorkbook();
            MessageBox.Show("学习记录备份成功！");
            // Checked again so the restore button turns on after the first backup.
            restore.IsEnabled = BackupManager.IsExistBackup();
            RefreshBackupTextBlock();
        }

        //恢复按钮事件
        private void restore_Click(object sender, RoutedEventArgs e)
        {
            // This local restore hides the restore button field inside this method and holds only
            // the dialog result.
            var restore = MessageBox.Show("恢复学习记录将您的学习记录恢复到上次执行备份的时刻，同时会导致当前的学习进度丢失，确认恢复吗？", "提示", MessageBoxButton.OKCancel);
            if (restore == MessageBoxResult.OK)
            {
                BackupManager.ResotreWorkbook();
                MessageBox.Show("恢复学习记录成功！");
            }
        }

        //清除缓存事件
        private void clearCache_Click(object sender, RoutedEventArgs e)
        {
            var clear = MessageBox.Show("清除学习记录将清除您所有的学习记录，导致当前的学习进度丢失，确认清除吗？", "提示", MessageBoxButton.OKCancel);
            if (clear == MessageBoxResult.OK)
            {
                WordBookManager.ClearWorkbook();
                MessageBox.Show("清除学习记录成功！");
            }
        }

        //顺序排列
        private void orderButton_Click(object sender, RoutedEventArgs e)
        {
            var order = MessageBox.Show("顺序排列将您当前的单词本按顺序重建，该操作不会造成学习进度丢失，确认顺序排列吗？", "提示", MessageBoxButton.OKCancel);
            if (order == MessageBoxResult.OK)
            {
                WordBookManager.OrderWordBook();
                // The queue is rebuilt from the reordered word book, then IsNeedReflesh is set to
                // mark that the order changed.
                WordQueueManager.InitQueue();
                WordBookManager.IsNeedReflesh = true;
                MessageBox.Show("顺序排列完成！");
            }
        }

        //乱序排列
        private void unorderButton_Click(object sender, RoutedEventArgs e)
        {
            var unorder = MessageBox.Show("乱序排列将您当前的单词本按乱序重建，该操作不会造成学习进度丢失，确认乱序排列吗？", "提示", MessageBoxButton.OKCancel);
            if (unorder == MessageBoxResult.OK)
            {
                WordBookManager.UnorderWordBook();
                // Same steps as ordering: rebuild the queue from the shuffled book, then set
                // IsNeedReflesh.
                WordQueueManager.InitQueue();
                WordBookManager.IsNeedReflesh = true;
                MessageBox.Show("乱序排列完成！");
            }
        }
    }
}
