using App.Publishing;
using Commanding;

namespace AppServices
{
    public static partial class AppActions
    {
        /// <summary>
        /// Fills the profile page from the server's copy of the user; the birth date is year/month/day.
        /// </summary>
        internal static void LoadProfile(EditProfileViewModel viewModel)
        {
            UserProfile profile = viewModel._authService.GetProfile();
            viewModel.FirstName = profile.FirstName;
            viewModel.LastName = profile.LastName;
            viewModel.Phone = profile.Phone;
            viewModel.Email = profile.UserName;
            viewModel.IsMale = profile.Gender == "male";
            string[] date = (profile.Borndate ?? "").Split('/');
            if (date.Length == 3)
            {
                viewModel.Year = int.Parse(date[0]);
                viewModel.Month = int.Parse(date[1]);
                viewModel.Day = int.Parse(date[2]);
            }
        }
    }
}
