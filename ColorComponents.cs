/// <summary>
/// Groups four bytes, which the constructor stores in argument order as four public fields.
/// </summary>
internal struct ColorComponents
{
	public byte Channel1;

	public byte Channel2;

	public byte Channel3;

	public byte Channel4;

	public ColorComponents(byte channel1, byte channel2, byte channel3, byte channel4)
	{
		this.Channel1 = channel1;
		this.Channel2 = channel2;
		this.Channel3 = channel3;
		this.Channel4 = channel4;
	}
}
