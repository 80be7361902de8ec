namespace AlsaVo
{
    partial class NOEManager
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerIcon = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelPageNb = new System.Windows.Forms.Label();
            this.textBoxPageNb = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // timerIcon: frames of the animated icons
            // 
            this.timerIcon.Interval = 500;
            this.timerIcon.Tick += (sender, e) => NOEWidget.treatIconsTimerTick();
            // 
            // panel1: holds the labels of blind mode, over the drawn screen; a click on it, as
            // on its labels (add_label), is a click on the screen
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.MouseDown += (sender, e) => OnMouseDown(e);
            // 
            // labelPageNb
            // 
            this.labelPageNb.Location = new System.Drawing.Point(150, 18);
            this.labelPageNb.Size = new System.Drawing.Size(101, 13);
            this.labelPageNb.Visible = false;
            // 
            // textBoxPageNb
            // 
            this.textBoxPageNb.Visible = false;
            // 
            // NOEManager
            // 
            this.Controls.Add(this.labelPageNb);
            this.Controls.Add(this.textBoxPageNb);
            this.Controls.Add(this.panel1);
            this.DoubleBuffered = true;
            this.ResumeLayout(false);
        }
    }
}
