/*
 * Enumerations used by the controls: block kinds, ruler units and orientation, line percentages
 * and clock display modes.
 */
namespace SyncScreenV3.Controls
{
    public enum BlockType
    {
        WindowNumber = 0,
        Business = 1,
        Status = 2,
        Clock = 3
    }

    public enum RulerDisplayUnit
    {
        pixel,
        cm
    }

    public enum RulerDisplayType
    {
        Horizontal,
        Vertical
    }

    public enum LinePercent
    {
        /// <summary>
        /// Each member's value equals its percentage, so casting P70 to int gives 70.
        /// </summary>
        P100 = 100,
        P70 = 70,
        P50 = 50,
        P30 = 30,
        P20 = 20
    }

    public enum ClockMode
    {
        Text = 0,
        Watch = 1,
        WatchText = 2
    }
}
