using System;

namespace LorvoTix
{
    /// <summary>
    /// Carries the number of saved barcodes that frmBarcodeData reports through BarcodeDone.
    /// </summary>
    public class BarcodeEventsArgs : EventArgs
    {
        public int barCount;
    }
}
