using System;
using System.Text;
using System.Web;
using System.Windows.Input;
using Elsaria.Wpf.Infrastructure;
using Commanding;
using Newtonsoft.Json;
using static AppServices.AppActions;
// ReSharper disable MemberCanBeInternal
// ReSharper disable InconsistentNaming

namespace Elsaria.Wpf.UserControls
{
    /// <summary>
    /// Interaction logic for ShareUserControl.xaml
    /// </summary>
    public sealed partial class ShareUserControl
    {
        /// <summary>
        /// متدی که لینک اشتراک گذاری و مشخص کردن شبکه های اجتماعی را پر میکند.
        /// </summary>
        /// <param name="url">لینک اشتراک گذاری</param>
        /// <param name="content">متن اشتراک گذاری</param>
        /// <param name="title">در صورت ارسال ایمیل عنوون ایمیل </param>
        public ShareUserControl(string url,string content, string title = "اشتراک گذاری از طریق")
        {
            InitializeComponent();

            _url = url;
            _content = content;
            _title = title;

            ShareCommand = new RelayCommand(Share, null);
            DataContext = this;
        }

        private string _url;
        private string _content;
        private string _title;
        public ICommand ShareCommand { get; set; }

        #region Share
        /// <summary>
        /// شبکه اجتماعی انتخاب شده را باز میکند
        /// </summary>
        /// <param name="obj"></param>
        public void Share(object obj)
        {
            var soc = (Social)Enum.Parse(typeof(Social), (string)obj, true);            
            GotoPage(PageTypes.Url, UrlGenerator(soc), "");
        }
        #endregion

        #region UrlGenerator

        /// <summary>
        /// میسازد URL متدی که 
        /// </summary>
        /// <param name="social"></param>
        /// <returns></returns>
        private string UrlGenerator(Social social)
        {
            switch (social)
            {
                case Social.Facebook:
                    return string.Format("https://www.facebook.com/sharer/sharer.php?u={0}&t={1}", _url, _content);
                case Social.GooglePlus:
                    return string.Format("https://plusone.google.com/_/+1/confirm?hl=en&url={0}", _url);
                case Social.Mail:
                    return string.Format("mailto:yourfriendmail@tld.com?subject={0}&body={1}", _title, _url);
                case Social.Telegram:
                    return string.Format("https://telegram.me/share/url?url={0}...%0A%0A{1}", _content, _url);
                case Social.Twitter:
                    var bookId =
                        System.Text.RegularExpressions.Regex.Replace(HttpUtility.UrlDecode(_url, Encoding.UTF8),
                            "[^\\d]", "");
                    var maximumCarachterLength = 139-bookId.Length- 18;
                    var trimmedContent = _content.Length>= maximumCarachterLength ? _content.Substring(0,maximumCarachterLength) :_content;
                    return
                        $"https://twitter.com/home?status={trimmedContent}-http://elsaria.com/{bookId}";
                default:
                    return "";
            }
        }
        #endregion

        #region Social
        public enum Social
        {
            Facebook,
            Instagrm,
            GooglePlus,
            Mail,
            Telegram,
            Twitter
        }
        #endregion
    }
}
