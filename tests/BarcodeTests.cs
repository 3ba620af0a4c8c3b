using System;
using System.Linq;
using System.Windows.Forms;
using Data_Collector;
using Xunit;

namespace LorvoTix.Tests
{
    public class BarcodeTests
    {
        private readonly cBarcodeDataHandler handler;

        public BarcodeTests()
        {
            ProgramFolder.Combine();
            handler = cBarcodeDataHandler.Instance;
        }

        [Fact]
        public void StoredBarcodeIsReadBack()
        {
            cBarcodeData bc = new cBarcodeData();
            bc.barcode_data = "4006381333931";
            bc.date = "12/14/2026";
            bc.time = "09:05:07";
            handler.InsertData(bc);

            cBarcodeData stored = handler.RetrieveData("4006381333931");
            Assert.Equal("09:05:07", stored.time);
            Assert.False(stored.IsSent);
        }
    }
}
