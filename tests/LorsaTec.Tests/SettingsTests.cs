/*
 * Checks the run's shared Settings: the server URL from the shipped file, shared and separate
 * values surviving a save and reload, and a login's token expiry.
 */
using System;
using LorsaTec.Conduit.Configuration;
using Xunit;

namespace LorsaTec.Tests
{
    /// <summary>
    /// Joins the Settings collection, whose definition disables parallel runs, since these tests
    /// write the one Settings instance.
    /// </summary>
    [Collection("Settings")]
    public class SettingsTests
    {
        [Fact]
        public void ServerUrlComesFromTheShippedFile()
        {
            Assert.Equal("http://localhost:8787/", TestCourse.Settings.Shared.Public.ServerUrl);
        }

        [Fact]
        public void SavedValuesAreReadBackAfterAReload()
        {
            Settings settings = TestCourse.Settings;
            Guid lms = Guid.NewGuid();
            // Flipping the current value means the assertion can only pass if the save and the
            // reload both took effect.
            bool reactive = !settings.Separate.Public.ReactiveMode;

            settings.Shared.Public.CurrentLms = lms;
            settings.SaveShared(true);
            settings.Separate.Public.ReactiveMode = reactive;
            settings.SaveSeparate(true);
            settings.ReloadShared();
            settings.ReloadSeparate();

            Assert.Equal(lms, settings.Shared.Public.CurrentLms);
            Assert.Equal(reactive, settings.Separate.Public.ReactiveMode);
        }

        [Fact]
        public void ALoginKeepsItsTokenExpiry()
        {
            var login = new LoginElement("anna", "token");
            // A new login starts with DateTime.MinValue as its expiry.
            Assert.Equal(DateTime.MinValue, login.TokenExpiry);

            var expiry = new DateTime(2027, 1, 2, 3, 4, 5, 678);
            login.TokenExpiry = expiry;
            Assert.Equal(expiry, login.TokenExpiry);
        }
    }
}
