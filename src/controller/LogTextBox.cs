using System;
using System.Linq;
using System.Windows.Forms;

namespace Rennonor.controller
{
    /// <summary>
    /// Wraps a RichTextBox as a log that can be called from any thread. It keeps at most _MAX_LINES
    /// lines and scrolls to the end after each append.
    /// </summary>
    public class LogTextBox
    {
        /// <summary>
        /// 設定一個RichTextBox當作LogTextBox
        /// </summary>
        /// <param name="textBox">要被限制為log的RichTextBox</param>
        public LogTextBox(RichTextBox textBox)
        {
            _textBox = textBox;
        }

        /// <summary>
        /// 清除TextBox
        /// </summary>
        public void clear()
        {
            if (_textBox != null)
            {
                if (_textBox.InvokeRequired)
                {
                    // this line of code will execute on the main UI thread
                    _textBox.Invoke(new MethodInvoker(clear));

                    // no other code here will run on the main UI thread
                    return;
                }
                _textBox.Clear();
            }
        }

        /// <summary>
        /// 目前有幾列
        /// </summary>
        /// <returns>Text Box內有幾行</returns>
        public int lineCount()
        {
            // Unlike the other members, this is not marshalled to the UI thread and does not check
            // for null.
            return _textBox.Lines.Length;
        }

        /// <summary>
        /// 加一些內容在尾端
        /// </summary>
        /// <param name="msg"></param>
        public void append(string msg)
        {
            if (_textBox != null)
            {
                if (_textBox.InvokeRequired)
                {
                    // this line of code will execute on the main UI thread
                    _textBox.Invoke(new RichTextBoxUpdateEventHandler(append), new object[] {msg});

                    // no other code here will run on the main UI thread
                    return;
                }
                _textBox.AppendText(msg);
                // delete line when lines > MAX_LINES
                if (_textBox.Lines.Length > _MAX_LINES)
                {
                    // Line 0 starts at index 0, so end_index also serves as the length of the text
                    // to delete. The oldest lines go, and the last _MAX_LINES remain.
                    int start_index = _textBox.GetFirstCharIndexFromLine(0);
                    int end_index = _textBox.GetFirstCharIndexFromLine(_textBox.Lines.Length - _MAX_LINES);
                    _textBox.Select(start_index, end_index);
                    _textBox.SelectedText = "";
                }

                // Puts the caret at the end so ScrollToCaret shows the newest text.
                _textBox.SelectionStart = _textBox.TextLength;
                _textBox.ScrollToCaret();
            }
        }

        public void addLine(string msg)
        {
            string nLine = string.Format("{0}{1}", msg, Environment.NewLine);
            append(nLine);
        }

        /// <summary>
        /// 在尾端再加換行
        /// </summary>
        /// <param name="msg"></param>
        public void addLineAndNewLine(string msg)
        {
            string nLine = string.Format("{0}{1}{2}", msg, Environment.NewLine, Environment.NewLine);
            append(nLine);
        }       
        public void newLine()
        {
            newLine(1);
        }
        public void newLine(int count)
        {
            // A count of zero or less appends nothing.
            if ((_textBox != null) && (count>0))
            {
                string newLine = "";
                for (int i = 0; i < count; i++)
                {
                    newLine = string.Format("{0}{1}", newLine, Environment.NewLine);
                }
                append(newLine);
            }
        }
        /// <summary>
        /// update Textbox, invode thread
        /// </summary>
        public void update()
        {
            if (_textBox != null)
            {
                if (_textBox.InvokeRequired)
                {
                    // this line of code will execute on the main UI thread
                    _textBox.Invoke(new MethodInvoker(update));

                    // no other code here will run on the main UI thread
                    return;
                }
                _textBox.Update();
            }
        }

        

        #region PRIVATE

        // max lines of a LogTexBox
        const int _MAX_LINES = 1000;
        // string type delegate
        delegate void RichTextBoxUpdateEventHandler(string message);
        // textBox create by form RichTextBox toolbox
        RichTextBox _textBox;

        #endregion
    }
}
