/*
 * Owner-draws a ComboBox so each entry can show an icon from an attached ImageList beside its
 * text, and mirrors that layout when RightToLeft is Yes. The constructor switches to fixed-height
 * owner drawing and calls the two change handlers once, so the shared StringFormat and back-fill
 * brush exist before any item is painted. Those handlers rebuild that state whenever the text
 * direction or back color changes. OnDrawItem reads text and an image key or index from
 * ImageComboItem entries, and uses ToString for any other object. Add keeps each ImageComboItem's
 * Index equal to its list position.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SchematicDatasetEditor.CustomControls
{
    /// <summary>
    /// This control supports both text and image for the combo box drop down value list.
    /// </summary>
    public class ImageComboBox : ComboBox
    {
        /// <summary>
        /// Created lazily in OnDrawItem and replaced only when the requested fore color changes,
        /// for example when a selected item is drawn with the highlight text color.
        /// </summary>
        private SolidBrush _foreColorBrush = null;
        /// <summary>
        /// Paints the image column behind icons; it is rebuilt on every BackColor change and
        /// disposed before it is replaced.
        /// </summary>
        private SolidBrush _backFillBrush = null;
        /// <summary>
        /// Shared by every text draw; its right-to-left flag follows the RightToLeft property.
        /// </summary>
        private StringFormat _stringFormat = null;
        
        /// <summary>
        /// When null, items draw as text only with no image column. Whatever list is assigned here
        /// is disposed together with this control.
        /// </summary>
        public ImageList ImageList { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public ImageComboBox()
        {
            ImageList = null;
            // OwnerDrawFixed makes the base control call OnDrawItem for every entry, with all
            // entries at the same height.
            DrawMode = DrawMode.OwnerDrawFixed;
            // Called directly with null arguments so that _stringFormat and _backFillBrush are
            // created here; OnDrawItem uses both without null checks.
            OnRightToLeftChanged(null);
            OnBackColorChanged(null);
        }

        /// <summary>
        /// Raises the RightToLeftChanged event.
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected override void OnRightToLeftChanged(System.EventArgs e)
        {
            if (_stringFormat == null)
            {
                _stringFormat = new StringFormat();
            }
            if (RightToLeft == RightToLeft.Yes)
            {
                _stringFormat.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }
            else
            {
                // Clears only the right-to-left flag. Treating the flag as bit 0b001: flags 0b101
                // XOR 0b001 give 0b100, and ANDing with 0b101 gives 0b100. If the flag was already
                // clear, the XOR adds it and the AND with the original removes it again, so the
                // flags are unchanged.
                _stringFormat.FormatFlags = _stringFormat.FormatFlags & (_stringFormat.FormatFlags ^ StringFormatFlags.DirectionRightToLeft);
            }
            // Repaints so that visible items pick up the new text direction.
            Refresh();
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Raises the BackColorChanged event.
        /// </summary>
        /// <param name="e">
        /// An EventArgs that contains the event data.
        /// </param>
        protected override void OnBackColorChanged(System.EventArgs e)
        {
            if (_backFillBrush != null)
            {
                // The old brush is disposed before a new one is built from the current BackColor,
                // so only one back-fill brush is held at a time.
                _backFillBrush.Dispose();
            }
            _backFillBrush = new SolidBrush(BackColor);
            Refresh();
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// This control's clean-up code is defined here.
        /// </summary>
        /// <param name="disposing">Boolean value determine whether unmanaged resources 
        /// should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path releases the cached GDI objects and the ImageList; with
            // disposing false the call goes straight to the base.
            if (disposing)
            {
                if (_foreColorBrush != null)
                {
                    _foreColorBrush.Dispose();
                }
                if (_backFillBrush != null)
                {
                    _backFillBrush.Dispose();
                }
                if (_stringFormat != null)
                {
                    _stringFormat.Dispose();
                }
                if (ImageList != null)
                {
                    ImageList.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds through the base Items collection and then renumbers. The return value is the
        /// position that Items.Add reported.
        /// </summary>
        public int Add(ImageComboItem item)
        {
            var index = Items.Add(item);
            // The whole list is renumbered, not just the new entry, so Index is correct again even
            // for entries inserted directly through Items, which does not set Index on its own.
            IndexItems();
            return index;
        }

        /// <summary>
        /// Writes each ImageComboItem's position into its Index. Objects of other types are skipped
        /// but still count as positions: with a string at 0 and an item at 1, that item gets Index
        /// 1.
        /// </summary>
        private void IndexItems()
        {
            for (var n = 0; n < Items.Count; n++)
            {
                ImageComboItem item = Items[n] as ImageComboItem;
                if (item != null)
                {
                    item.Index = n;
                }
            }
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            // Ignor negative indeces
            if (e.Index < 0)
            {
                // Returning here keeps Items[e.Index] from being read with a negative index.
                return;
            }

            // Draw backfill
            if ((e.State & DrawItemState.Disabled) != DrawItemState.Disabled)
            {
                // Disabled items keep what is already painted underneath instead of getting the
                // normal or selection background.
                e.DrawBackground();
            }

            // Draw focused rectangle around the item
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus)
            {
                e.DrawFocusRectangle();
            }

            // Perform fore-color brush
            if (_foreColorBrush == null)
            {
                _foreColorBrush = new SolidBrush(e.ForeColor);
            }
            else
            {
                // Comparing colors avoids allocating a brush per item; only a change of color,
                // such as selected versus normal text, replaces it.
                if (_foreColorBrush.Color != e.ForeColor)
                {
                    _foreColorBrush.Dispose();
                    _foreColorBrush = new SolidBrush(e.ForeColor);
                }
            }
            // With no ImageList these stay zero, so the text uses the full item width.
            int imageWidth = 0;
            int imagePad = 0;

            if (ImageList != null)
            {
                imageWidth = ImageList.ImageSize.Width;
                // Three pixels of gap between the icon column and the text.
                imagePad = 3;
            }

            // Draw the item's text
            string text = null;
            // Any other item type falls through to ToString and gets no image.
            if (Items[e.Index] is ImageComboItem)
            {
                int imageIndex = -1;
                ImageComboItem item = (ImageComboItem)Items[e.Index];
                text = item.Text;

                if (ImageList != null)
                {
                    // Draw the background of the item's image
                    if ((e.State & DrawItemState.Disabled) != DrawItemState.Disabled)
                    {
                        if (RightToLeft == RightToLeft.Yes)
                        {
                            // In right-to-left the image column sits at the right edge. For bounds
                            // X 0 and width 200, an image width of 16 and a pad of 3, the fill
                            // starts at 181 and is 19 wide.
                            Rectangle r1 = new Rectangle(
                                e.Bounds.X + (e.Bounds.Width - imageWidth - imagePad), e.Bounds.Y,
                                imageWidth + imagePad, e.Bounds.Height);
                            e.Graphics.FillRectangle(_backFillBrush, r1);
                        }
                        else
                        {
                            Rectangle r1 = new Rectangle(e.Bounds.X, e.Bounds.Y, imageWidth + imagePad, e.Bounds.Height);
                            e.Graphics.FillRectangle(_backFillBrush, r1);
                        }
                    }

                    // Obtain the image index
                    if (!string.IsNullOrEmpty(item.ImageKey))
                    {
                        // A non-empty key takes precedence over ImageIndex. A key that is not in
                        // the list makes IndexOfKey return -1, and then no image is drawn.
                        imageIndex = ImageList.Images.IndexOfKey(item.ImageKey);
                    }
                    else if (item.ImageIndex >= 0)
                    {
                        imageIndex = item.ImageIndex;
                    }
                }
                
                // Draw the item's image
                if ((imageIndex >= 0) && (imageIndex < ImageList.Images.Count))
                {
                    Image img = ImageList.Images[imageIndex];
                    // From here on, the text offset uses the drawn image's own width instead of
                    // ImageList.ImageSize.
                    imageWidth = img.Width;

                    if (RightToLeft == RightToLeft.Yes)
                    {
                        // The image is mirrored horizontally and then anchored at the right edge
                        // of the item bounds.
                        img.RotateFlip(RotateFlipType.RotateNoneFlipX);
                        Rectangle r = new Rectangle(e.Bounds.X + (e.Bounds.Width - img.Width), e.Bounds.Y, img.Width,
                            img.Height);
                        e.Graphics.DrawImage(img, r);
                    }
                    else
                    {
                        Rectangle r = new Rectangle(e.Bounds.X, e.Bounds.Y, img.Width, img.Height);
                        e.Graphics.DrawImage(img, r);
                    }
                    img.Dispose();
                }
            }
            else
            {
                // Plain objects in Items are shown by their ToString text.
                text = Items[e.Index].ToString();
            }
            
            // Draw the item's text
            if (RightToLeft == RightToLeft.Yes)
            {
                // The width is reduced by the image column, and the direction flag in
                // _stringFormat lays the text out from the right. For bounds X 0 and width 200, an
                // image width of 16 and a pad of 3, the rectangle starts at -3 and is 181 wide.
                RectangleF r = new Rectangle(e.Bounds.X - imagePad, e.Bounds.Y, e.Bounds.Width - imageWidth - imagePad, e.Bounds.Height);
                e.Graphics.DrawString(text, base.Font, _foreColorBrush, r, _stringFormat);
            }
            else
            {
                // For bounds X 0 and width 200, an image width of 16 and a pad of 3, the text
                // starts at 19 and is 181 wide. Without an ImageList it starts at 0 and is 200
                // wide.
                RectangleF r = new Rectangle(e.Bounds.X + imageWidth + imagePad, e.Bounds.Y, e.Bounds.Width - imageWidth - imagePad,
                    e.Bounds.Height);
                e.Graphics.DrawString(text, base.Font, _foreColorBrush, r, _stringFormat);
            }
            // Raises DrawItem after the item is painted, so subscribers draw on top of it.
            base.OnDrawItem(e);
        }
    }
}
