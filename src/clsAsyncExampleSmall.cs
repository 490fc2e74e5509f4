/*
 * Pairs a property-change notifier with a minimal static ThreadData job. When that job is started,
 * it only marks itself On and then resets to Off at once. Notifications go through CntrRef with
 * InvokeIfRequired when it is set, and otherwise run directly on the raising thread.
 */
using SelleLin;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyriVel
{
    public class clsAsyncExampleSmall : INotifyPropertyChanged
    {
        private Control CntrRef;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // A local copy of the delegate protects the null check from an unsubscribe on another
            // thread.
            var handler = PropertyChanged;
            if (handler == null)
                return;

            if (CntrRef != null)
            {
                CntrRef.InvokeIfRequired(() => handler(this, new PropertyChangedEventArgs(propertyName)));
            }
            else
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        public static ThreadData Tdata = new ThreadData(funcAsync);

        private static void funcAsync()
        {
            // The job ends right away; ResetThread with an empty message shows nothing and returns
            // the state to Off.
            Tdata.Tstate = SelleLin.TagX.E_procState.On;
            Tdata.ResetThread("");
        }

    }



}
