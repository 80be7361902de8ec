/*
 * A dialog that assigns an external program, and on some module types a label, to one key of the
 * module shown by AomUserControl's static instance. The constructor reads the module type, opens
 * the INI file and calls read_ini_info to fill and lay out the controls. OK runs write_Aom_info,
 * which writes the INI first. It then updates the shared per-key arrays is_aom_set and
 * ex_file_path, revalidates the keyboard and reloads the labels before the form closes. Cancel
 * closes without writing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Resources;
using System.Threading;
using System.Reflection;
using AlsaVo;

namespace AlsaVo
{
	/// <summary>
	/// Binds one module key to an external program and, on some module types, a label. Values go in
	/// the INI section named by aom_type, with key names suffixed by the key number.
	/// </summary>
	public class Aom_setup : System.Windows.Forms.Form
	{
		private System.Windows.Forms.CheckBox check_aom;
		private System.Windows.Forms.OpenFileDialog openFile;
		private System.Windows.Forms.TextBox name_application;
		private System.Windows.Forms.Button open_button;
		private System.Windows.Forms.Button ok_button;
		private System.Windows.Forms.Button Cancel_button;

		static System.Resources.ResourceManager resManager;
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBox1;
		private System.Windows.Forms.Panel panel1;
		private System.ComponentModel.IContainer components;
	
		uint key;
		IniFile ini;
		/// <summary>
		/// INI section name for every key read and written here. It is taken once in the
		/// constructor, so it reflects the module type at the time the dialog opened.
		/// </summary>
		string aom_type;
	    
		public Aom_setup(uint value)
		{
			//
			// Required for Windows Form Designer support
			//
	        InitializeComponent();
	        // Global key index, used for INI key names and for the per-key arrays in
	        // AomUserControl.
	        key =value;
	      
	        aom_type = AomUserControl.getStaticThis().get_aom_type();
	        
	        if(AomUserControl.m_aomType == 0)
	        {
	        	// The designer limit for the label is 12 characters. It is raised to 20 only when
	        	// m_aomType is 0.
	        	textBox1.MaxLength = 20; 
	        }
	        // The variable is concatenated as is, so it must end with a separator. When it is
	        // unset, only the bare file name is used.
	        String current_folder =  System.Environment.GetEnvironmentVariable("INI_LOCATION");
	        ini =  new IniFile(current_folder +"MyPhoneIPDesktop.ini");
			

			// Created once and shared by all instances.
			if (resManager == null)
			{
				resManager = new System.Resources.ResourceManager("AlsaVo.Dic.Messages", Assembly.GetExecutingAssembly());
			}
			check_aom.Text = resManager.GetString("EXTERNAL_APP",Thread.CurrentThread.CurrentUICulture);
	                
	        read_ini_info(key);
	        
	        
		}
		
		/// <summary>
		/// Each call to the else branch shifts the controls and shrinks the form again, so this
		/// must run once per form. For example, with textBox1.Height at 23, check_aom moves from y
		/// 45 to y 22.
		/// </summary>
		public void read_ini_info(uint key)
		{

			// "0" means an external program is assigned. Any other value, including a missing key,
			// means none is assigned.
			if(ini.IniReadValue(aom_type,"button_aom"+System.Convert.ToString(key),"")=="0")
			{
				string s = ini.IniReadValue(aom_type,"button_app"+System.Convert.ToString(key),"");
				check_aom.Checked = true;
				name_application.Visible = true;
				name_application.Text = s;
			}
			else
			{
				// The stored path is still loaded into the hidden box, so ticking the check box
				// again shows the previous path.
				string s = ini.IniReadValue(aom_type,"button_app"+System.Convert.ToString(key),"");
				name_application.Text  = s;
				name_application.Visible = false;
				check_aom.Checked = false;
				open_button.Visible = false;
			}

			// Other module types hide the label controls. The remaining controls move up by the
			// text box height, and the form shrinks by the same amount.
			if (AomUserControl.isAOM10_40_AOM())
			{
				string s = ini.IniReadValue(aom_type,"button_label_"+ System.Convert.ToString(key),"");
				int i = s.Length;
				s = s.PadLeft(i);
				// An empty or missing label shows "....". write_Aom_info saves textBox1.Text as
				// is, so an untouched placeholder is written back as "....".
				if(s.Length>0)
				{
					textBox1.Text = s;
				}
				else
				{
					textBox1.Text = "....";
				}
					
			}
			else
			{
				label1.Visible = false;
				textBox1.Visible = false;
				foreach(Control c in this.Controls)
				{
					if (!c.Equals(label1) && !c.Equals(textBox1))
					{
						// Controls are moved by the text box height even though the text box
						// itself is hidden, which keeps the vertical spacing the same.
						c.Location = new Point(c.Location.X, c.Location.Y-textBox1.Height);
					}
				}
				this.Size = new Size(this.Size.Width, this.Size.Height - textBox1.Height);
			}
		}

		private void write_Aom_info()
		{

	        // moved AOMel ID calculation here
	        int b = (int)key / AomUserControl.getStaticThis().getAomNbButtons();
	        ushort AomelId = AomUserControl.getAomelObjId(b);

			if(!check_aom.Checked)
			{
				// The two branches set is_aom_set to opposite values and write 1 or 0 to
				// button_aom. read_ini_info treats only "0" as a program being assigned.
				AomUserControl.getStaticThis().is_aom_set[(int)key] = true;
				ini.IniWriteValue(aom_type,"button_aom"+System.Convert.ToString(key),System.Convert.ToString(1));
			    
				// The keyboard is revalidated only if a program was assigned before. The path is
				// then cleared.
				if (AomUserControl.getStaticThis().ex_file_path[(int)key] != "")
			    {
				    if (!AomUserControl.isAOM10_40_AOM())
				    {
				    	//This is a AOMEL
				    	AomUserControl.getStaticThis().validateAomelKeyboard(AomelId);
				    }
				    else
				    {
				    	// This is a AOM
				    	AomUserControl.getStaticThis().validateAomKeyboard(AomelId);
				    }
			     }
				// Only the in-memory path is cleared. The button_app entry stays in the INI, so
				// read_ini_info reloads it into the hidden text box.
				AomUserControl.getStaticThis().ex_file_path[(int)key] = "";
			}
			else 
			{
				// If the path does not exist, or checking it throws, nothing is saved, not even
				// the label.
				try
				{
                    if (!File.Exists(name_application.Text))
                        return;
                }catch(Exception e)
                {
                	return;
                }
				// A refused path returned above and leaves the key as it was.
				AomUserControl.getStaticThis().is_aom_set[(int)key] = false;
                
				// The INI is written first, then the in-memory path, then the keyboard is
				// revalidated.
				ini.IniWriteValue(aom_type,"button_aom"+System.Convert.ToString(key),System.Convert.ToString(0));
				ini.IniWriteValue(aom_type,"button_app"+System.Convert.ToString(key),name_application.Text);
				// This path is what the in-memory state holds until the next save or clear for
				// this key.
				AomUserControl.getStaticThis().ex_file_path[(int)key] = name_application.Text;
			    
                if (! AomUserControl.isAOM10_40_AOM() )
			    {
					AomUserControl.getStaticThis().validateAomelKeyboard(AomelId);
			    }
			    else
			    {
					AomUserControl.getStaticThis().validateAomKeyboard(AomelId);
			    }
			    
			}	
			// The label is saved and reloaded after the program settings.
			if (AomUserControl.isAOM10_40_AOM())
			{
				ini.IniWriteValue(aom_type,"button_label_"+System.Convert.ToString(key),textBox1.Text);			
				// The label is written for both check box states, so unticking the program box
				// still saves a changed label.
				AomUserControl.getStaticThis().load_buttons_labels();
			}
			
		}

		/// <summary>
		/// The browse button and the path box are always shown or hidden together.
		/// </summary>
		private void set_control_show(bool visible)
		{
			open_button.Visible = visible;
			name_application.Visible = visible;
		}
		private void check_aom_CheckedChanged(object sender, System.EventArgs e)
		{
			
			set_control_show(check_aom.Checked);
		}
		private void open_button_Click(object sender, System.EventArgs e)
		{
			// Only an OK result replaces the path text. Cancelling the file dialog keeps whatever
			// was typed before.
			if (openFile.ShowDialog() == DialogResult.OK)
				name_application.Text = openFile.FileName;
		}
		private void ok_button_Click(object sender, System.EventArgs e)
		{
			// The settings are saved before closing. Because write_Aom_info returns early on a
			// missing path, the form then closes with nothing saved.
			write_Aom_info();
			// Both buttons close the form (the caller of ShowDialog disposes it). Cancel writes nothing.
			this.Close();
		}
		private void Cancel_button_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void Aom_setup_Load(object sender, System.EventArgs e)
		{

		}

		private void button1_Click(object sender, System.EventArgs e)
		{

		}		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Aom_setup));
			this.check_aom = new System.Windows.Forms.CheckBox();
			this.openFile = new System.Windows.Forms.OpenFileDialog();
			this.name_application = new System.Windows.Forms.TextBox();
			this.open_button = new System.Windows.Forms.Button();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.Cancel_button = new System.Windows.Forms.Button();
			this.ok_button = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// check_aom
			// 
			this.check_aom.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.check_aom.AutoSize = true;
			this.check_aom.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.check_aom.Location = new System.Drawing.Point(12, 45);
			this.check_aom.Name = "check_aom";
			this.check_aom.Size = new System.Drawing.Size(143, 22);
			this.check_aom.TabIndex = 0;
			this.check_aom.Text = "External application";
			this.check_aom.UseVisualStyleBackColor = true;
			this.check_aom.CheckedChanged += new System.EventHandler(this.check_aom_CheckedChanged);
			// 
			// openFile
			// 
			this.openFile.FileName = "openFileDialog1";
			// 
			// name_application
			// 
			this.name_application.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.name_application.Location = new System.Drawing.Point(60, 68);
			this.name_application.Name = "name_application";
			this.name_application.Size = new System.Drawing.Size(277, 22);
			this.name_application.TabIndex = 1;
			// 
			// open_button
			// 
			this.open_button.BackColor = System.Drawing.SystemColors.Control;
			this.open_button.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.open_button.ImageKey = "(none)";
			this.open_button.ImageList = this.imageList1;
			this.open_button.Location = new System.Drawing.Point(343, 67);
			this.open_button.Name = "open_button";
			this.open_button.Size = new System.Drawing.Size(33, 25);
			this.open_button.TabIndex = 2;
			this.open_button.Text = "...";
			this.open_button.UseVisualStyleBackColor = false;
			this.open_button.Click += new System.EventHandler(this.open_button_Click);
			// 
			// imageList1
			// 
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "valider.jpg");
			this.imageList1.Images.SetKeyName(1, "valider3.jpg");
			this.imageList1.Images.SetKeyName(2, "cancel1.jpg");
			this.imageList1.Images.SetKeyName(3, "cancel3.jpg");
			this.imageList1.Images.SetKeyName(4, "cancel.jpg");
			this.imageList1.Images.SetKeyName(5, "browse.jpg");
			this.imageList1.Images.SetKeyName(6, "applications.jpg");
			this.imageList1.Images.SetKeyName(7, "browse3.jpg");
			this.imageList1.Images.SetKeyName(8, "browse4.jpg");
			// 
			// Cancel_button
			// 
			this.Cancel_button.BackColor = System.Drawing.SystemColors.Highlight;
			this.Cancel_button.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.Cancel_button.FlatAppearance.BorderSize = 0;
			this.Cancel_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.Cancel_button.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Cancel_button.ForeColor = System.Drawing.Color.White;
			this.Cancel_button.ImageKey = "(none)";
			this.Cancel_button.ImageList = this.imageList1;
			this.Cancel_button.Location = new System.Drawing.Point(308, 102);
			this.Cancel_button.Name = "Cancel_button";
			this.Cancel_button.Size = new System.Drawing.Size(66, 30);
			this.Cancel_button.TabIndex = 4;
			this.Cancel_button.Text = "Cancel";
			this.Cancel_button.UseVisualStyleBackColor = false;
			this.Cancel_button.Click += new System.EventHandler(this.Cancel_button_Click);
			// 
			// ok_button
			// 
			this.ok_button.BackColor = System.Drawing.SystemColors.Highlight;
			this.ok_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.Highlight;
			this.ok_button.FlatAppearance.BorderSize = 0;
			this.ok_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.ok_button.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ok_button.ForeColor = System.Drawing.Color.White;
			this.ok_button.ImageList = this.imageList1;
			this.ok_button.Location = new System.Drawing.Point(222, 102);
			this.ok_button.Name = "ok_button";
			this.ok_button.Size = new System.Drawing.Size(66, 30);
			this.ok_button.TabIndex = 3;
			this.ok_button.Text = "Ok";
			this.ok_button.UseVisualStyleBackColor = false;
			this.ok_button.Click += new System.EventHandler(this.ok_button_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(9, 14);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(39, 18);
			this.label1.TabIndex = 5;
			this.label1.Text = "Label";
			// 
			// textBox1
			// 
			this.textBox1.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.textBox1.Location = new System.Drawing.Point(60, 12);
			this.textBox1.MaxLength = 12;
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new System.Drawing.Size(116, 23);
			this.textBox1.TabIndex = 6;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ScrollBar;
			this.panel1.Font = new System.Drawing.Font("Trebuchet MS", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.panel1.Location = new System.Drawing.Point(0, 99);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(387, 36);
			this.panel1.TabIndex = 7;
			// 
			// Aom_setup
			// 
			this.AcceptButton = this.ok_button;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.CancelButton = this.Cancel_button;
			this.ClientSize = new System.Drawing.Size(386, 136);
			this.Controls.Add(this.textBox1);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.Cancel_button);
			this.Controls.Add(this.ok_button);
			this.Controls.Add(this.open_button);
			this.Controls.Add(this.name_application);
			this.Controls.Add(this.check_aom);
			this.Controls.Add(this.panel1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Location = new System.Drawing.Point(10, 100);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Aom_setup";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "IP Desktop Softphone ";
			this.Load += new System.EventHandler(this.Aom_setup_Load);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
