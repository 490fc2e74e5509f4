/*
 * Chart control that adds a PropertyChanged event. OnPropertyChanged raises it through
 * InvokeIfRequired and skips it when no handler is attached. The class adds no other behaviour.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
namespace SelleLin
{
    public class ChartSync1 : Chart, INotifyPropertyChanged
    {
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null) return;
            this.InvokeIfRequired(() => PropertyChanged(this, new PropertyChangedEventArgs(propertyName)));
        }

        public ChartSync1()
        {

        }
        #endregion

    }
}
