/*
 * About page that shows SystemConfig.Version. One text tap opens a web page in the phone browser,
 * and the other opens an email compose screen with a preset recipient and subject.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using EbbinghausWord.BLL;

namespace EbbinghausWord.Pages
{
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();
            versionTextBlock.Text = SystemConfig.Version;
        }

        private void TextBlock_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Any exception from launching the task is swallowed, so a failed launch has no
            // visible effect.
            try
            {
                WebBrowserTask www = new WebBrowserTask();
                www.Uri = new Uri(@"http://profile.example/");
                www.Show();
            }
            catch
            { };
        }

        private void TextBlock_MouseLeftButtonDown_1(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Errors are swallowed the same way as for the browser link.
            try
            {
            EmailComposeTask mail=new EmailComposeTask();
            mail.To="feedback@mail.example";
            mail.Subject="意见反馈";
            mail.Show();
            }
            catch{};
        }
    }
}
