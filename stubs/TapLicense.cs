// Stand-in for the TapTap licence SDK. It stands for the licence server and always refuses:
// it logs the refusal and never calls onSuccess.
using System;

namespace com.taptap.license.v2
{
    public class TapLicense
    {
        public static readonly TapLicense INSTANCE = new TapLicense();

        public void checkLicense(Action onSuccess)
        {
            Console.WriteLine("licence check refused: no licence server here");
        }
    }

    public class DLCResult
    {
        public int code;
        public string sku;
    }
}
