/*
 * Shows the current score and the daily score history, newest date first.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using EbbinghausWord.BLL;

namespace EbbinghausWord.Pages
{
    public partial class ScorePage : PhoneApplicationPage
    {
        public ScorePage()
        {
            InitializeComponent();
            this.InitScore();
        }

        private void InitScore()
        {
            // The score is shown first; InitScore then computes it again, stores it in today's
            // record and saves the file.
            this.socreTextBlock.Text = ScoreManager.GetCurrentScore();

            ScoreManager.InitScore();
            // "yyyy-MM-dd" strings sort in date order, so descending order lists today first.
            this.scoreListBox.ItemsSource = ScoreManager.Scores.OrderByDescending(x => x.Date);
        }
    }
}
