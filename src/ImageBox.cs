using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Buzzsaw.BzLocation
{
    internal class ImageListBox : ListBox
    {
        // This is a private instance variable of the type ImageList. 
        // This is added as a read-write property of the custom control 
        private ImageList _myImageList;

        public ImageList ImageList
        {
            get
            {
                return this._myImageList;
            }

            set
            {
                this._myImageList = value;
            }
        }

        public ImageListBox()
        {
            // Fixed owner draw makes every item the same height and routes painting through
            // OnDrawItem.
            this.DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Background and focus rectangle are drawn first so text and image paint over them.
            e.DrawBackground();
            e.DrawFocusRectangle();

            Rectangle bounds = e.Bounds;
            SolidBrush foreBrush = new SolidBrush(e.ForeColor);

            // Draw the image in the item's bounds with the forecolor 
            try
            {
                // A missing ImageList, an item that is not an ImageListBoxItem, or an index of -1
                // throws here and falls to the plain-text drawing in the catch.
                Size imageSize = ImageList.ImageSize;
                ImageListBoxItem mlbItem = (ImageListBoxItem)Items[e.Index];

                // An index of -1 means the item has no image, so its text starts at the left edge.
                if (mlbItem.ImageIndex != -1)
                {

                    ImageList.Draw(e.Graphics, bounds.Left, bounds.Top, mlbItem.ImageIndex);
                    e.Graphics.DrawString(mlbItem.Text,
                                          e.Font,
                                          foreBrush,
                                          bounds.Left + imageSize.Width,
                                          bounds.Top);
                    SizeF s = e.Graphics.MeasureString(mlbItem.Text, e.Font);
                    int stringWidth = (int)s.Width;
                    // The extent is image width plus text width. Example: a 16-pixel image and
                    // 84-pixel text give 100.
                    mlbItem.HorizontalExtent = this.ImageList.ImageSize.Width + stringWidth;
                    
                }
                else
                {
                    e.Graphics.DrawString(mlbItem.Text,
                                          e.Font,
                                          foreBrush,
                                          bounds.Left,
                                          bounds.Top);


                    mlbItem.HorizontalExtent = (int)e.Graphics.MeasureString(mlbItem.Text, e.Font).Width;
                }
            }
            catch
            {
                // The catch draws the item's ToString text when the index is valid, otherwise the
                // control's own Text.
                if (e.Index != -1 && e.Index < Items.Count)
                {
                    e.Graphics.DrawString(Items[e.Index].ToString(),
                                          e.Font,
                                          foreBrush,
                                          bounds.Left,
                                          bounds.Top);
                }
                else
                {
                    e.Graphics.DrawString(this.Text,
                                          e.Font,
                                          foreBrush,
                                          bounds.Left,
                                          bounds.Top);
                }
            }
            foreBrush.Dispose();
            // Extents are only known for items already drawn; items not yet painted keep 0 until
            // drawn.
            int maxItemWidth = 0;

            foreach (object item in this.Items)
            {
                if (item is ImageListBoxItem)
                {
                    ImageListBoxItem ilbItem = (ImageListBoxItem)item;
                    if (ilbItem.HorizontalExtent > maxItemWidth)
                    {
                        maxItemWidth = ilbItem.HorizontalExtent;
                    }
                }
            }
            // The widest extent sets the horizontal scroll range, so the longest label can be
            // scrolled into view.
            this.HorizontalExtent = maxItemWidth;

            base.OnDrawItem(e);
        }
    }

    /// <summary>
    /// Structure to store details about an ImageList Box item
    /// </summary>
    internal class ImageListBoxItem
    {
        /// <summary>
        /// The label for the item in this mlbItem
        /// </summary>
        private string _myText;

        /// <summary>
        /// The index of the item to be used from the ImageList
        /// component set for the ImageListBox
        /// </summary>
        private int _myImageIndex;

        /// <summary>
        /// The width of the text for this item
        /// </summary>
        private int _width;

        /// <summary>
        /// Property to handle the text for the mlbItem
        /// </summary>
        public string Text
        {
            get
            {
                return _myText;
            }
            set
            {
                this._myText = value;
            }
        }

        /// <summary>
        /// Property to handle the index for this mlbItem
        /// </summary>
        public int ImageIndex
        {
            get
            {
                return this._myImageIndex;
            }
            set
            {
                this._myImageIndex = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal extent for this mlbItem.
        /// </summary>
        public int HorizontalExtent
        {
            get
            {
                return this._width;
            }
            set
            {
                this._width = value;
            }
        }

        /// <summary>
        /// Simple constructor to quickly initialize an mlbItem
        /// </summary>
        /// <param name="text">string. The text for the mlbItem</param>
        /// <param name="index">int. The image index </param>
        public ImageListBoxItem(string text, int index)
        {
            this._myText = text;
            this._myImageIndex = index;
        }

        /// <summary>
        /// An image index of -1 means no image is drawn for this item.
        /// </summary>
        public ImageListBoxItem(string text)
        : this(text, -1)
        {
        }

        public ImageListBoxItem()
        : this("")
        {
        }

        public override string ToString()
        {
            return this._myText;
        }
    }
}
