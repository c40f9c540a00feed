/*
 * Keeps a TextBoxExtended to at most NumberOfLines lines of at most MaxCharsInRow characters each.
 * OnEnabled hooks PreviewTextInput and PreviewKeyDown, and OnDisabling removes the same handlers,
 * so the same instance must be used for both calls. Typed text is never inserted by the control
 * itself: the handler builds the text that would result, trims it to the limits, writes it back
 * and marks the event handled. A Return key press is stopped at key-down once the current text
 * already reaches the line limit.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Jalterex.WPF.Base.Behaviors;
using Jalterex.WPF.Base.UserControls.TextBoxExtended;

namespace UI.Core.Behaviors
{
    /// <summary>
    /// Behavior that can be attached to textboxes that will allow limiting the number of rows in a textbox
    /// </summary>
    public class TextBoxLimitLinesBehavior : IBehavior
    {
        #region PROPERTIES
        /// <summary>
        /// Maximum number of lines kept; lines beyond it are dropped.
        /// </summary>
        public int NumberOfLines { get; private set; }
        /// <summary>
        /// Characters per line; anything past this count in a line is cut off.
        /// </summary>
        public int MaxCharsInRow { get; private set; }
        #endregion

        #region CONSTRUCTORS
        public TextBoxLimitLinesBehavior(int numberOfLines, int maxCharsInRow)
        {
            NumberOfLines = numberOfLines;
            MaxCharsInRow = maxCharsInRow;
        }
        #endregion

        public void OnEnabled(DependencyObject dependencyObject)
        {
            var textBoxExtended = dependencyObject as TextBoxExtended;
            // Elements that are not a TextBoxExtended get no handlers.
            if (textBoxExtended == null)
                return;

            textBoxExtended.PreviewTextInput += textBoxExtended_PreviewTextInput;
            textBoxExtended.PreviewKeyDown += TextBoxExtendedOnPreviewKeyDown;
        }

        private void TextBoxExtendedOnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var textBoxExtended = (TextBoxExtended) sender;

            // Example: with a limit of 3 and text "a\nb\nc", the split gives 3 parts, so Return is
            // marked handled and no fourth line starts.
            if (e.Key == Key.Return)
            {
                // StringSplitOptions.None keeps empty parts, so a trailing newline counts as a
                // line; "\r\n" is listed first so a CRLF pair counts as one break.
                var lines = textBoxExtended.Text.Split(new[] {"\r\n", "\n", "\r"}, StringSplitOptions.None);
                if (lines.Length >= NumberOfLines)
                    e.Handled = true;
            }
        }

        public void OnDisabling(DependencyObject dependencyObject)
        {
            var textBoxExtended = dependencyObject as TextBoxExtended;
            if (textBoxExtended == null)
                return;

            textBoxExtended.PreviewTextInput -= textBoxExtended_PreviewTextInput;
            textBoxExtended.PreviewKeyDown -= TextBoxExtendedOnPreviewKeyDown;
        }

        private void textBoxExtended_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            var textBoxExtended = (TextBoxExtended) sender;

            string fullText = textBoxExtended.Text;
            string newChar = e.Text;

            // Clamps the caret to the text length so the Substring calls below cannot go out of
            // range.
            int caretIndex = fullText.Length < textBoxExtended.CaretIndex ? fullText.Length : textBoxExtended.CaretIndex;

            var totalText = string.Empty;

            // With no selection the new text is inserted at the caret; otherwise it replaces the
            // selected range.
            if (string.IsNullOrEmpty(textBoxExtended.SelectedText))
            {
                string txtLeftTextBox = fullText.Substring(0, caretIndex);
                string txtRightTextBox = fullText.Substring(caretIndex);
                totalText = $"{txtLeftTextBox}{newChar}{txtRightTextBox}";
            }
            else
            {
                var selectionStart = textBoxExtended.SelectionStart;
                var selectionEnd = textBoxExtended.SelectionStart + textBoxExtended.SelectionLength;
                string txtLeftTextBox = fullText.Substring(0, selectionStart);
                string txtRightTextBox = fullText.Substring(selectionEnd);
                totalText = $"{txtLeftTextBox}{newChar}{txtRightTextBox}";
            }

            // Example: limit 2 lines, 3 chars, text "abcd\nef\ng" gives "abc" + NewLine, then "ef"
            // + NewLine because a third line followed, and "g" is dropped.
            var lines = totalText.Split(new[] {"\r\n", "\n", "\r"}, StringSplitOptions.None);
            string result = string.Empty;
            for (int i = 0; i < NumberOfLines; i++)
            {
                if (lines.Length > i)
                {
                    var charLimitedLine = lines[i].Length > MaxCharsInRow ? lines[i].Substring(0, MaxCharsInRow) : lines[i];
                    if (lines.Length > i + 1)
                    {
                        result += $"{charLimitedLine}{Environment.NewLine}";
                    }
                    else
                    {
                        result += $"{charLimitedLine}";
                    }
                }

            }

            // The whole text is replaced, and the caret is placed after the inserted text, counted
            // from the clamped caret.
            textBoxExtended.Text = result;
            textBoxExtended.CaretIndex = caretIndex + e.Text.Length;
            // Handled so the control does not insert the typed text a second time.
            e.Handled = true;
        }


    }
}
