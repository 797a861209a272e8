/*
 * Paints one image cell of a row: it fills the style's background, then places either a styled
 * icon or a bitmap inside the area that the base class computes from the owning row style and the
 * margins. GetImageBounds either aligns the image by Alignment or stretches it over the whole
 * area, and returns right and bottom edges in Width and Height. The bitmap paths turn those edges
 * back into sizes before drawing, while the icon path keeps them as edges and shifts both by the
 * vertical offset. DrawInDesginer draws only a placeholder. Draw takes the image list and index
 * from the row's data.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvreRex
{
	//***************************************************************************
	/// <summary>
	/// Summary description for ItemStyleImage.
	/// </summary>
	//***************************************************************************
	public class ItemStyleImage : ItemStyle
	{
		/// <summary>
		/// Read only by GetImageBounds. When true, Alignment is ignored and the image covers the
		/// whole bounds.
		/// </summary>
		private bool			m_bStretchImage;

		//**********************************************************************
		public ItemStyleImage()
		{
			// Marks this style as holding image rows.
			DataType = RowItemType.RowItemImage;
		}

		//**********************************************************************
		public bool StretchImage
		{
			get { return m_bStretchImage; }
			set
			{
				m_bStretchImage = value;
				// Goes through the virtual NotifyChanged, so handlers added with AddChangedHandler
				// hear of the change.
				NotifyChanged();
			}
		}
		#region RTTI
		//**********************************************************************
		internal string GetDisplayMember()
		{
			return displayMember;
		}

		//**********************************************************************
		internal void SetDisplayMember(string aDisplayMember)
		{
			// Writes the field shared with ItemStyle and raises no change notification.
			displayMember	= aDisplayMember;
		}
		#endregion
		//**********************************************************************
		protected virtual bool ShouldSerializeDisplayMember()
		{ 
			// DisplayMember is persisted only when non-null and non-empty.
			return displayMember != null && displayMember.Length > 0;
		}
		
		//**********************************************************************
		internal virtual Rectangle GetImageBounds(Rectangle rect, int width, int height)
		{
			Rectangle imageRect;
			int x = 0;
			int y = 0;
			// The stretched result also carries edges, not sizes, so callers can handle both
			// results the same way.
			if (m_bStretchImage)
			{
				imageRect = new Rectangle(rect.X, rect.Y, rect.X + rect.Width, rect.Y +   rect.Height);
				return imageRect;
			}

			// Offsets are relative to rect and truncated by integer division. An image wider than
			// rect gives a negative x; for example, a width of 20, an image of 32 and TopRight
			// give x of -12.
			switch(this.Alignment)
			{
				case Alignment.TopLeft:
					break;

				case Alignment.TopCenter:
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

			// Example: rect (2, 2, 96, 36), a 16x16 image and BottomRight give x 80 and y 20, so
			// this returns (82, 22, 98, 38).
			imageRect = new Rectangle(rect.X + x, rect.Y + y, rect.X + x + width, rect.Y + y + height);
			return imageRect;
		}

		//**********************************************************************
		public virtual void DrawInDesginer(Graphics gr, int anOffsetY)
		{
			Rectangle rectBoundsActual = this.GetBounds();

			this.FillItemBackground(gr, rectBoundsActual, anOffsetY);

			Bitmap imageToDraw;
			// Under 32 pixels of width the small placeholder is chosen; the row's own image never
			// appears in this method.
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

			// Converts the edges to sizes before the offset is added to Y.
			rectDest.Width-=rectDest.X;
			rectDest.Height-=rectDest.Y;
			rectDest.Y += anOffsetY;

			rectSource = new Rectangle(0, 0, imageToDraw.Width, imageToDraw.Height);
			gr.DrawImage(imageToDraw, rectDest, rectSource, GraphicsUnit.Pixel);
		}

		//**********************************************************************
		public virtual void Draw(Graphics gr, RowItemImage aData, int anOffsetY)
		{
			// The image index and list come from the row data, not from this style. An index of -1
			// draws nothing, not even the background.
			if (aData.ImageIndex == -1)
				return;

			// Needs an owner set through SetOwner, because GetBounds reads the owner's row style.
			Rectangle rectBoundsActual = this.GetBounds();

			this.FillItemBackground(gr, rectBoundsActual, anOffsetY);

			// With no list, or an index past its end, only the background is drawn.
			if (aData.TImageList == null || aData.ImageIndex >= aData.TImageList.Images.Count)
				return;

			// A styled icon wins over the bitmap.
			StyledImage ico = aData.TImageList.Images[aData.ImageIndex].GetImage();
			if (ico == null)
			{
				Bitmap imageToDraw = aData.TImageList.Images[aData.ImageIndex].ImageInDesigner;

				if (imageToDraw != null)
				{
					int iImgWidth = imageToDraw.Size.Width;
					int iImgHeight = imageToDraw.Size.Height;
					Rectangle rectSource;
					// With rect (2, 2, 96, 36), a 16x16 image and MiddleCenter, this gives (42,
					// 12, 58, 28). The next two lines turn it into (42, 12, 16, 16).
					Rectangle rectDest = this.GetImageBounds(rectBoundsActual, iImgWidth, iImgHeight);

					rectDest.Width-=rectDest.X;
					rectDest.Height-=rectDest.Y;
					rectDest.Y += anOffsetY;

					rectSource = new Rectangle(0, 0, imageToDraw.Width, imageToDraw.Height);

					// optional color key
					if (aData.TImageList.Images[aData.ImageIndex].UseColorKey)
					{
						ImageAttributes imgAttr = new ImageAttributes();
						Color color = GetOptionalColorKey(imageToDraw);
						// Passing the same color as both the low and the high key makes only that
						// exact color transparent.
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

				// Unlike the bitmap path, Width and Height stay as the right and bottom edges
				// here.
				Rectangle icoRect = this.GetImageBounds(imageRect, width, height);
				icoRect.Y += anOffsetY;
				// Height holds the bottom edge, so it is shifted along with Y.
				icoRect.Height += anOffsetY;

				ico.DrawTo(gr, icoRect);
			}
		}

		//**********************************************************************
		private Color GetOptionalColorKey(Bitmap bmp)
		{
			// The top-left pixel's color becomes transparent when the color key is used.
			return bmp.GetPixel(0,0);
		}
	}
}
