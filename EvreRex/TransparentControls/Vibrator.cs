namespace EvreRex.TransparentControls
{
    /// <summary>
    /// Stand-in for the device's vibration motor, which the buttons drive when pressed. No such
    /// device is here, so a vibration does nothing.
    /// </summary>
    internal class Vibrator
    {
        internal void Vibrate(int milliseconds)
        {
        }
    }
}
