/*
 * Shows, for each logged-in data source, the local path bindings stored for this machine's host
 * name, in a list grouped by source code. Each row lists the server object path, the local path
 * and a short code for the sync direction. Each row's Tag holds its LocalPath, which the
 * double-click editor and the Delete key both use. Double-clicking opens an edit dialog and then
 * refreshes that row from the same object. Delete removes the binding through the data source.
 * OfficeControl holds an Excel instance, and its finalizer quits Excel and ends its process.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;
using System.DirectoryServices;
using Microsoft.Win32;

namespace MELNOVO.CDMS.Common
{
    public partial class LocalPathManager : Form
    {
        /// <summary>
        /// Stays null after the parameterless constructor, and then SetFormData shows an empty
        /// list.
        /// </summary>
        List<DBSource> dBSourceList = null;
        public LocalPathManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// this() runs InitializeComponent first, so the list is always null here and a new
        /// one-item list is made.
        /// </summary>
        public LocalPathManager(DBSource db):this()
        {
            if (dBSourceList == null)
                dBSourceList = new List<DBSource>();
            dBSourceList.Add(db);
        }

        /// <summary>
        /// Keeps the caller's list itself, not a copy, so sources added to it before Load are shown
        /// too.
        /// </summary>
        public LocalPathManager(List<DBSource> dbList)
            : this()
        {
            dBSourceList = dbList;
        }

        /// <summary>
        /// Clears all groups and items, then rebuilds them, so calling it again never doubles rows.
        /// Any exception ends up in a message box, which can leave the list partly filled.
        /// </summary>
        private void SetFormData()
        {
            try
            {
                if (lvLocalPath.Groups != null && lvLocalPath.Groups.Count > 0)
                    lvLocalPath.Groups.Clear();
                if (lvLocalPath.Items != null && lvLocalPath.Items.Count > 0)
                    lvLocalPath.Items.Clear();
                if (dBSourceList == null || dBSourceList.Count <= 0) return;
                
                // The host name is the key that picks this machine's bindings from each source.
                string hostName = System.Net.Dns.GetHostName();
                lvLocalPath.ShowItemToolTips = true;
                foreach (DBSource db in dBSourceList)
                {
                    // Sources not logged in are skipped. Sources with no bindings get no group
                    // either, so no empty group headers appear.
                    if (!db.IsLogin) continue;
                    List<LocalPath> localPathList = null;
                    localPathList = db.GetLocalPathList(hostName);
                    if (localPathList == null || localPathList.Count <= 0)
                    {
                        continue;
                    }

                    ListViewGroup lpg = new ListViewGroup(db.DBSourceCode);
                    lvLocalPath.Groups.Add(lpg);
                    foreach (LocalPath lp in localPathList)
                    {
                        string serverPath = "";
                        string localFile = lp.PathFileName;
                        string oType = "--";
                        // Image 0 is used for projects and image 1 for documents. If both
                        // CuProject and CuDoc are set, the project wins. If neither is set, the
                        // server path stays empty and image 0 is kept.
                        int imageIndex = 0;
                        if (lp.CuProject != null)
                        {
                            serverPath = CGlobal.GetObjectPath(lp.CuProject);
                        }
                        else if (lp.CuDoc != null)
                        {
                            imageIndex = 1;
                            serverPath = CGlobal.GetObjectPath(lp.CuDoc);
                        }

                        // "(s)" marks the _Simple variants. Any other OutType keeps "--". The same
                        // mapping is repeated in MouseDoubleClick_ListView, so both must change
                        // together.
                        switch (lp.OutType)
                        {
                            case enFileSynchr.Server2Client:
                                oType = "S2C";
                                break;
                            case enFileSynchr.Server2Client_Simple:
                                oType = "S2C(s)";
                                break;
                            case enFileSynchr.Client2Server:
                                oType = "C2S";
                                break;
                            case enFileSynchr.Client2Server_Simple:
                                oType = "C2S(s)";
                                break;
                            case enFileSynchr.BothWay:
                                oType = "C2S&S2C";
                                break;
                            case enFileSynchr.BothWay_Simple:
                                oType = "C2S&S2C(s)";
                                break;
                        }
                        ListViewItem lpItem = new ListViewItem(serverPath);
                        lpItem.SubItems.Add(localFile);
                        lpItem.SubItems.Add(oType);
                        // The double-click editor and the Delete key read the LocalPath back from
                        // here.
                        lpItem.Tag = lp;
                        lpItem.ImageIndex = imageIndex;
                        lpItem.ToolTipText = "双击选项可修改属性";
                        lpItem.Group = lpg;
                        lvLocalPath.Items.Add(lpItem);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        private void LocalPathManager_Load(object sender, EventArgs e)
        {
            SetFormData();
        }

        /// <summary>
        /// Goes from None to Ascending on the first click, then alternates. The order state is
        /// shared by all columns: if column 0 is ascending and column 1 is clicked, column 1 is
        /// sorted descending.
        /// </summary>
        private void ColumnClick_ListView(object sender, ColumnClickEventArgs e)
        {
            // Uses the field rather than sender, because this handler is only wired to
            // lvLocalPath.
            ListView lvSender = lvLocalPath;
            if (lvSender == null)
                return;
            if (lvSender.Sorting == SortOrder.None)
            {
                lvSender.Sorting = SortOrder.Ascending;
            }
            else if (lvSender.Sorting == SortOrder.Ascending)
            {
                lvSender.Sorting = SortOrder.Descending;
            }
            else if (lvSender.Sorting == SortOrder.Descending)
            {
                lvSender.Sorting = SortOrder.Ascending;
            }
            // Setting ListViewItemSorter makes the ListView sort at once with the new comparer.
            if (lvSender.Sorting == SortOrder.Ascending)
                lvSender.ListViewItemSorter = new ListViewItemComparerLP(e.Column,true);
            else
                lvSender.ListViewItemSorter = new ListViewItemComparerLP(e.Column,false);
        }

        private void MouseDoubleClick_ListView(object sender, MouseEventArgs e)
        {
            try
            {
                // Clicks off any row, or on a row without a LocalPath, do nothing.
                ListViewHitTestInfo info = lvLocalPath.HitTest(e.Location);
                if (info == null || info.Item == null || info.Item.Tag == null) return;

                // Column 0 holds the server path built in SetFormData, which the dialog receives
                // as text.
                LocalPathForm lpf = new LocalPathForm(info.Item.Tag as LocalPath,info.Item.SubItems[0].Text);
                lpf.ShowDialog();

                // ShowDialog is modal, so this runs after the dialog closes. The row is rebuilt
                // from the same object, so edits made in the dialog show up in columns 1 and 2.
                LocalPath lp = info.Item.Tag as LocalPath;
                string oType = "--";
                switch (lp.OutType)
                {
                    case enFileSynchr.Server2Client:
                        oType = "S2C";
                        break;
                    case enFileSynchr.Server2Client_Simple:
                        oType = "S2C(s)";
                        break;
                    case enFileSynchr.Client2Server:
                        oType = "C2S";
                        break;
                    case enFileSynchr.Client2Server_Simple:
                        oType = "C2S(s)";
                        break;
                    case enFileSynchr.BothWay:
                        oType = "C2S&S2C";
                        break;
                    case enFileSynchr.BothWay_Simple:
                        oType = "C2S&S2C(s)";
                        break;
                }
                info.Item.SubItems[2].Text = oType;
                info.Item.SubItems[1].Text = (info.Item.Tag as LocalPath).PathFileName;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }

        /// <summary>
        /// The Delete key deletes every selected row.
        /// </summary>
        private void KeyDown_ListView(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode != Keys.Delete) return;
                if (lvLocalPath.SelectedItems.Count <= 0) return;
                // Always takes the first selected item, because each Remove shrinks SelectedItems.
                // Rows without a Tag are only removed from the view.
                while (lvLocalPath.SelectedItems.Count > 0)
                {
                    ListViewItem lvi = lvLocalPath.SelectedItems[0];
                    if (lvi.Tag == null)
                    {
                        lvi.Remove();
                    }
                    else
                    {
                        LocalPath lp = lvi.Tag as LocalPath;
                        if (lp.Delete())
                        {
                            lvi.Remove();
                        }
                        else
                        {
                            // On the first failed delete, the loop stops and shows the source's
                            // LastError. That row and the rows after it stay selected and listed.
                            MessageBox.Show("删除失败! 错误信息: " + lp.dBSource.LastError, "Error");
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error");
            }
        }
    }

    /// <summary>
    /// Holds one Excel Application. All cleanup happens in the finalizer, so it runs only when the
    /// garbage collector collects this object.
    /// </summary>
    public class OfficeControl
    {
        public  Microsoft.Office.Interop.Excel.Application appExcel;

        public OfficeControl()
        {
        }

        ~OfficeControl()
        {
            try
            {
                if (appExcel != null)
                {
                    // The window handle and process id are read before Quit and
                    // FinalReleaseComObject, because after release the COM object can no longer be
                    // used.
                    IntPtr intp = new IntPtr(this.appExcel.Hwnd);

                    uint processId = 0;

                    CDMSOffice.GetWindowThreadProcessId(intp, ref processId);

                    try
                    {
                        // Errors from Quit or release are ignored, so the process kill is still
                        // tried afterwards.
                        appExcel.Quit();
                        System.Runtime.InteropServices.Marshal.FinalReleaseComObject(appExcel);
                    }
                    catch (Exception ex)
                    {

                    }
                    System.Diagnostics.Process p = null;
                    // If Excel has already exited, GetProcessById throws. The outer catch then
                    // logs it, and appExcel is not set to null.
                    p = System.Diagnostics.Process.GetProcessById((int)processId);
                    if (p != null)
                    {
                        p.Kill();
                    }
                    appExcel = null;
                }
            }
            catch (Exception ex)
            {
                // Failures are written to the CDMS log instead of being thrown, since an exception
                // must not escape a finalizer.
                Server.CDMS.Write(ex.ToString());
            }

        }

    }
}
