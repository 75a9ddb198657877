/*
 * Study page that shows one word at a time with its translation hidden. Tapping the show button
 * reveals the translation and enables the remember and forget buttons. Each answer goes to
 * WordBookManager, which returns the new front of the queue, and the page shows that word with the
 * translation hidden again. The word book is saved when the page unloads, and a refresh flag set
 * elsewhere makes OnNavigatedTo fetch a word again.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using EbbinghausWord.Entities;
using EbbinghausWord.BLL;

namespace EbbinghausWord.Pages
{
    public partial class ReviewWordPage : PhoneApplicationPage
    {
        /// <summary>
        /// Bound as the DataContext; null when the queue had no word to offer.
        /// </summary>
        private WordEntity _currentWord;
        public ReviewWordPage()
        {
            InitializeComponent();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // GetNextWord returns the front without removing it, so showing the first word again
            // repeats the same word.
            ShowFirstWord();
        }

        private void ShowChinese_Click(object sender, RoutedEventArgs e)
        {
            ShowChinesePanel();
        }

        private void RemeberWord_Click(object sender, RoutedEventArgs e)
        {
            // Without this guard, RememberWord would dequeue from an empty queue and throw.
            if (_currentWord == null)
            {
                MessageBox.Show("当前没有需要记忆的单词");
                return;
            }
            _currentWord = WordBookManager.RememberWord();
            // Null when the queue emptied and the top-up found no due or new word.
            if (_currentWord == null)
            {
                MessageBox.Show("当前没有需要记忆的单词");
                return;
            }
            ShowWord();
        }

        /// <summary>
        /// With no current word the queue is empty and ForgetWord would throw, so nothing is
        /// forgotten; otherwise the word goes back in the queue, so another word always follows.
        /// </summary>
        private void ForgetWordButton_Click(object sender, RoutedEventArgs e)
        {
            if (_currentWord == null)
            {
                MessageBox.Show("当前没有需要记忆的单词");
                return;
            }
            _currentWord = WordBookManager.ForgetWord();
            ShowWord();
        }

        private void PhoneApplicationPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Only the word book is saved here; the queue is not.
            StoreManager.SaveUserWordbook();
        }

        void AboutClick(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Pages/About.xaml", UriKind.Relative));
        }
        void OptionClick(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri("/Pages/Option.xaml", UriKind.Relative));
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // The flag is cleared only after the word is reloaded.
            if (WordBookManager.IsNeedReflesh)
            {
                ShowFirstWord();
                WordBookManager.IsNeedReflesh = false;
            }
            base.OnNavigatedTo(e);
        }

        private void chinesePanel_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            HideChinesePanel();
        }

        private void HideChinesePanel()
        {
            chinesePanel.Visibility = Visibility.Collapsed;
            ShowChineseButton.Visibility = Visibility.Visible;
            // The answer buttons stay disabled until the translation is revealed, so a word cannot
            // be answered unseen.
            ForgetWordButton.IsEnabled = false;
            RemeberWordButton.IsEnabled = false;
        }

        private void ShowChinesePanel()
        {
            chinesePanel.Visibility = Visibility.Visible;
            ShowChineseButton.Visibility = Visibility.Collapsed;
            ForgetWordButton.IsEnabled = true;
            RemeberWordButton.IsEnabled = true;
        }

        private void ShowWord()
        {
            this.DataContext = _currentWord;
            HideChinesePanel();
            ShowWordInfo();
        }

        private void ShowWordInfo()
        {
            // Shows the number of words in the book, the total number of words and the current
            // queue length.
            remeberTextBlock.Text = string.Format("记住{0} 共{1} 队列{2}  ", WordBookManager.WordBook.Count(x => x.IsInTheWordBook), WordBookManager.WordBook.Count, WordQueueManager.Count);
            // A word already in the book is labelled review, and any other word is labelled learn.
            progressTextBlock.Text = _currentWord.IsInTheWordBook ? "复习": "学习";
        }

        private void ShowFirstWord()
        {
            _currentWord = WordBookManager.GetNextWord();
            if (_currentWord == null)
            {
                // The page keeps its previous DataContext when there is nothing to show.
                MessageBox.Show("目前没有要学习的单词");
                return;
            }
            ShowWord();
        }
    }
}
