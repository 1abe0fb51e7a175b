/*
 * Declares two small value types: a horizontal and vertical DPI pair, and a position value with a
 * step index.
 */
using System.Windows;
using System.Windows.Controls;

namespace SyncScreenV3.Controls
{
    public struct Dpi {
        public int DpiX { get; set; }
        public int DpiY { get; set; }
    }
    public struct Position
    {
        public int Value { get; set; }
        public int CurrentStepIndex { get; set; }
    }
}
