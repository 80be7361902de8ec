/*
 * Draws a picture centred in the widget's absolute bounds and capped to them, taken either from an
 * unmanaged byte buffer or from a uri. A non-zero data pointer takes precedence: its size bytes
 * are written to a per-object temporary file, loaded as a Bitmap, drawn, and the file is deleted.
 * Otherwise a non-empty uri is loaded asynchronously by a hidden PictureBox; its LoadCompleted
 * handler stores the bitmap, sets hasChanged and refreshes the screen, so a later paint draws it.
 * hide repaints the container background over the last imageArea.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace AlsaVo
{
    public class NOEImageBox : NOEWidget
    {
        // Variables
        #region CONSTANTS
        public const byte PNG                           = 0;
        public const byte JPEG                          = 1;
        public const byte NGG                           = 2;
        #endregion

        #region PROPERTIES
        protected byte _format;
        public uint _size;
        /// <summary>
        /// Address of the unmanaged image bytes, of which size bytes are read; IntPtr.Zero, the
        /// constructor default, sends paint down the uri path instead.
        /// </summary>
        public IntPtr _data;
        public IntPtr _append;
        public string _uri;
        protected Rectangle imageArea;
        public Bitmap image;
        public byte format
        {
            get
            {
                return _format;
            }
            set
            {
                if ((int)value == (int)PNG || (int)value == (int)JPEG || (int)value == (int)NGG)
                {
                    _format = value;
                }
            }
        }
        public uint size
        {
            get { return _size; }
            set { _size = value; }
        }
        public IntPtr data
        {
            get { return _data; }
            set { _data = value; }
        }
        public IntPtr append
        {
            get { return _append; }
            set { _append = value; }
        }
        public string uri
        {
            get { return _uri; }
            set { _uri = value; }
        }
        public PictureBox pictureBox;

        #endregion
        // Methods
        #region PUBLIC METHODS
        public override void hide(Graphics g)
        {
            if (this.painted)
            {
                this.container.drawBackground(g, this.imageArea);
                base.hide(g);
            }
        }

        public override void paint(Graphics g)
        {
            if (this._visible)
            {
                if (this._hasChanged || this._redraw)
                {
                    if (this.data != IntPtr.Zero)
                    {
                        // The temporary name embeds objectid, so each image box writes its own
                        // file in the working directory, for example .\temp42.jpg for object 42 in
                        // JPEG format.
                        string filename = ".\\temp" + this.objectid.ToString();
                        switch (this.format)
                        {
                            case PNG: filename += ".png"; break;
                            case JPEG: filename += ".jpg"; break;
                            case NGG: filename += ".ngg"; break;
                            default: filename += ".png"; break;
                        }
                        try
                        {
                            FileStream fichier = new FileStream(filename, FileMode.OpenOrCreate, FileAccess.Write);
                            byte[] bytetab = new byte[(int)this.size];
                            // Marshal.Copy moves exactly size bytes from the unmanaged buffer into
                            // a managed array before they are written to the file.
                            Marshal.Copy(this.data, bytetab, 0, (int)this.size);
                            fichier.Write(bytetab, 0, (int)this.size);
                            fichier.Close();

                            // GDI+ keeps the file open for as long as the Bitmap lives, which is
                            // why the image is disposed before File.Delete.
                            this.image = new Bitmap(filename);

                            if (this.image != null)
                            {
                                // Centred when the image is narrower than the box, otherwise flush
                                // left: absoluteX 0, width 100 and a 60 px image give 50 - 30 =
                                // 20, while a 140 px image gives 0.
                                this.imageArea.X = ((this.absoluteWidth / 2) > (this.image.Width / 2)) ? (this.absoluteX + (this.absoluteWidth / 2) - (this.image.Width / 2)) : (this.absoluteX);
                                // Vertical centring uses the height minus 6 plus a 1 px offset:
                                // absoluteY 0, height 46 and a 20 px image give 1 + 20 - 10 = 11;
                                // an image that is too tall sits at absoluteY + 1.
                                this.imageArea.Y = ((1 + (this.absoluteHeight - 6) / 2) > this.image.Height / 2) ? (1 + this.absoluteY + ((this.absoluteHeight - 6) / 2) - (this.image.Height / 2)) : (1 + this.absoluteY);
                                // Width and height are capped at the widget's absolute size before
                                // drawing.
                                this.imageArea.Width = (this.image.Width <= this.absoluteWidth) ? (this.image.Width) : (this.absoluteWidth);
                                this.imageArea.Height = (this.image.Height <= this.absoluteHeight) ? (this.image.Height) : (this.absoluteHeight);

                                NOEGraphics.drawImage(g, this.image, this .imageArea.X, this.imageArea.Y, this .imageArea.Width, this .imageArea.Height, false);

                                this.image.Dispose();
                                if (File.Exists(filename)==true)
                                {
                                    File.Delete(filename);
                                }                                
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures in writing, loading or drawing are only traced, and paint
                            // continues on to base.paint.
                            NOEManager.trace.add_trace("unable to load image -> exception: " + ex.ToString());
                        }
                    }
                    else if (this.uri!="")
                    {
                        this.pictureBox.ImageLocation = this.uri;
                        // LoadAsync returns before loading finishes, so reading Image straight
                        // away may not give the picture yet. OnLoadCompleted later stores it and
                        // triggers a repaint, which takes the else branch.
                        if (this.image == null)
                        {
                            try
                            {
                                this.pictureBox.LoadAsync();
                                this.pictureBox.Visible = false;
                                this.image = (Bitmap)this.pictureBox.Image;
                                if (this.image != null)
                                {
                                    this.imageArea.X = ((this.absoluteWidth / 2) > (this.image.Width / 2)) ? (this.absoluteX + (this.absoluteWidth / 2) - (this.image.Width / 2)) : (this.absoluteX);
                                    this.imageArea.Y = ((1 + (this.absoluteHeight - 6) / 2) > this.image.Height / 2) ? (1 + this.absoluteY + ((this.absoluteHeight - 6) / 2) - (this.image.Height / 2)) : (1 + this.absoluteY);
                                    this.imageArea.Width = (this.image.Width <= this.absoluteWidth) ? (this.image.Width) : (this.absoluteWidth);
                                    this.imageArea.Height = (this.image.Height <= this.absoluteHeight) ? (this.image.Height) : (this.absoluteHeight);
                                    NOEGraphics.drawImage(g, this.image, this.imageArea.X, this.imageArea.Y, this.imageArea.Width, this.imageArea.Height, false);
                                }
                            }
                            catch (Exception ex)
                            {
                                NOEManager.trace.add_trace("unable to load image -> exception: " + ex.ToString());
                            }
                        }
                        else
                        {
                            this.imageArea.X = ((this.absoluteWidth / 2) > (this.image.Width / 2)) ? (this.absoluteX + (this.absoluteWidth / 2) - (this.image.Width / 2)) : (this.absoluteX);
                            this.imageArea.Y = ((1 + (this.absoluteHeight - 6) / 2) > this.image.Height / 2) ? (1 + this.absoluteY + ((this.absoluteHeight - 6) / 2) - (this.image.Height / 2)) : (1 + this.absoluteY);
                            this.imageArea.Width = (this.image.Width <= this.absoluteWidth) ? (this.image.Width) : (this.absoluteWidth);
                            this.imageArea.Height = (this.image.Height <= this.absoluteHeight) ? (this.image.Height) : (this.absoluteHeight);
                            NOEGraphics.drawImage(g, this.image, this.imageArea.X, this.imageArea.Y, this.imageArea.Width, this.imageArea.Height, false);
                        }
                        // Clearing image after each uri paint makes the next changed paint start a
                        // new load instead of reusing the cached bitmap.
                        this.image = null;
                    }
                }
            }
            // base.paint is called even when the widget is invisible or unchanged.
            base.paint(g);
        }
        /// <summary>
        /// Wired to pictureBox.LoadCompleted in the constructor; its Refresh call leads to the
        /// repaint that draws the stored bitmap.
        /// </summary>
        private void OnLoadCompleted(System.Object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            this.image = (Bitmap)this.pictureBox.Image;
            this.hasChanged = true;
            NOEManager.screen.Refresh();
        }
        public override void Dispose()
        {
            this.image = null;
            // Any pending asynchronous load is cancelled before the PictureBox is disposed.
            this.pictureBox.CancelAsync();
            this.pictureBox.Dispose();
            base.Dispose();
        }

        #endregion

        #region CONSTRUCTORS / DESTRUCTOR
        public NOEImageBox(ushort __objectid, ushort __anchorid) : base  (__objectid,__anchorid)
        {
            this.imageArea = new Rectangle(0, 0, 0, 0);
            this.image = null;
            this._cycling_time = 10;             //contains the cycling time of an object when it contains a "changing" property
            this._format = 0;
            this._size = 0;
            this._data = new IntPtr();
            this._uri = "";
            this.pictureBox = new PictureBox();
            this.pictureBox.LoadCompleted += new System.ComponentModel.AsyncCompletedEventHandler(this.OnLoadCompleted);
        }
        #endregion

    }
}
