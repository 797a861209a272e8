using System;
using System.Text;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using EvreRex.TransparentControls;


/// <summary>
/// Класс для работы с изображениями
/// </summary>
internal sealed class StyledImage : IDisposable
{
    /// <summary>
    /// The COM image is owned by this object. It is released in Dispose and whenever SetImage
    /// replaces it.
    /// </summary>
    private IImage m_img = null;
    private Size m_size;


	/// <summary>
	/// Конструктор по умолчанию. 
	/// </summary>
    public StyledImage()
    { 
    }

	/// <summary>	
	/// Освобождение изображения
	/// </summary>
	public void Dispose()
	{
		if (m_img != null)  
		{
            // Setting the field to null makes a second Dispose call do nothing.
            Marshal.ReleaseComObject(m_img);
			m_img = null;
		}
	}

    #region Статические методы: Создание изображений

    /// <summary>
    /// Метод создает класс изображения из файла изображения
    /// </summary>
    /// <param name="file">Путь к файлу с изображением</param>
    /// <returns>Объект StyledImage</returns>
    public static StyledImage FromFile(string file)
    {
        StyledImage image = new StyledImage();
        IImage iimage = iImageFromFile(file);
        image.SetImage(iimage);

        return image;
    }


    /// <summary>
    /// Метод создает класс изображения из ресурсов сборки
    /// </summary>
    /// <param name="asm">Сборка из которой получается ресурс</param>
    /// <param name="file">Пкть к имени ресурса из которого будет создано изображение</param>
    /// <returns>Объект StyledImage</returns>
    public static StyledImage FromResource(Assembly asm, string file)
    {
        string fileName = FindResourceName(asm, file);
        StyledImage image = new StyledImage();
        IImage iimage = iImageFromAssembly(asm, fileName);
        image.SetImage(iimage);
        return image;
    }

    /// <summary>
    /// Метод возвращает полное имя ресурса сборки, если таковое найдено. Если не найдено, то возвращает пришедшее имя.
    /// Полное имя может отличаться от пришедшего, если ресурс был закэширован в скомпилированную сборку (т.к. имена
    /// могут изменяться компилятором)
    /// </summary>
    /// <param name="a">Сборка ресурса</param>
    /// <param name="name">Имя ресурса (относительный путь + имя файла и расширение)</param>
    /// <returns>Полное имя ресурса или если не найдено - само имя без изменения</returns>
    internal static string FindResourceName(Assembly a, string name)
    {
        // Resource names get a namespace prefix in the assembly. The first manifest name that
        // contains the given text wins, so "icons.ok.png" can resolve to
        // "App.Resources.icons.ok.png". If nothing matches, the name is returned unchanged.
        string[] strs = a.GetManifestResourceNames();
        foreach( string n in strs)
        {
            if (n.Equals(name)) return name;
            
            if (n.IndexOf(name) > -1) return n;

        }
        return name;
    }


    /// <summary>
    /// Метод создает класс изображения из нативного изображения GDI+
    /// </summary>
    /// <param name="bitmap">Изображение GDI+</param>
    /// <returns>Объект StyledImage</returns>
    public static StyledImage FromBitmap(Bitmap bitmap)
    {
        StyledImage image = new StyledImage();
        IImage iimage = iImageFromGdiPlusImage(bitmap);
        image.SetImage(iimage);

        return image;
    }

    /// <summary>
    /// Метод освобождает интерфейс изображения ресурсов COM и присваивает новое старое
    /// </summary>
    /// <param name="img">Новый COM-интерфейс</param>
    public void SetImage(IImage img)
    {
        if (m_img != null)
        {
            Marshal.ReleaseComObject(m_img);
            m_img = null;
        }
        m_img = img;

        // A null image leaves the size at 0x0.
        if (m_img != null)
        {
            NativeImageInfo imgInfo;
            m_img.GetImageInfo(out imgInfo);
            m_size = new Size((int)imgInfo.Width, (int)imgInfo.Height);
        }
        else
        {
            m_size = new Size(0, 0);
        }

    }

    #region Вспомогательные функции

    /// <summary>
    /// Функция создает фабрику изображений
    /// </summary>
    /// <returns>Интерфейс фабрики изображений</returns>
    private static IImagingFactory iImagingFactory()
    {
        // A new imaging factory is activated through COM for every load. None is cached.
        return (IImagingFactory)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid(Messages.GetString(1082320449))));
    }

    /// <summary>
    /// Функция создает интерефейс изображения ресурса из файла
    /// </summary>
    /// <param name="file">Путь к файлу изображения</param>
    /// <returns>Интерфейс изображения ресурсов</returns>
    private static IImage iImageFromFile(String file)
    {
        IImagingFactory factory = iImagingFactory();
        IImage image;

        factory.CreateImageFromFile(file, out image);

        return image;
    }

    /// <summary>
    /// Метод создает изображение ресурсов из ресурса сборки
    /// </summary>
    /// <param name="asm">Сборка, из которой будет создано изображение</param>
    /// <param name="file">Имя ресурса</param>
    /// <returns>Интерфейс изображения ресурсов</returns>
    internal static IImage iImageFromAssembly(Assembly asm, string file)
    {
        IImagingFactory factory = iImagingFactory();
        IImage image;

        // The cast requires the resource stream to be a MemoryStream. A name that is not found
        // gives a null stream, so GetBuffer throws.
        System.IO.MemoryStream s = (System.IO.MemoryStream)asm.GetManifestResourceStream(file);
        byte[] buf = s.GetBuffer();
        // GetBuffer returns the whole backing array, which can be longer than the data, so the
        // stream length is passed instead of buf.Length.
        factory.CreateImageFromBuffer(buf, (uint)s.Length, 0, out image);

        return image;
    }

    /// <summary>
    /// Метод создает изображение ресурсов от GDI+ объекта Bitmap (StackOverflow)
    /// </summary>
    /// <param name="bitmap">Объект Bitmap</param>
    /// <returns>Интерфейс изображения ресурсов</returns>
    private static IImage iImageFromGdiPlusImage(Bitmap bitmap)
    {
        IImagingFactory factory = iImagingFactory();
        IImage image;


        System.IO.MemoryStream s = new System.IO.MemoryStream();

        // The bitmap is encoded as BMP in memory so that the factory can decode it like a file
        // buffer.
        bitmap.Save(s, System.Drawing.Imaging.ImageFormat.Bmp);
       

        byte[] buf = s.GetBuffer();
        factory.CreateImageFromBuffer(buf, (uint)s.Length, 0, out image);


        return image;
    }

    /// <summary>
    /// Метод создает изображение ресурсов от GDI+ объекта Bitmap (blogs.msdn.com/b/dsui/archive/2010/04/15/hosting-wic-in-windows-forms.aspx)
    /// </summary>
    /// <param name="bitmap">Объект Bitmap</param>
    /// <returns>Интерфейс изображения ресурсов</returns>
    private static IImage iImageFromGdiPlusImage2(Bitmap bitmap)
    {
        IImagingFactory factory = iImagingFactory();
        IImage image;

        
        Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        
        System.Drawing.Imaging.BitmapData bmpData = bitmap.LockBits(rect,  System.Drawing.Imaging.ImageLockMode.ReadWrite,
                                                        System.Drawing.Imaging.PixelFormat.Format24bppRgb);


        IntPtr ptr = bmpData.Scan0;
        int bytes = bitmap.Width * bitmap.Height * 3;


        byte[] buf = new byte[bytes];
        Marshal.Copy(ptr, buf, 0, bytes);

        factory.CreateImageFromBuffer(buf, (uint)buf.Length, 0, out image);


        bitmap.UnlockBits(bmpData);
        return image;
    }

    #endregion // ~Вспомогательные функции

    #endregion // ~Статические методы: Создание изображений

    #region Закрытый метод: Отрисовка на графическую поверхность
    /// <summary>
    /// Метод рисует изображение на поверхность Graphics
    /// </summary>
    /// <param name="gr">Графическая поверхность</param>
    /// <param name="destrect">Координаты для рисования</param>
    public void DrawTo(Graphics gr, Rectangle destrect)
    {
        // Drawing goes through a native device context. The HDC must be released before gr is used
        // again, and SetImage must have stored an image first.
        IntPtr hdc = gr.GetHdc();
        m_img.Draw(hdc, ref destrect, IntPtr.Zero);
        gr.ReleaseHdc(hdc);
    }

    #endregion // ~Закрытый метод: Отрисовка на графическую поверхность

    #region publicsize:Свойство: Physical size Размер изображения
    /// <summary>
    /// Возвращает раззмер изображения
    /// </summary>
    /// <returns>Размер</returns>
    public Size GetSize()
    {
        return m_size; 
    }
    #endregion // ~publicsize:Свойство: Physical size Размер изображения
}
