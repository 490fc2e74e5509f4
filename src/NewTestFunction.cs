/*
 * Holds a function state and a requested state that can be bound to controls, raising
 * PropertyChanged only when a value actually changes. Notifications go through the control passed
 * to the constructor via InvokeIfRequired. Without a control, handlers run on whichever thread set
 * the property.
 */
using SelleLin;
using System.ComponentModel;
using System.Windows.Forms;

namespace CyriVel
{
    public class NewTestFunction : INotifyPropertyChanged
    {
        private Control CntrRef;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local so that an unsubscribe between the null check and
            // the call cannot leave a null handler.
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

        private E_FuncState _fstate = E_FuncState.off;
        /// <summary>
        /// The equality check returns early, so assigning the current value raises no event.
        /// </summary>
        public E_FuncState Fstate { get { return _fstate; } set { if (_fstate == value) return; _fstate = value; OnPropertyChanged("Fstate"); } }

        private E_FuncState _fstateReq = E_FuncState.none;
        public E_FuncState FstateReq { get { return _fstateReq; } set { if (_fstateReq == value) return; _fstateReq = value; OnPropertyChanged("FstateReq"); } }

        public NewTestFunction(Control cntrRef)
        {
            CntrRef = cntrRef;
        }



    }

}
