/*
 * Fills three word lists when the page loads: from ReviewManager.GetReviewWordBook,
 * WordBookManager.GetAchievementWords and WordBookManager.GetLearningWords. A progress overlay
 * stays shown until all three are filled.
 */
using System.Threading;
using System.Windows;
using EbbinghausWord.BLL;
using Microsoft.Phone.Controls;

namespace EbbinghausWord.Pages
{
    public partial class StudyAchievementPage : PhoneApplicationPage
    {
        public StudyAchievementPage()
        {
            InitializeComponent();
        }

        private void InitReviewWords()
        {
            this.reviewWordListControl.WordList = ReviewManager.GetReviewWordBook();
        }

        private void InitAchievement()
        {
            this.achievementWordListControl.WordList = WordBookManager.GetAchievementWords();
        }

        private void InitLearningWords()
        {
            this.learningWordListControl.WordList = WordBookManager.GetLearningWords();
        }

        private void PhoneApplicationPage_Loaded(object sender, RoutedEventArgs e)
        {
            // The overlay is made visible before the work is queued, so it shows until the lists
            // are filled.
            this.progressOverlay.Visibility = Visibility.Visible;

            // 初始化
            new Thread(() =>
             {
                 // The worker thread only queues the work. All three lists are filled on the UI
                 // thread in one queued call because they set control properties, and the overlay
                 // is hidden at the end of that call.
                 base.Dispatcher.BeginInvoke(() =>
                   {
                       InitReviewWords();
                       InitAchievement();
                       InitLearningWords();

                       this.progressOverlay.Visibility = Visibility.Collapsed;
                   });
             }).Start();
        }
    }
}
