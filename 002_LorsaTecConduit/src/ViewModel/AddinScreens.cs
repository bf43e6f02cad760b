/*
 * Holds the view models for the panel's screens other than the course list: sign-in, requesting
 * and submitting an e-mailed access code, a loading message, and an error. AddinViewModel's Show
 * methods build them, and all but the loader receive AddinViewModel itself. Through it they reach
 * Conduit, and they hand it to their AsyncCommands as the error handler, so a failing command ends
 * in AddinViewModel.HandleError, which swaps in an ErrorViewModel. The typed-in values sit in
 * plain properties and are read only when a command runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using LorsaTec.Conduit.Configuration;
using LorsaTec.Conduit.ViewModel.Util;
using GeT.Util.Net.Conduit;

namespace LorsaTec.Conduit.ViewModel
{
    /// <summary>
    /// Sign-in: the LMS (fixed when Shared.Public.UseLms names one), the user name, password and
    /// "stay signed in", and the way to an e-mailed access code.
    /// </summary>
    public class LoginViewModel : ViewModel
    {
        private readonly AddinViewModel addin;

        internal LoginViewModel(AddinViewModel addin)
        {
            this.addin = addin;
            string useLms = Settings.Instance.Shared.Public.UseLms;
            // The UseLms name is matched against the LMS list by exact, case-sensitive name. If
            // the list is null or no entry matches, fixedLms is null, IsLmsFixed stays false and
            // the user may still choose.
            Lms fixedLms = string.IsNullOrEmpty(useLms) ? null : LmsList?.FirstOrDefault(lms => lms.Name == useLms);
            if (fixedLms != null)
            {
                IsLmsFixed = true;
                // The ids are compared so that a login screen shown again does not call SelectLms
                // for an LMS that is already current.
                if (Conduit.CurrentLms?.Id != fixedLms.Id)
                {
                    Conduit.SelectLms(fixedLms.Id);
                }
            }
            // Prefilled from the stored login, or null when none is stored.
            Username = Settings.Instance.Separate.Protected.Login?.Username;
            // Password stays null until the password box first changes, so an empty SecureString
            // is passed instead. The command can run only once an LMS is current; the CurrentLms
            // setter re-raises CanExecuteChanged so the button follows the choice.
            LoginCommand = new AsyncCommand(param => Conduit.Login(Username, Password ?? new SecureString(), StaySignedIn), addin, param => CurrentLms != null);
            RequestAccessCodeCommand = new AsyncCommand(param => Conduit.ShowRequestAccessCode(), addin);
        }

        private Conduit Conduit => addin.Conduit;

        public IReadOnlyList<Lms> LmsList => Conduit.LmsList;

        public bool IsLmsFixed { get; }

        public Lms CurrentLms
        {
            get { return Conduit.CurrentLms; }
            set
            {
                // A null choice leaves the Conduit's LMS as it is. The change is still announced,
                // so the binding reads the Conduit's current LMS back through the getter.
                if (value != null)
                {
                    Conduit.SelectLms(value.Id);
                }
                OnPropertyChanged("CurrentLms");
                LoginCommand.RaiseCanExecuteChanged();
            }
        }

        public string Username { get; set; }

        /// <summary>
        /// Set by the view from its password box, which gives no bindable text.
        /// </summary>
        public SecureString Password { get; set; }

        public bool StaySignedIn { get; set; }

        public bool AllowLoginWithEmail => Settings.Instance.Shared.Public.AllowLoginWithEmail;

        public AsyncCommand LoginCommand { get; }

        public AsyncCommand RequestAccessCodeCommand { get; }
    }

    /// <summary>
    /// Asks for a code to be e-mailed; Conduit then shows the screen to submit it.
    /// </summary>
    public class RequestAccessCodeViewModel : ViewModel
    {
        internal RequestAccessCodeViewModel(AddinViewModel addin)
        {
            // EmailAddress is read when the command runs, not when it is built.
            SendCommand = new AsyncCommand(param => addin.Conduit.RequestAccessCode(EmailAddress), addin);
            BackCommand = new AsyncCommand(param => addin.Conduit.ShowLogin(), addin);
        }

        public string EmailAddress { get; set; }

        public AsyncCommand SendCommand { get; }

        public AsyncCommand BackCommand { get; }
    }

    public class SubmitAccessCodeViewModel : ViewModel
    {
        internal SubmitAccessCodeViewModel(AddinViewModel addin)
        {
            SubmitCommand = new AsyncCommand(param => addin.Conduit.LoginWithAccessCode(AccessCode, StaySignedIn), addin);
            BackCommand = new AsyncCommand(param => addin.Conduit.ShowLogin(), addin);
        }

        public string AccessCode { get; set; }

        public bool StaySignedIn { get; set; }

        public AsyncCommand SubmitCommand { get; }

        public AsyncCommand BackCommand { get; }
    }

    public class LoaderViewModel : ViewModel
    {
        public LoaderViewModel(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    /// <summary>
    /// "Try again" starts over: the LMS list is loaded anew and the sign-in shown again.
    /// </summary>
    public class ErrorViewModel : ViewModel
    {
        public ErrorViewModel(AddinViewModel addin, string message)
        {
            Message = message;
            // As a RelayCommand, this action is never disabled and has no error handler, unlike
            // the AsyncCommands of the other screens.
            TryAgainCommand = new RelayCommand(param => addin.Conduit.Initialize());
        }

        public string Message { get; }

        public RelayCommand TryAgainCommand { get; }
    }
}
