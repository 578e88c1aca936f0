using System;
using Example;
using GoogleServices.FirebaseAuthentication;
using TMPro;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class StartMenuTests : GameTest
    {
        static string Dialog(string title, string text) => "dialog: " + T(title) + " | " + T(text);

        string Register(string email, string password, string password2) =>
            Do("click RegisterTab", "type RegisterEmail " + email, "type RegisterPassword " + password,
                "type RegisterPassword2 " + password2, "click RegisterButton");

        string LogIn(string email, string password) =>
            Do("click LoginTab", "type LoginEmail " + email, "type LoginPassword " + password, "click LoginButton");

        [Fact]
        public void RegisterNewUser()
        {
            // Registering sends one verification mail, clears the email field and shows a
            // confirmation dialog; after OK the login panel is shown instead of the register
            // panel.
            Load("StartMenuV3");
            Assert.False(Scenes.Find("LoginPanel").activeSelf); // a first start shows only the tabs
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            var links = Server.VerificationLinks.Count;
            var o = Register(email, "secret1", "secret1");
            Assert.Contains("dialog: Registriert | Dein Konto wurde angelegt.", o);
            Assert.Equal(links + 1, Server.VerificationLinks.Count);
            Assert.Equal("", Find<TMP_InputField>("RegisterEmail").text);
            Authentication.SignIn(email, "secret1");
            Do("click OkButton");
            Assert.Equal((true, false), (Scenes.Find("LoginPanel").activeSelf, Scenes.Find("RegisterPanel").activeSelf));
            // a later start on the same data folder shows the login form once the register view was opened
            Restart();
            Load("StartMenuV3");
            Assert.True(Scenes.Find("LoginPanel").activeSelf);
        }

        [Fact]
        public void RegisterErrors()
        {
            Load("StartMenuV3");
            var used = NewVerifiedUser();
            // Each row is the expected error key followed by email, password and repeated
            // password: mismatched passwords, a three-letter password, an address already
            // registered, and an address without @.
            foreach (var (text, email, password, password2) in new[] { ("password_not_the_same", "a@example.com", "secret1", "secret2"),
                         ("weak_password", "a@example.com", "abc", "abc"), ("email_exists", used, "secret1", "secret1"), ("invalid_email", "no-address", "secret1", "secret1") })
                Assert.Contains(Dialog("register_error_title", text), Register(email, password, password2));
        }

        [Fact]
        public void LoginMeetsRefusedLicence()
        {
            // A verified user without a licence gets the licence dialog after login and is already
            // set as CurrentUser. The cancel button is relabelled as the free option.
            Load("StartMenuV3");
            var email = NewVerifiedUser();
            var o = LogIn(email, "secret1");
            Assert.Contains(Dialog("licence_dialog_title", "licence_dialog_text_non"), o);
            Assert.NotNull(Authentication.CurrentUser);
            Assert.Equal(T("licence_dialog_free"), Scenes.Find("CancelButtonLabel").GetComponent<TMP_Text>().text);
            // OK opens the shop page without leaving the start menu.
            Assert.Contains("url: https://www.shop.example/", Do("click OkButton"));
            Assert.Equal("StartMenuV3", Player.SceneName);
            // Choosing the free option after a second login fails on the server, and the main menu
            // is never loaded.
            o = Do("click LoginButton", "click CancelButton", "wait 1");
            Assert.Contains(Dialog("error_title", "licence/free-not-available"), o);
            Assert.DoesNotContain("MainMenuV3", o);
            Assert.Equal("StartMenuV3", Player.SceneName);
        }

        [Fact]
        public void LoginAgainOnStartMeetsRefusedLicence()
        {
            // A user saved to disk is signed in again when the start menu loads: the uid is the
            // same, but the token differs from the one saved.
            var response = Authentication.SignIn(NewVerifiedUser(), "secret1");
            Authentication.CurrentUser = new User { AuthToken = response.idToken, RefreshToken = response.refreshToken, Uid = response.localId };
            Authentication.SaveUser();
            Authentication.CurrentUser = null;
            var o = Load("StartMenuV3");
            Assert.Contains(Dialog("licence_dialog_title", "licence_dialog_text_non"), o);
            Assert.Equal(response.localId, Authentication.CurrentUser.Uid);
            Assert.NotEqual(response.idToken, Authentication.CurrentUser.AuthToken);
            o = Do("click CancelButton", "wait 1");
            Assert.Contains(Dialog("error_title", "licence/free-not-available"), o);
            Assert.Equal("StartMenuV3", Player.SceneName);
        }

        [Fact]
        public void LoginErrors()
        {
            Load("StartMenuV3");
            var email = NewVerifiedUser();
            Assert.Contains(Dialog("login_error_title", "invalid_password"), LogIn(email, "wrong1"));
            Assert.Contains(Dialog("login_error_title", "email_not_found"), LogIn("nobody" + email, "secret1"));
            var unverified = Guid.NewGuid().ToString("N") + "@example.com";
            Authentication.SignUp(unverified, "secret1");
            var links = Server.VerificationLinks.Count;
            // Login with an address that is not yet verified is refused and leaves no user signed
            // in. The count is read after SignUp, so the increase below comes from the OK click,
            // which sends a new verification mail.
            Assert.Contains(Dialog("login_error_title", "email_not_verified"), LogIn(unverified, "secret1"));
            Assert.Null(Authentication.CurrentUser);
            Do("click OkButton");
            Assert.Equal(links + 1, Server.VerificationLinks.Count);
        }

        [Fact]
        public void ResetPassword()
        {
            Load("StartMenuV3");
            // A verified user's address gets the reset-sent dialog.
            var o = Do("click ResetTab", "type ResetEmail " + NewVerifiedUser(), "click ResetButton");
            Assert.Contains(Dialog("send_password_reset_dialog_title", "send_password_reset_dialog_text"), o);
        }

        [Fact]
        public void ResetPasswordErrors()
        {
            Load("StartMenuV3");
            Assert.Contains(Dialog("error_title", "user/not-found"), Do("click ResetTab", "type ResetEmail nobody@example.com", "click ResetButton"));
            // Typing with no text leaves the field empty, and the empty address is reported as
            // invalid.
            Assert.Contains(Dialog("error_title", "user/invalid-email"), Do("type ResetEmail", "click ResetButton"));
        }
    }
}
