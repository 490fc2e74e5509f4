/*
 * A ThreadData worker pattern for a background job. funcAsync marks Start, waits a second and
 * switches to On. It then publishes a counter once per second until stopped, shut down or past its
 * limit. Finally it marks Stop, waits a second and resets to Off.
 */
using SelleLin;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace CyriVel
{
    public class clsAsyncExample
    {
        public static int count;
        public static int maxCnt = 10;
        public static ThreadData Tdata = new ThreadData(funcAsync);

        public static void bind()
        {
        }

        private static void funcAsync()
        {
            Tdata.Tstate = SelleLin.TagX.E_procState.Start;
            Task.Delay(1000).Wait();
            Tdata.Tstate = SelleLin.TagX.E_procState.On;
            int i = 0;
            // count goes 0, 1, 2 and so on. When count is 100, i becomes 101 and the loop breaks
            // before delaying, so at most 100 one-second waits occur.
            while (Tdata.LoopReqCheck())
            {
                count = i++;
                if (i > 100)
                {
                    break;
                }
                Task.Delay(1000).Wait();
            }

            Tdata.Tstate = SelleLin.TagX.E_procState.Stop;
            Task.Delay(1000).Wait();
            Tdata.ResetThread("");
        }
    }

}
