// Stand-in for the ProgressBarEx control library: a ProgressBar whose Value takes any number its callers give
// (raw temperatures, percentages), shown clamped to Minimum..Maximum.
using System;
using System.Windows.Forms;

namespace ProgressBarEx
{
    public class ProgressBarEx : ProgressBar
    {
        public new int Value
        {
            get { return base.Value; }
            set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
        }
    }
}
