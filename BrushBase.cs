using System;

/// <summary>
/// Класс предок GDI+ объекта
/// </summary>
internal class BrushBase: IDisposable
{
	#region Члены класса

	/// <summary>
	/// Результат последнего вызова метода GDI+.
	/// </summary>
	protected GpStatus			lastStatus;

	/// <summary>
	/// Хэндл на объект GDI+.
	/// </summary>
	internal NativeHandle		nativeBrush;

	#endregion // Члены класса

	#region Методы

	#region Конструкторы и деструкторы

	/// <summary>
	/// Конструктор по умолчанию.
	/// </summary>
	public BrushBase()
	{
		// There is no native handle yet. NotImplemented stays recorded until the first
		// GetLastStatus.
		SetStatus(GpStatus.NotImplemented);
	}

	/// <summary>
	/// Создает GDI+ объект с указаным хэндлом и status.
	/// </summary>
	/// <param name="nativeBrush">Хэндл на объект GDI+</param>
	/// <param name="status">Статус GDI+</param>
	public BrushBase(NativeHandle nativeBrush, GpStatus status)
	{
		lastStatus	= status;
		SetNativeBrush(nativeBrush);
	}

	/// <summary>
	/// Освобождает ресурс отрисовки.
	/// Этот метод вызывается два раза, которые можно перегрузить.
	/// Первый вызов из pubilc void метода Dispose(), а второй из деструктора.
	/// Проверяет созданность GDI+ объекта и при возможности вызывает GdipDeleteBrush.
	/// </summary>
	/// <param name="disposing">True если данный метод вызван из метода Dispose(),
	/// false, если из деструктора.</param>
	protected virtual void DisposeNative( bool disposing )
	{
		// The handle is reset after deletion, so a later call does not delete it twice. Dispose
		// also suppresses the finalizer.
		if ((IntPtr)nativeBrush != IntPtr.Zero)
		{
			GdiPlusNativeMethods.GdipDeleteBrush(nativeBrush);
			nativeBrush = default(NativeHandle);
		}
	}

	#endregion // Конструкторы и деструкторы

	#region Методы дуступа
		/// <summary>
		/// Возвращает статус последнего вызова метода GDI+. Сбрасывает статус на GpStatus.Ok.
		/// </summary>
		/// <returns>GetLastStatus GpStatus.</returns>
		public GpStatus GetLastStatus()
		{
			// Reading the status clears it, so each error is reported once.
			GpStatus status = lastStatus;
			lastStatus = GpStatus.Ok;
			return status;
		}

		/// <summary>
		/// Получает тип кисти GDI+ объекта.
		/// </summary>
		/// <returns>Тип кисти.</returns>
		private BrushType GDIPlusBrushType()
		{
			BrushType type = (BrushType)(-1);
			SetStatus(GdiPlusNativeMethods.GdipGetBrushType(nativeBrush, out type));
			return type;
		}
		
		/// <summary>
		/// Устанавливает внутренний хэндл GDI+ объекта.
		/// </summary>
		/// <param name="nativeBrush">Хэндл на объект GDI+</param>
		public void SetNativeBrush (NativeHandle nativeBrush )
		{
			this.nativeBrush = nativeBrush;
		}


		/// <summary>
		/// Обновляет статус GDI+ объекта, если является фатальным.
		/// </summary>
		/// <param name="newStatus">Новый статус на основе предыдущего вызова GDI+ метода.</param>
		/// <returns> Статус GDI+.</returns>
		protected GpStatus  SetStatus( GpStatus newStatus )
		{
			// An Ok result never overwrites a stored error. A later error does overwrite an
			// earlier one.
			if( newStatus == GpStatus.Ok )
			{ 
				return newStatus; 
			}

			return (lastStatus = newStatus);
		}
	#endregion // Методы дуступа

	#region Реализация интерфейса Iclonable

	/// <summary>
	/// Вызывает метод возвращающий метод объекта с такими значениями, как 
	/// у текущего объекта.
	/// </summary>
	/// <returns>Объект BrushBase.</returns>
	internal virtual BrushBase CloneBrush()
	{
		NativeHandle cloneNative = default(NativeHandle);
		SetStatus(
			GdiPlusNativeMethods.GdipCloneBrush(nativeBrush, out cloneNative)
		);
		
		// The clone carries this object's current status. If GdipCloneBrush fails, the clone holds
		// whatever handle came back together with the error status.
		BrushBase tmp = new BrushBase(cloneNative, lastStatus);

		if (tmp == null)
		{  
			GdiPlusNativeMethods.GdipDeleteBrush(cloneNative);
		}
		return tmp;
	}

	#endregion // Реализация интерфейса Iclonable

	#region Реализация интерфейса IDisposable
	/// <summary>
	/// Освобождает все ресурсы использумые этим объектом.
	/// Вызывает виртальную фукцию DisposeNative(true) и выставляет флаг GC на вызов деструктора.
	/// </summary>
	public void Dispose()
	{
		DisposeNative(true);
		GC.SuppressFinalize(this);

	}

	
	/// <summary>
	/// Деструктор.
	/// </summary>
	~BrushBase()
	{
		DisposeNative(true);
	}
	#endregion // Реализация интерфейса IDisposable

	#endregion // Методы

}
