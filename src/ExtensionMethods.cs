/*
 * Extension helpers that run WinForms control reads and writes on the control's UI thread, plus
 * small queue, array and Tag utilities. The get and set helpers go through InvokeIfRequired. Its
 * Invoke call waits for the delegate to finish, so a captured local is filled before the helper
 * returns. BeginInvokeIfRequired does not wait. ExTabEnabled and TagX both keep their state in
 * Control.Tag, so one control can hold only one of them.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Windows.Forms;

public static class ExtensionMethods
{
    /// <summary>
    /// Runs action on the control's thread and blocks until it finishes; when already on that
    /// thread it calls action directly.
    /// </summary>
    public static void InvokeIfRequired(this Control control, MethodInvoker action)
    {
        if (control.InvokeRequired)
        {
            control.Invoke(action);
        }
        else
        {
            action();
        }
    }

    /// <summary>
    /// Queues action without waiting when marshalling is needed, so callers cannot rely on its
    /// effects afterwards; on the UI thread it still runs inline.
    /// </summary>
    public static void BeginInvokeIfRequired(this Control control, MethodInvoker action)
    {
        if (control.InvokeRequired)
        {
            control.BeginInvoke(action);
        }
        else
        {
            action();
        }
    }

    /// <summary>
    /// Gets or sets a flag kept in Tag: with no argument an empty Tag reads as true, otherwise Tag
    /// must hold a bool; passing a value stores it and returns it.
    /// </summary>
    public static bool ExTabEnabled(this TabPage tabpage, bool? enabled = null)
    {
        if (enabled == null)
        {
            if (tabpage.Tag == null)
                return true;
            else
                return (bool)tabpage.Tag;
        }
        else
        {
            tabpage.Tag = enabled;
            return (bool)enabled;
        }
    }
    /// <summary>
    /// Dequeues the oldest items until at most max remain; for example, five items with max 3 drop
    /// two.
    /// </summary>
    public static void ExQueMax<T>(this ConcurrentQueue<T> que, int max)
    {
        if (que.Count() > max)
            while (que.Count() > max)
            {
                T s;
                que.TryDequeue(out s);
            }
    }
    /// <summary>
    /// Returns a copy one element shorter, without the item at index. For [a,b,c,d] and index 1,
    /// the second copy moves 2 items starting at position 2, giving [a,c,d]. An index at or past
    /// the end returns the same array.
    /// </summary>
    public static T[] ExDelIndex<T>(this T[] sourceA, int index)
    {
        if (index >= sourceA.Length) return sourceA;

        T[] newA = new T[sourceA.Length - 1];
        if (index > 0)
            Array.Copy(sourceA, 0, newA, 0, index);
        if (index < sourceA.Length - 1)
            Array.Copy(sourceA, index + 1, newA, index, newA.Length - index);

        return newA;
    }
    public static SelleLin.TagX TagX(this Control cntr)
    {
        if (cntr.Tag == null)
            cntr.Tag = new SelleLin.TagX(cntr);

        return (SelleLin.TagX)cntr.Tag;
    }

    // these functions make cross thread access safe.  ExText, ExCmbSelected, etc
    public static bool ExVal(this CheckBox cntr, bool? val = null)  // set or get
    {
        bool rtn = false;
        // Because Invoke waits for the delegate, rtn holds the control's value before it is
        // returned.
        cntr.InvokeIfRequired(delegate {
            if (val != null) cntr.Checked = (bool) val;
            rtn = cntr.Checked;
        });
        return rtn;
    }
    public static int ExSelIndex(this ComboBox cntr, int? val = null)  // set or get
    {
        int rtn = -1;
        cntr.InvokeIfRequired(delegate {
            if (val != null) cntr.SelectedIndex = (int)val;
            rtn = cntr.SelectedIndex;
        });
        return rtn;
    }
    public static object ExSelObj(this ComboBox cntr) // return selected item (read only!)
    {
        Object rtn = null;
        cntr.InvokeIfRequired(delegate {
            rtn = cntr.SelectedItem;
        });
        return rtn;
        
    }
    public static SelleLin.ComConnectV1 ExSelComCon(this ComboBox cntr) // return selected item (read only!)
    {
        SelleLin.ComConnectV1 rtn = null;
        cntr.InvokeIfRequired(delegate {
            rtn = (SelleLin.ComConnectV1)cntr.SelectedItem;
        });
        return rtn;

    }
    public static TextBox ExTextSet(this TextBox cntr, string str)  // set 
    {
        cntr.InvokeIfRequired(delegate {cntr.Text = str;});
        return cntr;
    }
    public static TextBox ExAppend(this TextBox cntr, string str)  // set 
    {
        cntr.InvokeIfRequired(delegate {
            cntr.AppendText(str);
            cntr.Select(cntr.Text.Length, 0);
        });
        return cntr;
    }
    public static string ExText(this TextBox cntr)  // get
    {
        String rtn = null;
        cntr.InvokeIfRequired(delegate {
            rtn = cntr.Text;
        });
        return rtn;
    }
    /// <summary>
    /// Only the index read is marshalled; the warning, skipped when strWarn is empty, is shown on
    /// the calling thread.
    /// </summary>
    public static bool ExCmbSelected(this ComboBox cmb, string strWarn)
    {
        int index = -1;
        cmb.InvokeIfRequired(delegate {
            index = cmb.SelectedIndex;
        });
        if (index < 0)
        {
            if (!string.IsNullOrEmpty(strWarn))
                MessageBox.Show(strWarn);
            return false;
        }
        else
            return true;
    }
    public static void ExClearQue<T>(this ConcurrentQueue<T> que)
    {
        if (que.IsEmpty) return;
        while (!que.IsEmpty)
        {
            T tmp;
            que.TryDequeue(out tmp);
        }
    }
    public static void ExEnabled(this Control cntr, bool enabled)
    {
        cntr.InvokeIfRequired(delegate {
            cntr.Enabled = enabled;
        });
    }
    public static void ExVisble(this Control cntr, bool visible)
    {
        cntr.InvokeIfRequired(delegate {
            cntr.Visible = visible;
        });
    }



}
