namespace AlsaVo
{
    partial class AomUserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerAomIcons = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // timerAomIcons
            // 
            this.timerAomIcons.Interval = 250;
            // 
            // AomUserControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "AomUserControl";
            this.ResumeLayout(false);

        }

        #endregion

        protected System.Windows.Forms.Timer timerAomIcons;
    }
}
