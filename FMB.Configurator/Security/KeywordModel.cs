/*
 * Holds the input fields and status flags of the keyword screen and validates them through
 * IDataErrorInfo. WPF bindings query the indexer with a property name. Each query checks that
 * field, stores the message in Error and sets the matching Valid flag as a side effect, so those
 * flags follow the last validation instead of being computed on read. The set pair (keyword and
 * repeat) must match each other, and the change pair (old and new) must both be filled. When one
 * field of a pair becomes valid, a change notification is raised for its partner so the binding
 * validates it again.
 */
using System.ComponentModel;
using System.Linq;
using Jalterex.Functional;
using Jalterex.WPF.Base;

namespace FMB.Configurator.Security
{
    public class KeywordModel : Model, IDataErrorInfo
    {
        private bool _keywordSupported;
        private bool _showError;
        private bool _showSuccess;
        private string _message;
        private bool _isSecured;
        private bool _isAuthorized;
        private bool _isLocked;
        private int _retryLeft;
        private string _setKeywordText;
        private string _setKeywordTextRepeat;
        private bool _setKeywordValid;
        private string _changeOldKeyword;
        private string _changeNewKeyword;
        private bool _changeOldKeywordValid;
        private bool _changeNewKeywordValid;

        public bool KeywordSupported
        {
            get { return _keywordSupported; }
            set { SetProperty(ref _keywordSupported, value); }
        }

        public bool ShowError
        {
            get { return _showError; }
            set { SetProperty(ref _showError, value); }
        }

        public bool ShowSuccess
        {
            get { return _showSuccess; }
            set { SetProperty(ref _showSuccess, value); }
        }

        public string Message
        {
            get { return _message; }
            set { SetProperty(ref _message, value); }
        }

        public bool IsSecured
        {
            get { return _isSecured; }
            set { SetProperty(ref _isSecured, value); }
        }

        public bool IsAuthorized
        {
            get { return _isAuthorized; }
            set { SetProperty(ref _isAuthorized, value); }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set { SetProperty(ref _isLocked, value); }
        }

        public int RetryLeft
        {
            get { return _retryLeft; }
            set { SetProperty(ref _retryLeft, value); }
        }

        public string SetKeywordText
        {
            get { return _setKeywordText; }
            set { SetProperty(ref _setKeywordText, value); }
        }

        public string SetKeywordTextRepeat
        {
            get { return _setKeywordTextRepeat; }
            set { SetProperty(ref _setKeywordTextRepeat, value); }
        }

        /// <summary>
        /// True if set keyword is valid
        /// </summary>
        public bool SetKeywordValid
        {
            get { return _setKeywordValid; }
            set { SetProperty(ref _setKeywordValid, value); }
        }

        public string ChangeOldKeyword
        {
            get { return _changeOldKeyword; }
            set { SetProperty(ref _changeOldKeyword, value); }
        }

        public string ChangeNewKeyword
        {
            get { return _changeNewKeyword; }
            set { SetProperty(ref _changeNewKeyword, value); }
        }

        public bool ChangeOldKeywordValid
        {
            get { return _changeOldKeywordValid; }
            set { SetProperty(ref _changeOldKeywordValid, value); }
        }

        public bool ChangeNewKeywordValid
        {
            get { return _changeNewKeywordValid; }
            set { SetProperty(ref _changeNewKeywordValid, value); }
        }

        /// <summary>
        /// Returns null when there is no error, or else the message text. An empty field also
        /// returns null, so a blank box shows no error while its Valid flag is still cleared.
        /// Unknown column names always get null.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                switch (columnName)
                {
                    case "SetKeywordText":
                        if (string.IsNullOrEmpty(SetKeywordText))
                        {
                            SetKeywordValid = false;
                            return null;
                        }

                        // Character and length rules run before the match test, so "ab!" typed in
                        // both boxes reports the character rule rather than a match.
                        var result = CheckInput(SetKeywordText);
                        if (result.IsFailure)
                        {
                            Error = result.Error;
                            SetKeywordValid = false;
                            return Error;
                        }

                        // Only the first box is known to be non-empty here, so while the repeat
                        // box is still blank this reports a mismatch.
                        if (SetKeywordText != SetKeywordTextRepeat)
                        {
                            Error = "Entered keywords do not match";
                            SetKeywordValid = false;
                            return Error;
                        }

                        if (SetKeywordText == SetKeywordTextRepeat && !string.IsNullOrEmpty(SetKeywordText))
                        {
                            SetKeywordValid = true;
                            Error = null;
                            return null;
                        }
                        SetKeywordValid = false;
                        break;

                    // Mirrors the SetKeywordText branch with the two boxes' roles swapped.
                    case "SetKeywordTextRepeat":
                        if (string.IsNullOrEmpty(SetKeywordTextRepeat))
                        {
                            SetKeywordValid = false;
                            return null;
                        }

                        var resultRepeat = CheckInput(SetKeywordTextRepeat);
                        if (resultRepeat.IsFailure)
                        {
                            Error = resultRepeat.Error;
                            SetKeywordValid = false;
                            return Error;
                        }

                        if (SetKeywordText != SetKeywordTextRepeat)
                        {
                            Error = "Entered keywords do not match";
                            SetKeywordValid = false;
                            return Error;
                        }

                        if (SetKeywordText == SetKeywordTextRepeat && !string.IsNullOrEmpty(SetKeywordTextRepeat))
                        {
                            // Raising a change for the first box makes the binding query it again,
                            // so when the repeat box is typed last, the first box's mismatch error
                            // clears as well.
                            OnPropertyChanged("SetKeywordText");
                            SetKeywordValid = true;
                            Error = null;
                            return null;
                        }
                        SetKeywordValid = false;
                        break;

                    case "ChangeOldKeyword":
                        if (string.IsNullOrEmpty(ChangeOldKeyword))
                        {
                            ChangeOldKeywordValid = false;
                            return null;
                        }

                        var resultOld = CheckInput(ChangeOldKeyword);
                        if (resultOld.IsFailure)
                        {
                            Error = resultOld.Error;
                            ChangeOldKeywordValid = false;
                            return Error;
                        }

                        // The old keyword counts as valid only once a new one is entered, so
                        // filling the old box first shows "New keyword is missing" until the new
                        // box is filled.
                        if (string.IsNullOrEmpty(ChangeNewKeyword))
                        {
                            ChangeOldKeywordValid = false;
                            Error = "New keyword is missing";
                            return Error;
                        }

                        ChangeOldKeywordValid = true;
                        Error = null;
                        return Error;

                    case "ChangeNewKeyword":
                        if (string.IsNullOrEmpty(ChangeNewKeyword))
                        {
                            ChangeNewKeywordValid = false;
                            return null;
                        }

                        var resultNew = CheckInput(ChangeNewKeyword);
                        if (resultNew.IsFailure)
                        {
                            Error = resultNew.Error;
                            ChangeNewKeywordValid = false;
                            return Error;
                        }

                        // Symmetric to the old-keyword check: a valid new keyword still fails
                        // until the old box holds text.
                        if (string.IsNullOrEmpty(ChangeOldKeyword))
                        {
                            ChangeNewKeywordValid = false;
                            Error = "Old keyword is missing";
                            return Error;
                        }

                        // Re-raising the old field lets its earlier "New keyword is missing" error
                        // clear now that a new keyword is present.
                        OnPropertyChanged("ChangeOldKeyword");
                        ChangeNewKeywordValid = true;
                        Error = null;
                        return Error;

                    default:
                        return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Holds the message of the most recent failing query on any field, and any successful
        /// query resets it to null, so it does not describe one particular field.
        /// </summary>
        public string Error { get; private set; }

        /// <summary>
        /// Rules run in order and the first failure is returned: every character must be a Unicode
        /// letter or digit, then the length must be at least 4. For example, "abc" gives "Keyword
        /// too short" and "ab-cd" gives the character message. Callers filter out null and empty
        /// input first; a null argument would make All throw.
        /// </summary>
        private Result CheckInput(string keyword)
        {
            if(!keyword.All(char.IsLetterOrDigit))
                return Result.Fail("Keyword can be letters and digits only");

            if (keyword.Length < 4)
            {
                return Result.Fail("Keyword too short");
            }

            return Result.Ok();
        }

        /// <summary>
        /// Clears only the outcome display (error, success, message); keyword texts and Valid flags
        /// stay as entered.
        /// </summary>
        public void Reset()
        {
            ShowError = false;
            ShowSuccess = false;
            Message = null;
        }
    }
}
