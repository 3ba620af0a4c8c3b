/*
 * Declares the callback signature for handlers that receive one cBarcodeData value.
 */
using System.Windows.Forms;
using Data_Collector;

namespace LorvoTix
{
    public delegate void UpdateBarDataHandler(cBarcodeData data);
}
