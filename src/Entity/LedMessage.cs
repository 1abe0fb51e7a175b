namespace SyncScreenV3.Entity
{
    /// <summary>
    /// One socket line, {"Index":n,"StatusText":"…"}: the text for the status block of window n.
    /// </summary>
    public class LedMessage
    {
        public int Index { get; set; }

        public string StatusText { get; set; }
    }
}
