/*
 * Holds four Color values behind getter and setter methods and raises PropertyChanged after each
 * setter stores its value; ToString picks one of two resource strings.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.ComponentModel;

internal sealed class ColorSettings : INotifyPropertyChanged
{
	public ColorSettings()
	{
	}

	private PropertyChangedEventHandler propertyChangedHandler;

	/// <summary>
	/// Add and remove are synchronized on this instance, so concurrent subscribers cannot lose a
	/// handler while the delegate is combined.
	/// </summary>
	public event PropertyChangedEventHandler PropertyChanged
	{
		[MethodImpl(MethodImplOptions.Synchronized)]
		add
		{
			this.propertyChangedHandler += value;
		}

		[MethodImpl(MethodImplOptions.Synchronized)]
		remove
		{
			this.propertyChangedHandler -= value;
		}
	}

	/// <summary>
	/// Does nothing when no handler is subscribed; otherwise handlers run on the caller's thread
	/// with this instance as sender.
	/// </summary>
	protected void OnPropertyChanged(PropertyChangedEventArgs e)
	{
		if (this.propertyChangedHandler != null)
		{
			this.propertyChangedHandler(this, e);
		}
	}

	private Color colorOne;

	public Color GetColorOne()
	{
		return this.colorOne;
	}

	public void SetColorOne(Color e)
	{
		// The field is stored before the event is raised, so handlers calling the getter see the
		// new color.
		this.colorOne = e;
		this.OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(1450932783)));
	}

	private Color colorTwo;

	public Color GetColorTwo()
	{
		return this.colorTwo;
	}

	public void SetColorTwo(Color e)
	{
		this.colorTwo = e;
		this.OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(1450932783)));
	}

	private Color colorThree;

	public Color GetColorThree()
	{
		return this.colorThree;
	}

	public void SetColorThree(Color e)
	{
		this.colorThree = e;
		this.OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(1450932783)));
	}

	private Color colorFour;

	public Color GetColorFour()
	{
		return this.colorFour;
	}

	public void SetColorFour(Color e)
	{
		this.colorFour = e;
		this.OnPropertyChanged(new PropertyChangedEventArgs(ResourceStrings.GetString(1450932783)));
	}

	public override string ToString()
	{
		// An unset Color field equals Color.Empty, so a new instance returns the first string
		// until both the second and third colors are set.
		if (this.colorTwo.Equals(Color.Empty) || this.colorThree.Equals(Color.Empty))
		{
			return ResourceStrings.GetString(1450932828);
		}
		return ResourceStrings.GetString(1450932853);
	}
}
