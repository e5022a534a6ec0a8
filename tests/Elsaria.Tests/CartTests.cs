using System;
using System.Linq;
using App.Providers;
using App.Publishing;
using App.Remote;
using App.Security.Keys;
using BannerPresentation;
using Factories;
using Newtonsoft.Json.Linq;
using Paths;
using Xunit;

namespace Elsaria.Tests
{
    [Collection("Account")]
    public class CartTests : IDisposable
    {
        private static ICartService Cart => Session.R.ResolveRequired<ICartService>();

        private static IAccountService Account => Session.R.ResolveRequired<IAccountService>();

        public CartTests() => Session.LogOut();

        public void Dispose() => Session.LogOut();

        [Fact]
        public void AddedBooksLieInTheBasketWithTheirPricesSummedInTomans()
        {
            Session.LogInNewUser();

            Assert.True(Cart.AddBookToCard(101));
            Assert.True(Cart.AddBookToCard(102));

            var basket = Cart.GetBasket();
            Assert.Equal(new[] { 101, 102 }, basket.Result.Items.Select(i => i.BookId));
            Assert.Equal((2, "TOMAN", 75000.0, 75000.0, 75000.0), (basket.ResultsCount, basket.Result.Currency, basket.Result.BasketCost, basket.Result.TotalCost, basket.Result.PaymentAmount));
        }

        [Fact]
        public void ALoggedOutShopperFillsAndChangesAGuestBasket()
        {
            Assert.True(Cart.AddBookToCard(106));

            var basket = Cart.SubmitOffCode("HALF").Result;
            Assert.Equal((106, 12500.0), (basket.Items.Single().BookId, basket.TotalCost));
            Assert.Empty(Cart.RemoveItem(basket.Items.Single().Id).Result.Items);
        }

        [Fact]
        public void RemovingAnItemTakesItAndItsPriceOut()
        {
            Session.LogInNewUser();
            Cart.AddBookToCard(101);
            Cart.AddBookToCard(102);

            var basket = Cart.RemoveItem(Cart.GetBasket().Result.Items.Single(i => i.BookId == 101).Id);

            Assert.Equal(102, basket.Result.Items.Single().BookId);
            Assert.Equal((1, 45000.0), (basket.ResultsCount, basket.Result.TotalCost));
        }

        [Fact]
        public void ADiscountCodeTakesItsShareOffUntilRemoved()
        {
            Session.LogInNewUser();
            Cart.AddBookToCard(101);

            var applied = Cart.SubmitOffCode("off10").Result;
            Assert.Equal(("OFF10", 3000.0, 27000.0), (applied.DiscountCode, applied.DiscountAmount, applied.TotalCost));

            var removed = Cart.RemoveOffCode().Result;
            Assert.Equal((null, 30000.0), (removed.DiscountCode, removed.TotalCost));
        }

        [Fact]
        public void AnUnknownDiscountCodeIsRefusedWithTheServersMessage()
        {
            Session.LogInNewUser();
            Cart.AddBookToCard(101);

            var refused = Assert.Throws<StoreException>(() => Cart.SubmitOffCode("NOPE"));

            Assert.Equal("کد تخفیف درست نیست.", refused.Message);
            Assert.Equal(30000.0, Cart.GetBasket().Result.TotalCost);
        }

        [Fact]
        public void UsingCreditPaysPartOfTheBasketFromTheUsersCredit()
        {
            Session.LogIn("ali@example.com", "secret1");
            Cart.AddBookToCard(103);
            try
            {
                var basket = Cart.UpdateCredit(true).Result;

                Assert.True(basket.UseCredit);
                Assert.Equal((50000.0, basket.TotalCost - 50000), (basket.CreditAmount, basket.PaymentAmount));
                Assert.False(Cart.UpdateCredit(false).Result.UseCredit);
            }
            finally
            {
                Cart.UpdateCredit(false);
                Cart.RemoveItem(Cart.GetBasket().Result.Items.Single(i => i.BookId == 103).Id);
            }
        }

        [Fact]
        public void TheBasketCanBePricedInDollarsAndBackInTomans()
        {
            Session.LogInNewUser();
            Cart.AddBookToCard(101);

            var dollars = Cart.SetCurrency("DOLLAR").Result;
            Assert.Equal(("DOLLAR", 0.6), (dollars.Currency, dollars.TotalCost));

            var tomans = Cart.SetCurrency(false).Result;
            Assert.Equal(("TOMAN", 30000.0), (tomans.Currency, tomans.TotalCost));
        }

        [Fact]
        public void ThePayPageCarriesTheCredentialsSignedWithTheKeyAndTheUsersToken()
        {
            Session.LogIn("ali@example.com", "secret1");

            var credentials = JObject.Parse(Session.R.ResolveRequired<ITwoKeyEncryptor>().Decrypt(Account.GetEncryptedCredentials(), "ENCRYPTION_KEY_PLACEHOLDER"));

            Assert.Equal(("ali@example.com", "secret1"), ((string)credentials["username"], (string)credentials["password"]));
            Assert.Equal(Session.Local.User.UserDeviceToken, Account.GetDeviceToken());
        }

        [Fact]
        public void PayIncreaseCreditRemoveDiscountAndGiftCardAskForLoginWhenLoggedOut()
        {
            int logins = Session.Shown("ShowLogin");
            var cart = new CartViewModel();

            cart.PurchaseCommand.Execute(null);
            cart.IncreaseCreditCommand.Execute(null);
            cart.RemoveOffCodeCommand.Execute(null);
            new RightMenuProfileViewModel().ActivateGiftCardCommand.Execute(null);

            Assert.Equal(logins + 4, Session.Shown("ShowLogin"));
            Assert.Throws<DiagnosticException>(() => Account.GetEncryptedCredentials());
            Assert.Null(Account.GetDeviceToken());
        }

        [Fact]
        public void TheIncreaseCreditDialogListsTheServersPackagesWithTheFirstChosen()
        {
            Session.LogIn("ali@example.com", "secret1");

            var dialog = new IncreaseCreditViewModel();
            Session.Eventually(() => dialog.SelectedPackage != null);

            Assert.Equal(new[] { "۵۰٬۰۰۰ تومان", "۱۰۰٬۰۰۰ تومان" }, dialog.CreditPackages.Select(p => p.Title));
            Assert.Equal((1, 50000), (dialog.SelectedPackage.Id, dialog.UserCredit));
        }
    }
}
