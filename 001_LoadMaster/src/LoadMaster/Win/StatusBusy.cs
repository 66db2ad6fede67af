using System;
using System.Windows.Forms;

namespace LoadMaster.Win {
    public class StatusBusy : IDisposable {

        private string statusText = "";
        private Cursor cursorValue;

        /// <summary>
        /// Saves the main form's current label text and cursor, then shows the given text and the
        /// wait cursor; Dispose puts the saved values back, so a using block restores them even
        /// when an exception is thrown.
        /// </summary>
        public StatusBusy(string statusText) {
            this.statusText = MainForm.Instance.Label.Text;
            MainForm.Instance.Label.Text = statusText;
            cursorValue = MainForm.Instance.Cursor;
            MainForm.Instance.Cursor = Cursors.WaitCursor;
        }

        #region IDisposable Members
        private bool disposed = false;

        /// <summary>
        /// Restores only when called with disposing true and not yet disposed; repeated calls do
        /// nothing.
        /// </summary>
        protected void Dispose(bool disposing) {
            if (!disposed) {
                if (disposing) {
                    MainForm.Instance.Label.Text = statusText;
                    MainForm.Instance.Cursor = cursorValue;
                }
            }
            disposed = true;
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

    }
}
