/*
 * Loads PNG images embedded in the assembly as manifest resources and caches them in one static
 * Hashtable, keyed by a prefix or folder path plus the name. Each loader first tries the path
 * under the current skin from NOEManager.getSkin() and then the _8068_Flat_Design folder. When
 * neither exists, getNewImage, getNewSkin and both icon loaders store a blank 100x100 bitmap,
 * getNewSkinImage returns null, and getBackgroundImage stores nothing. The get methods load on
 * first use, so every caller shares the same cached Bitmap instances. initPictureList must run
 * before any lookup, because the table starts null.
 */
using System;
using System.IO;
using System.Reflection;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

using log4net;

namespace AlsaVo
{
    public class NOEGraphics
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected static Hashtable pictureList = null;
		/// <summary>
		/// A single static scratch rectangle that every drawImage call overwrites.
		/// </summary>
		public static Rectangle imageRect = new Rectangle();

		/// <summary>
		/// Returns Stream.Null rather than null when the resource is missing or the lookup throws,
		/// so every caller compares against Stream.Null.
		/// </summary>
		private static Stream accessStream(string __streamName)
        {
            Assembly _myAssembly = Assembly.GetExecutingAssembly();
            Stream imageStream = null;
			try
			{
				imageStream = _myAssembly.GetManifestResourceStream(__streamName);
			}
            catch (Exception ex)
            {
				log.Info("Dark Skin:NOEGraphics.accessStream " + ex.Message);
            }
            
            if (imageStream == null) return Stream.Null;
            return imageStream;
        }

        public static void initPictureList()
        {   
            pictureList = new Hashtable();
        }

        public static void disposePictureList()
        {
            pictureList.Clear();
        }

        
        /// <summary>
        /// Type 1, 2 or 3 selects the images, skins or icons folder, and any other type leaves the
        /// folder empty. The cache key records the skin folder actually used, so one name can be
        /// cached once under the current skin and once under the fallback.
        /// </summary>
        public static Image getNewSkinImage(string __imageName, int type)
        {
            String folder = "";
            String imageKey = "";
            switch (type)
            {
                case 1: folder = "images"; break;
                case 2: folder = "skins"; break;
                case 3: folder = "icons"; break;
            }
            
            Stream imageStream = accessStream( "AlsaVo."+folder+"."+NOEManager.getSkin()+"."+__imageName+".png");            
			if(imageStream == Stream.Null)
			{
				imageKey = folder + "._8068_Flat_Design." + __imageName;
                log.Info("=====>getNewSkinImage __imageName: AlsaVo."+folder+"."+NOEManager.getSkin()+"."+__imageName+".png not found.");
                imageStream = accessStream( "AlsaVo." + imageKey + ".png");
            }
		 	else
			{
				imageKey = folder + "." + NOEManager.getSkin() + "." + __imageName;
			}

            // On a cache hit the newly opened stream is not needed, so it is closed.
            if (pictureList.Contains(imageKey))
                imageStream.Close();
            if (pictureList.Contains(imageKey) == false)
            {
                // The stream stays open here because a Bitmap built from a stream needs that
                // stream for the bitmap's lifetime.
                if (imageStream != Stream.Null)
                    pictureList.Add (imageKey, new Bitmap(imageStream));
                else
                {
                    log.Info("=====>getNewSkinImage __imageName: " + __imageName + " not found.");
                    return null;
                }
            }                

            return (Bitmap) pictureList[imageKey];
        }

        /// <summary>
        /// Stores an entry under "img_d_" plus the name whether or not the resource exists, so a
        /// missing image is searched only once. Callers must check the key first, because
        /// Hashtable.Add throws on duplicates.
        /// </summary>
        public static void getNewImage(string __imageName)
        {
            Stream imageStream = accessStream("AlsaVo.images."+NOEManager.getSkin()+".img_d_" + __imageName + ".png");
            //Not Found?
            if(imageStream == Stream.Null)
            {
                log.Info("=====>getNewImage __imageName: AlsaVo.images."+NOEManager.getSkin()+".img_d_" + __imageName + ".png not found.");
                imageStream = accessStream("AlsaVo.images._8068_Flat_Design.img_d_" + __imageName + ".png");
            }
            if (imageStream != Stream.Null)
            {
                Bitmap imageBmp = new Bitmap(imageStream);

                pictureList.Add("img_d_"+ __imageName, imageBmp);
            }
            else
            {
                log.Info("=====>getNewImage __imageName: " + __imageName + " not found.");
                pictureList.Add("img_d_"+ __imageName, new Bitmap(100, 100));
            }
        }

        /// <summary>
        /// Follows the same pattern as getNewImage under the "skin_" key, storing the bitmap at its
        /// loaded size.
        /// </summary>
        public static void getNewSkin (string __skinName, bool resize)
        {
            Stream imageStream = accessStream( "AlsaVo.skins."+NOEManager.getSkin()+".skin_" + __skinName + ".png");
            //Not Found?
            if(imageStream == Stream.Null)
            {
                log.Info("=====>getNewSkin __skinName: AlsaVo.skins."+NOEManager.getSkin()+".skin_" + __skinName + ".png not found.");
                imageStream = accessStream("AlsaVo.skins._8068_Flat_Design.skin_" + __skinName + ".png");
            }
            if (imageStream != Stream.Null)
            {
                Bitmap imageBmp = new Bitmap(imageStream);
                pictureList.Add("skin_"+ __skinName, imageBmp);
            }
            else
            {
                log.Info("=====>getNewSkin __skinName: " + __skinName + " not found.");
                pictureList.Add("skin_"+ __skinName, new Bitmap(100, 100));
            }
        }

        /// <summary>
        /// Stores a copy scaled to 80 percent per side with integer division, so 45x30 becomes
        /// 36x24. The source bitmap and its stream are released once the copy exists.
        /// </summary>
        public static void getNewIcon(string __iconName)
        {        
            Stream imageStream = accessStream( "AlsaVo.icons."+NOEManager.getSkin()+".icon_d_" + __iconName + ".png");
            //Not Found?
            if(imageStream == Stream.Null)
            {
                log.Info("=====>getNewIcon __iconName: AlsaVo.icons."+NOEManager.getSkin()+".icon_d_" + __iconName + ".png not found.");
                imageStream = accessStream("AlsaVo.icons._8068_Flat_Design.icon_d_" + __iconName + ".png");
            }
            if (imageStream != Stream.Null)
            {
                Bitmap imageBmp = new Bitmap(imageStream);
                int width = imageBmp.Width*80/100;
                int height =imageBmp.Height*80/100;
                pictureList.Add ("icon_d_" + __iconName,  new Bitmap(imageBmp, width, height));
                imageBmp.Dispose();
                imageStream.Close();
                imageBmp = null;
            }
            else
            {
                log.Info("=====>getNewIcon __iconName: " + __iconName + " not found.");
                pictureList.Add ("icon_d_" + __iconName, new Bitmap(100, 100));
            }

        }
        
        /// <summary>
        /// Same lookup and fallback as getNewIcon, but keeps the icon at its original size.
        /// </summary>
        public static void getNewIconAom(string __iconName)
        {        
            Stream imageStream = accessStream( "AlsaVo.icons."+NOEManager.getSkin()+".icon_d_" + __iconName + ".png");
            //Not Found?
            if(imageStream == Stream.Null)
            {
                log.Info("=====>getNewIconAom __iconName: AlsaVo.icons."+NOEManager.getSkin()+".icon_d_" + __iconName + ".png not found.");
                imageStream = accessStream("AlsaVo.icons._8068_Flat_Design.icon_d_" + __iconName + ".png");
            }
            if (imageStream != Stream.Null)
            {
                Bitmap imageBmp = new Bitmap(imageStream);
                int width = imageBmp.Width;
                int height =imageBmp.Height;
                // This stores under its own "icon_aom_" key, so getIcon and getIcon_Aom each
                // keep their own size for a name.
                pictureList.Add ("icon_aom_" + __iconName,  new Bitmap(imageBmp, width, height));
                imageBmp.Dispose();
                imageStream.Close();
                imageBmp = null;
            }
            else
            {
                log.Info("=====>getNewIconAom __iconName: " + __iconName + " not found.");
                pictureList.Add ("icon_aom_" + __iconName, new Bitmap(100, 100));
            }

        }

        /// <summary>
        /// Opens the same two resource paths as getNewIcon only to test whether either exists, logs
        /// misses as errors and closes the stream, which may be Stream.Null.
        /// </summary>
        public static bool isIconAvailable(string __iconName)
        {        
            Stream imageStream = accessStream( "AlsaVo.icons."+NOEManager.getSkin()+".icon_d_" + __iconName + ".png");
            //Not Found?
            if(imageStream == Stream.Null)
            {
                log.Error("=====>isIconAvailable __iconName: AlsaVo.icons."+NOEManager.getSkin()+".icon_d_" + __iconName + ".png not found.");
                imageStream = accessStream("AlsaVo.icons._8068_Flat_Design.icon_d_" + __iconName + ".png");
            }
            if (imageStream == Stream.Null)
            {
                log.Error("=====>isIconAvailable __iconName: " + __iconName + " not found.");
            }
            
            bool found = imageStream != Stream.Null;
            imageStream.Close();
            return found;
        }

        /// <summary>
        /// "background" and "homebar" are cut from one picture by getBackgroundImage, and every
        /// other name goes through getNewImage. If getBackgroundImage stores nothing, the Hashtable
        /// indexer returns null.
        /// </summary>
        public static Bitmap getImage(string __imageName)
        {
            if (pictureList.Contains("img_d_"+__imageName) == false )
            {
                int skin_type = NOEManager.getSkinType();
                           
                // background and homebar are not regular images, as they come from one picture
                if ( __imageName == "background" )
                    getBackgroundImage(false);
                // homebar bgs are contained in the background image (old approach)
                else if ( __imageName  == "homebar" )
                    getBackgroundImage(true);
                else
                {
                    getNewImage(__imageName);
                }
            }
            
            return (Bitmap) pictureList["img_d_" + __imageName ];
        }

        public static Bitmap getSkin(string __skinName, bool resize)
        {
            if (pictureList.Contains("skin_"+__skinName) == false )
                getNewSkin(__skinName, resize);
            return (Bitmap) pictureList["skin_" + __skinName ];
        }

        /// <summary>
        /// Calls the two-argument overload with resize set to true.
        /// </summary>
        public static Bitmap getSkin(string __skinName)
        {
            return getSkin(__skinName, true);
        }

        public static Bitmap getIcon(string __iconName)
        {

            if ( pictureList.Contains("icon_d_" + __iconName)== false) getNewIcon( __iconName);
            return (Bitmap) pictureList["icon_d_" + __iconName ];
        }

        public static Bitmap getIcon_Aom(string __iconName)
        {
            if ( pictureList.Contains("icon_aom_" + __iconName)== false) getNewIconAom( __iconName);
            return (Bitmap) pictureList["icon_aom_" + __iconName ];
        }
        /// <summary>
        /// Pads the id to three digits, so 7 becomes "007" and 42 becomes "042". Longer ids are
        /// used unchanged.
        /// </summary>
        public static Bitmap getIcon_Aom(UInt16 __iconid)
        {	
            string _iconName = __iconid.ToString();		
            if( _iconName.Length == 1 ) _iconName = "00"+ _iconName;
            else if( _iconName.Length == 2 ) _iconName = "0"+ _iconName;
            return   getIcon_Aom(_iconName);
        }


        /// <summary>
        /// Ids of 32768 and above lose 32768 and are padded, and from 500 up the next number is
        /// appended, so 32768+500 gives "500_501" and 32768+12 gives "012". That branch skips the
        /// availability check. Below 32768, id 514 maps to 560, and the padded name is used if
        /// isIconAvailable finds it, with "500_501" otherwise.
        /// </summary>
        public static Bitmap getIcon(UInt16 __iconid)
        {	
            UInt16 messageid;
            if (__iconid >= 32768)
            {
                __iconid -= 32768;
                messageid = __iconid;
                messageid ++;
                String iconidString = "";  
                String messageidString = messageid.ToString();
                iconidString = __iconid.ToString();
                if( iconidString.Length == 1 ) iconidString = "00"+ iconidString;
                else if( iconidString.Length == 2 ) iconidString = "0"+ iconidString;
                
                if (__iconid >=500 )
                    iconidString = iconidString+"_"+messageidString;
                return getIcon(iconidString);
            }            
			else if( __iconid == 514 )
			{
				__iconid = 560;
			}
            String iconName = __iconid.ToString();
            if( iconName.Length == 1 ) iconName = "00"+ iconName;
            else if( iconName.Length == 2 ) iconName = "0"+ iconName;
            if (isIconAvailable(iconName))
                return getIcon(iconName);
            else 
                return getIcon("500_501");

        }

        /// <summary>
        /// With transparency on, the color of the top-left pixel is keyed out. An image shorter
        /// than height is stacked height/image.Height times, so a 10-high image with height 25
        /// draws twice and covers 20 rows. Otherwise, an image narrower than width repeats across
        /// in the same way. An image at least as large as the target is scaled to the rectangle.
        /// </summary>
        public static void drawImage(Graphics g, Bitmap image, int x, int y, int width, int height, bool transparency)
        {
            ImageAttributes imageAttr = new ImageAttributes();	
            if( transparency )
            {
                Color transcolor = image.GetPixel(0,0);
                imageAttr.SetColorKey( transcolor, transcolor );
            }
           if(image.Height < height)
            {
                for(int i=0; i < height/image.Height; i++)
                {   
                    imageRect.X = x;
                    imageRect.Y = y+(i*image.Height);
                    imageRect.Width = (image.Width < width)?image.Width:width;
                    imageRect.Height = image.Height;
                    g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
                }
            }
            else if(image.Width < width)
            {
                for(int i=0; i < width/image.Width; i++)
                {   
                    imageRect.X = x+(i*image.Width);
                    imageRect.Y = y;
                    imageRect.Width = image.Width;
                    imageRect.Height = (image.Height < height)?image.Height:height;
                    g.DrawImage(image, imageRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
                }
            }
            else
            {
                imageRect.X = x;
                imageRect.Y = y;
                imageRect.Width = width;
                imageRect.Height = height;
                g.DrawImage(image, imageRect , 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, imageAttr);
            }
            imageAttr.Dispose();
            imageAttr = null;
        }

        public static void drawImage(Graphics g, Bitmap image, int x, int y, bool transparency)
        {
            drawImage(g, image, x, y, image.Width, image.Height, transparency);
        }

        /// <summary>
        /// Draws at natural size with transparency on.
        /// </summary>
        public static void drawImage(Graphics g, Bitmap image, int x, int y)
        {
            drawImage(g, image, x, y, true);
        }

        /// <summary>
        /// Same as the six-argument form with transparency on.
        /// </summary>
        public static void drawImage(Graphics g, Bitmap image, int x, int y, int width, int height)
        {
            drawImage(g, image, x, y, width, height, true);
        }


        /// <summary>
        /// Crops a fixed rectangle from the top-left of the current skin's NOEBackground.png,
        /// 320x31 for the homebar and 320x240 otherwise. The crop is cached under "img_d_homebar"
        /// or "img_d_background", and the source bitmap and stream are released. There is no
        /// fallback skin here, so a missing resource stores nothing.
        /// </summary>
        public static void getBackgroundImage(bool homebar)
        {
            String imageName = "NOEBackground.png";
            Rectangle rect;
            if (homebar)
            {
                rect = new Rectangle(0, 0, 320, 31);
            }
            else
            {
                rect = new Rectangle(0, 0, 320, 240);
            }
            
            Stream imageStream = accessStream("AlsaVo.images."+NOEManager.getSkin()+"."+ imageName );
            if(imageStream != Stream.Null)
			{
                Bitmap skinImageBoard = new Bitmap(imageStream);
                Bitmap cloneImage = skinImageBoard.Clone(rect, skinImageBoard.PixelFormat);
                if(homebar)
                    pictureList.Add("img_d_homebar", cloneImage);
                else    
                    pictureList.Add("img_d_background", cloneImage);
                skinImageBoard.Dispose();
                imageStream.Close();
                skinImageBoard = null;
            }
        }

	}
}
