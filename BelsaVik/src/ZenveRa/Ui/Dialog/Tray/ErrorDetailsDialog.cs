/*
 * Shows an error text as a Windows Forms dialog, in a rich text box with a Close button and a
 * button that copies the text to the clipboard. The constructor stores the title and text and
 * builds the controls. The Load handler then applies them, so they appear when the form is first
 * shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZenveRa.Ui.Dialog.Tray
{
    public class ErrorDetailsDialog : Form
    {
        private System.ComponentModel.IContainer components = null;
        private readonly string _title;
        private readonly string _text;

        /// <summary>
        /// The title and text are only stored here; the Load handler copies them to the form and
        /// the text box.
        /// </summary>
        public ErrorDetailsDialog(string desc, string title)
        {
            _title = title;
            _text = desc;
            InitializeComponent();
        }

        private void ErrorDetailsDialog_Load(object sender, EventArgs e)
        {
            Text = _title;
            Icon = SystemIcons.Error;
            errorDescription.Text = _text;
            // Read-only still lets the user select and copy the text.
            errorDescription.ReadOnly = true;
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// If building the controls throws, it waits half a second and builds them once more; a
        /// second failure leaves the constructor with that exception.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                InitWindow();
            } catch {
                System.Threading.Thread.Sleep(500);
                InitWindow();
            }          
        }

        private void InitWindow()
        {
            this.errorDescription = new System.Windows.Forms.RichTextBox();
            this.close = new System.Windows.Forms.Button();
            this.copy = new System.Windows.Forms.Button();
            // Layout is suspended while the controls are set up; ResumeLayout(false) below resumes
            // it without forcing an immediate layout pass.
            this.SuspendLayout();
            // errorDescription
            this.errorDescription.Location = new System.Drawing.Point(12, 12);
            this.errorDescription.Name = "errorDescription";
            this.errorDescription.Size = new System.Drawing.Size(453, 183);
            this.errorDescription.TabIndex = 0;
            this.errorDescription.Text = "";
            this.errorDescription.TextChanged += new System.EventHandler(this.errorDescription_TextChanged);
            // close
            this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.close.Location = new System.Drawing.Point(240, 212);
            this.close.Name = "close";
            this.close.Size = new System.Drawing.Size(75, 23);
            this.close.TabIndex = 1;
            this.close.Text = "Close";
            this.close.UseVisualStyleBackColor = true;
            this.close.Click += new System.EventHandler(this.close_Click);
            // copy
            this.copy.Location = new System.Drawing.Point(341, 212);
            this.copy.Name = "copy";
            this.copy.Size = new System.Drawing.Size(124, 23);
            this.copy.TabIndex = 2;
            this.copy.Text = "Copy to clipboard";
            this.copy.UseVisualStyleBackColor = true;
            this.copy.Click += new System.EventHandler(this.copy_Click);
            // ErrorDetailsDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(489, 272);
            this.Controls.Add(this.copy);
            this.Controls.Add(this.close);
            this.Controls.Add(this.errorDescription);
            this.Name = "ErrorDetailsDialog";
            this.Load += new System.EventHandler(this.ErrorDetailsDialog_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private RichTextBox errorDescription;
        private Button close;
        private Button copy;

        private void errorDescription_TextChanged(object sender, EventArgs e)
        {

        }

        private void close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void copy_Click(object sender, EventArgs e)
        {
            // Clipboard.SetText throws when the box is empty, so an empty box copies nothing. It
            // needs an STA thread.
            if (!string.IsNullOrEmpty(errorDescription.Text))
            {
                Clipboard.SetText(errorDescription.Text);
            }
        }
    }
}
