/*
 * Shows a list of words under a "共 N 个" total. Assigning WordList updates both the count text and
 * the list box source, and the Loaded handler shows the zero count when nothing was assigned
 * before loading.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using EbbinghausWord.Entities;

namespace EbbinghausWord.Controls
{
    public partial class WordListControl : UserControl
    {
        public WordListControl()
        {
            InitializeComponent();
        }

        private List<WordEntity> _wordList;

        public List<WordEntity> WordList
        {
            get
            {
                return _wordList;
            }
            set
            {
                this._wordList = value;
                // A null list shows a zero total and returns before ItemsSource is touched.
                if (this._wordList == null)
                {
                    totalTextBlock.Text = "共 0 个";
                    return;
                }
                // E.g. a list of 12 words shows "共 12 个".
                totalTextBlock.Text = string.Format("共 {0} 个", _wordList.Count);
                wordListBox.ItemsSource = _wordList;

            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Covers a control that loaded before WordList was ever assigned.
            if (this._wordList == null)
            {
                totalTextBlock.Text = "共 0 个";
            }

          }
    }
}
