using System;
using System.Collections.Generic;
using System.Windows.Markup;

namespace Elsaria.Wpf.Common
{
    /// <summary>
    /// Gives the interface text named by <see cref="Key"/> (XAML: <c>{Common:GetResourceExtension Key=SIGN_IN}</c>).
    /// </summary>
    [MarkupExtensionReturnType(typeof(string))]
    public sealed class GetResourceExtension : MarkupExtension
    {
        private static readonly Dictionary<string, string> Texts = new Dictionary<string, string>
        {
            { "GO_TO_SUBSCRIPTIONS", "مشاهده اشتراک‌ها" },
            { "SPECIALIST_BOOKS", "کتاب‌های تخصصی" },
            { "USERNAME", "نام کاربری" },
            { "PASSWORD", "رمز عبور" },
            { "CONFIRM_PASSWORD", "تکرار رمز عبور" },
            { "REGISTER", "ثبت نام" },
            { "SIGN_IN", "ورود" },
            { "FIRST_NAME", "نام" },
            { "LAST_NAME", "نام خانوادگی" },
            { "GENDER", "جنسیت" },
            { "EMAIL", "ایمیل" },
            { "PHONE", "شماره تلفن همراه" },
            { "UPDATE", "ذخیره تغییرات" },
            { "SIGN_OUT", "خروج از حساب کاربری" }
        };

        public string Key { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            string text;
            return Key != null && Texts.TryGetValue(Key, out text) ? text : Key;
        }
    }
}
