/*
 * Draws a check box cell by choosing one of two image indices from a TImageList according to
 * whether the RowItemCheckBox is checked. Draw and DrawInDesginer paint the background through the
 * base class, then draw either the entry's StyledImage or, when that is null, its ImageInDesigner
 * bitmap, optionally making its top-left pixel color transparent. GetImageBounds places the image
 * inside GetBounds by Alignment or stretches it; its result keeps right and bottom edges in Width
 * and Height, which each caller converts back or passes on. DrawInDesginerOld draws a placeholder
 * alert bitmap sized by the cell width instead.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing;

namespace EvreRex
{
	//***************************************************************************
	/// <summary>
	/// Summary description for ItemStyleCheckBox.
	/// </summary>
	//***************************************************************************
	public class ItemStyleCheckBox : ItemStyle
	{
		private TImageList	m_TImageList;
		private int			m_iImageIndexUnChecked;
		private bool		m_bStretchImage;
		/// <summary>
		/// Defaults: the unchecked state uses image 0 and the checked state image 1, and the
		/// ShouldSerialize methods below skip exactly these values.
		/// </summary>
		private int			m_iImageIndexChecked = 1;
		
		//**********************************************************************
		public ItemStyleCheckBox()
		{
			DataType = RowItemType.RowItemCheckBox;
		}
		
		//**********************************************************************
		public TImageList TImageList
		{
			get { return m_TImageList; }
			set { m_TImageList = value; }
		}
		
		//**********************************************************************
		protected virtual bool ShouldSerializeTImageList()
		{ 
			// A list with no images is treated like no list and is not serialized.
			return m_TImageList != null && m_TImageList.Images.Count > 0;
		}

		//**********************************************************************
		public int ImageIndexUnChecked
		{
			get { return m_iImageIndexUnChecked; }
			set { m_iImageIndexUnChecked = value; }
		}

		//**********************************************************************
		protected virtual bool ShouldSerializeImageIndexUnChecked()
		{ 
			return m_iImageIndexUnChecked != 0;
		}
		
		//**********************************************************************
		public int ImageIndexChecked
		{
			get { return m_iImageIndexChecked; }
			set { m_iImageIndexChecked = value; }
		}

		//**********************************************************************
		protected virtual bool ShouldSerializeImageIndexChecked()
		{ 
			return m_iImageIndexChecked != 1;
		}
		
		//**********************************************************************
		public bool StretchImage
		{
			get { return m_bStretchImage; }
			set
			{
				m_bStretchImage = value;
				// Unlike the image index setters, this raises ContentChanged through NotifyChanged
				// so listeners hear of it.
				NotifyChanged();
			}
		}
		
		//**********************************************************************
		public string DisplayMember
		{
			// Reads and writes the base class's internal displayMember field, which starts as
			// String.Empty.
			get { return displayMember; }
			set { displayMember	= value; }
		}

		//**********************************************************************
		protected virtual bool ShouldSerializeDisplayMember()
		{ 
			return displayMember != null && displayMember.Length > 0;
		}
		
		//**********************************************************************
		internal virtual Rectangle GetImageBounds(Rectangle rect, int width, int height)
		{
			// The returned rectangle holds the right edge in Width and the bottom edge in Height,
			// not sizes; for example rect (2, 2, 96, 16) with a 16 by 16 image at MiddleCenter
			// gives x = 40, y = 0 and (42, 2, 58, 18), and callers subtract X and Y to get 16 by
			// 16 back.
			Rectangle imageRect;
			int x = 0;
			int y = 0;
			if (m_bStretchImage)
			{
				// Stretching ignores width, height and Alignment and covers the whole rect.
				imageRect = new Rectangle(rect.X, rect.Y, rect.X + rect.Width, rect.Y +   rect.Height);
				return imageRect;
			}

			switch(this.Alignment)
			{
				case Alignment.TopLeft:
					break;

				case Alignment.TopCenter:
					// For an odd leftover such as 5 the offset is 2, leaving one more pixel on the
					// right; an image wider than rect gives a negative offset and overhangs.
					x = (rect.Width - width) /2;
					break;
				
				case Alignment.TopRight:
					x = rect.Width - width;
					break;
				
				case Alignment.MiddleLeft:
					y = (rect.Height - height) / 2;
					break;
                				
				case Alignment.MiddleCenter:
					x = (rect.Width - width) /2;
					y = (rect.Height - height) / 2;
					break;

				case Alignment.MiddleRight:
					x = rect.Width - width;
					y = (rect.Height - height) / 2;
				break;

				case Alignment.BottomLeft:
					y = rect.Height - height;
				break;
				
				case Alignment.BottomCenter:
					x = (rect.Width - width) /2;
					y = rect.Height - height;
				break;

				case Alignment.BottomRight:
					x = rect.Width - width;
					y = rect.Height - height;
				break;
			
				default:
				break;
			}

			imageRect = new Rectangle(rect.X + x, rect.Y + y, rect.X + x + width, rect.Y + y + height);
			return imageRect;
		}

        public virtual void DrawInDesginerOld(Graphics gr, int anOffsetY)
        {
            Rectangle rectBoundsActual = this.GetBounds();

            this.FillItemBackground(gr, rectBoundsActual, anOffsetY);

            Bitmap imageToDraw;
            // Cells narrower than 32 pixels get the small placeholder, wider ones the big one.
            if (rectBoundsActual.Width < 32)
            {
                imageToDraw = PlaceholderImages.GetBmpAlertSmall();
            }
            else
            {
                imageToDraw = PlaceholderImages.GetBmpAlertBig();
            }

            int iImgWidth = imageToDraw.Size.Width;
            int iImgHeight = imageToDraw.Size.Height;
            Rectangle rectSource;
            Rectangle rectDest = this.GetImageBounds(rectBoundsActual, iImgWidth, iImgHeight);

			// Turns the right and bottom edges from GetImageBounds into sizes before shifting down
			// by the row offset.
			rectDest.Width-=rectDest.X;
			rectDest.Height-=rectDest.Y;
			rectDest.Y += anOffsetY;

            rectSource = new Rectangle(0, 0, imageToDraw.Width, imageToDraw.Height);
            gr.DrawImage(imageToDraw, rectDest, rectSource, GraphicsUnit.Pixel);
        }

        public virtual void DrawInDesginer(Graphics gr, int anOffsetY)
        {
            // The designer view always shows the checked image.
            int iImageIndex = this.ImageIndexChecked;

            // An index of -1 disables the image, and then not even the background is filled.
            if (iImageIndex == -1) return;

            Rectangle rectBoundsActual = this.GetBounds();

            this.FillItemBackground(gr, rectBoundsActual, anOffsetY);

            // The background is already filled, so a missing list or an index past its end leaves
            // only the background.
            if (this.TImageList == null || iImageIndex >= this.TImageList.Images.Count)
                return;

            StyledImage ico = this.TImageList.Images[iImageIndex].GetImage();
            // With no StyledImage available, the entry's bitmap is drawn instead through GDI+
            // DrawImage.
            if (ico == null)
            {
                Bitmap imageToDraw = this.TImageList.Images[iImageIndex].ImageInDesigner;

                if (imageToDraw != null)
                {
                    int iImgWidth = imageToDraw.Size.Width;
                    int iImgHeight = imageToDraw.Size.Height;
                    Rectangle rectSource;
                    Rectangle rectDest = this.GetImageBounds(this.GetBounds(), iImgWidth, iImgHeight);

					rectDest.Width-=rectDest.X;
					rectDest.Height-=rectDest.Y;
					rectDest.Y += anOffsetY;

                    rectSource = new Rectangle(0, 0, imageToDraw.Width, imageToDraw.Height);

                    // optional color key
                    if (this.TImageList.Images[iImageIndex].UseColorKey)
                    {
                        ImageAttributes imgAttr = new ImageAttributes();
                        // The bitmap's top-left pixel color becomes the key, and SetColorKey with
                        // that one color as both bounds draws every pixel of it transparent.
                        Color color = GetOptionalColorKey(imageToDraw);
                        imgAttr.SetColorKey(color, color);
                        gr.DrawImage(imageToDraw, rectDest,
                            rectSource.X, rectSource.Y, rectSource.Width, rectSource.Height,
                            GraphicsUnit.Pixel, imgAttr);
                    }
                    else
                    {
                        gr.DrawImage(imageToDraw, rectDest, rectSource, GraphicsUnit.Pixel);
                    }
                }
            }
            else
            {
                Rectangle imageRect = this.GetBounds();
                int width = ico.GetSize().Width;
                int height = ico.GetSize().Height;

                Rectangle icoRect = this.GetImageBounds(imageRect, width, height);
                // Both Y and Height move by the offset because Height holds the bottom edge here,
                // so DrawTo receives right and bottom rather than a size.
                icoRect.Y += anOffsetY;
                icoRect.Height += anOffsetY;

                ico.DrawTo(gr, icoRect);
            }
        }


		//**********************************************************************
		public virtual void Draw(Graphics gr, RowItemCheckBox aData, int anOffsetY)
		{
			// The item's checked state picks which of the two images to draw; either index may be
			// set to -1 to draw nothing for that state.
			int iImageIndex = aData.Checked ? this.ImageIndexChecked : this.ImageIndexUnChecked;


			if (iImageIndex == -1)
				return;

			Rectangle rectBoundsActual = this.GetBounds();

			this.FillItemBackground(gr, rectBoundsActual, anOffsetY);

			// As in the designer path, the background is painted before the list and index are
			// checked.
			if (this.TImageList == null || iImageIndex >= this.TImageList.Images.Count)
				return;

			StyledImage ico = this.TImageList.Images[iImageIndex].GetImage();
			if (ico == null)
			{
				Bitmap imageToDraw = this.TImageList.Images[iImageIndex].ImageInDesigner;

				if (imageToDraw != null)
				{
					int iImgWidth = imageToDraw.Size.Width;
					int iImgHeight = imageToDraw.Size.Height;
					Rectangle rectSource;
					Rectangle rectDest = this.GetImageBounds(this.GetBounds(), iImgWidth, 
						iImgHeight);

					// Width and Height become real sizes again, then the destination moves down by
					// the row's offset.
					rectDest.Width-=rectDest.X;
					rectDest.Height-=rectDest.Y;
					rectDest.Y += anOffsetY;

					rectSource = new Rectangle(0, 0, imageToDraw.Width, imageToDraw.Height);

					// optional color key
					if (this.TImageList.Images[ iImageIndex].UseColorKey)
					{
						ImageAttributes imgAttr = new ImageAttributes();
						Color color = GetOptionalColorKey(imageToDraw);
						imgAttr.SetColorKey(color, color);
						gr.DrawImage(imageToDraw, rectDest, 
							rectSource.X, rectSource.Y, rectSource.Width, rectSource.Height,
							GraphicsUnit.Pixel, imgAttr);
					}
					else
					{
						gr.DrawImage(imageToDraw, rectDest, rectSource, GraphicsUnit.Pixel);
					}
				}
			}
			else
			{
				Rectangle imageRect = this.GetBounds();
				int width = ico.GetSize().Width;
				int height = ico.GetSize().Height;

				Rectangle icoRect = this.GetImageBounds(imageRect, width, height);
				icoRect.Y += anOffsetY;
				// Height shifts with Y because it carries the bottom edge.
				icoRect.Height += anOffsetY;

				ico.DrawTo(gr, icoRect);
			}
		}


		//**********************************************************************
		private Color GetOptionalColorKey(Bitmap bmp)
		{
			// Reads pixel (0, 0), so the bitmap needs at least one pixel in each direction or
			// GetPixel throws.
			return bmp.GetPixel(0,0);
		}
		
		
	}
}
