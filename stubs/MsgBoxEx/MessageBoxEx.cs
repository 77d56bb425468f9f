/*
 * Stand-in for the maker's MsgBoxEx message box library, which can't be had: the same calls,
 * handed on to WPF's own MessageBox.
 */
using System;
using System.Windows;

namespace MsgBoxEx
{
    public static class MessageBoxEx
    {
        public static MessageBoxResult Show(string message, string caption)
        {
            return MessageBox.Show(message, caption);
        }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton buttons)
        {
            return MessageBox.Show(message, caption, buttons);
        }

        /// <summary>
        /// Shows the exception's type and message.
        /// </summary>
        public static MessageBoxResult ShowExMessageBox(this Exception ex)
        {
            return Show(ex.Message, ex.GetType().Name);
        }
    }
}
