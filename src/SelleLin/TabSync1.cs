/*
 * Tab control that draws its own tab headers and blocks selection of pages whose ExTabEnabled
 * returns false, with helpers to hide and reinsert pages. Config must run once the pages exist: it
 * copies them into tabsHold, switches to owner drawing and hooks the handlers. The hide, show,
 * insert and swap helpers act on the TabControl passed to them, which need not be this one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace SelleLin
{
    public class TabSync1 : TabControl
    {
        TabPage[] tabsHold;
        public TabSync1()
        {
        }
        public void Config()
        {
            tabsHold = new TabPage[TabPages.Count];
            for (int i = 0; i < tabsHold.Length; i++)
            {
                tabsHold[i] = TabPages[i];
            }
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
            this.Selecting += new TabControlCancelEventHandler(tab_Selecting);
            this.DrawItem += new DrawItemEventHandler(tab_DrawItem);
        }
        private void tab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (!e.TabPage.ExTabEnabled()) e.Cancel = true;
        }

        private void tab_DrawItem(object sender, DrawItemEventArgs e)
        {
            TabPage currentTab = TabPages[e.Index];
            StringFormat formatTab = new StringFormat();
            formatTab.Alignment = StringAlignment.Center;
            formatTab.LineAlignment = StringAlignment.Center;

            // A page that is not enabled is drawn in the system grey text colour. An enabled page
            // uses its ForeColor and is drawn bold when selected.
            if (!currentTab.ExTabEnabled())//Color it..
            {
                using (SolidBrush brush = new SolidBrush(SystemColors.GrayText))
                {
                    e.Graphics.DrawString(currentTab.Text, currentTab.Font, brush, e.Bounds, formatTab);
                }
            }
            else
            {
                using (SolidBrush brush = new SolidBrush(currentTab.ForeColor))
                {
                    Font fontBold = new Font(currentTab.Font, FontStyle.Bold);
                    if (Convert.ToBoolean(e.State & DrawItemState.Selected))
                        e.Graphics.DrawString(currentTab.Text, fontBold, brush, e.Bounds, formatTab);
                    else//Draw the Text..
                        e.Graphics.DrawString(currentTab.Text, currentTab.Font, brush, e.Bounds, formatTab);
                    fontBold.Dispose();
                }
            }
            formatTab.Dispose();
        }
        public void HideTabPage(TabControl tc, TabPage tp)
        {
            if (tc.TabPages.Contains(tp)) tc.TabPages.Remove(tp);
        }

        public void ShowTabPage(TabControl tc, String tpName)
        {
            // The page is looked up by its Text among the pages held in the control's TagX Tag,
            // and First throws if no page matches.
            TabPage[] tps = ((TagX)tc.Tag).TabPages;
            ShowTabPage(tc, tps.First(tp => tp.Text == tpName));
        }

        /// <summary>
        /// Without an index, the page is appended at the end.
        /// </summary>
        public void ShowTabPage(TabControl tc, TabPage tp) { ShowTabPage(tc, tp, tc.TabPages.Count); }

        public void ShowTabPage(TabControl tc, TabPage tp, int index)
        {
            // A page that is already shown stays where it is.
            if (tc.TabPages.Contains(tp)) return;
            InsertTabPage(tc, tp, index);
        }

        public void InsertTabPage(TabControl tc, TabPage tabpage, int index)
        {
            // The check runs before the add, so index may equal TabCount, which appends the page.
            if (index < 0 || index > tc.TabCount)
                throw new ArgumentException("Index out of Range.");
            tc.TabPages.Add(tabpage);

            // The page is added last and then swapped one place left on each pass until it reaches
            // index. Example: with four pages, inserting at 1 adds the page at 4, then swaps it to
            // 3, then 2, then 1.
            if (index < tc.TabCount - 1)
                do
                {
                    SwapTabPages(tc, tabpage, tc.TabPages[tc.TabPages.IndexOf(tabpage) - 1]);
                } while (tc.TabPages.IndexOf(tabpage) != index);
            tc.SelectedTab = tabpage;
        }

        public void SwapTabPages(TabControl tc, TabPage tp1, TabPage tp2)
        {
            if (!tc.TabPages.Contains(tp1) ||
                !tc.TabPages.Contains(tp2))
                throw new ArgumentException("TabPages must be in the TabControls TabPageCollection.");
            int Index1 = tc.TabPages.IndexOf(tp1);
            int Index2 = tc.TabPages.IndexOf(tp2);
            tc.TabPages[Index1] = tp2;
            tc.TabPages[Index2] = tp1;
        }

    }

}
