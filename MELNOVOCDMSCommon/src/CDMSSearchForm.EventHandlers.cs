/*
 * Event handlers and helpers for the search form. Pressing Enter runs Search on the current data
 * source and raises OnSearchFinished. The time-condition combo boxes and buttons open a
 * DateTimeForm and copy its Value into the matching text box. SetAllTempDefnListData fills the
 * document and project template combo boxes while holding the data source's MuxConsole mutex, and
 * stores a display-text-to-DefnID Hashtable in each combo's Tag. Closing hides the form rather
 * than destroying it, and exceptions in these handlers are passed to CDMS.Write instead of being
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using System.Collections;
using System.Data.SqlTypes;
using MELNOVO.CDMS.Server;
using System.Data.Linq;
using System.Linq;

namespace MELNOVO.CDMS.Common
{
  using CDMS = MELNOVO.CDMS.Server.CDMS;
  public partial class CDMSSearchForm : Form
  {
    private void OnKeyDown(object sender, KeyEventArgs e)
    {
      // Enter does nothing until a data source is selected, and OnSearchFinished fires only when
      // Search reports success.
      if (e.KeyCode == Keys.Return)
      {
        if (curDBSource != null)
        {
          if (Search(curDBSource))
            OnSearchFinished(this);
        }
      }
    }

    private void OnDocAttrGridCellChanged(object sender, DataGridViewCellEventArgs e)
    {
      // Column 4 holds the entered value and row index -1 is the header. Typing non-empty text
      // there sets the first column's cell of the same row to true; clearing the text does not
      // untick it.
      if (e.ColumnIndex == 4 && e.RowIndex >= 0)
      {
        if (!string.IsNullOrEmpty((string)docAttrDataGrid[e.ColumnIndex, e.RowIndex].Value))
        {
          docAttrDataGrid[0, e.RowIndex].Value = true;
        }
      }
    }

    private void SelectedIndexChanged_TimeKey(object sender, EventArgs e)
    {
      try
      {
        if (!(sender is ComboBox)) return;
        ComboBox cb = sender as ComboBox;
        string strKey = cb.Text;
        if (string.IsNullOrEmpty(strKey)) return;
        // The comparison is case-insensitive through ToUpper. Only BETWEEN and NOT BETWEEN open
        // the dialog on selection; any other operator returns here and leaves the text box as it
        // is.
        if (strKey.ToUpper() != "BETWEEN" && strKey.ToUpper() != "NOT BETWEEN") return;
        DateTimeForm f = new DateTimeForm(strKey, "");
        // The text box changes only when the user confirms with OK and the dialog's Key is
        // non-empty, so cancelling keeps the earlier text.
        if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(f.Key))
        {
          // Maps each condition combo to its own text box. A sender outside this list passes the
          // checks above but changes nothing.
          if (sender == docCreateTimeConditionCB)
          {
            docCreateTime.Text = f.Value;
          }
          else if (sender == docFUpdateTimeConditionCB)
          {
            docFUpdateTime.Text = f.Value;
          }
          else if (sender == docUpdateTimeConditionCB)
          {
            docUpdateTime.Text = f.Value;
          }
          else if (sender == projectArchiveDateCB)
          {
            projectArchiveDate.Text = f.Value;
          }
          else if (sender == projectCreDateCB)
          {
            projectCreDate.Text = f.Value;
          }
          else if (sender == projectUpdateTimeCB)
          {
            projectUpdateTime.Text = f.Value;
          }
        }
      }
      catch (Exception ex)
      {
        // The exception is logged and swallowed, so a failing dialog never propagates out of the
        // event handler.
        CDMS.Write(ex.ToString());
        return;
      }
    }

    private void MouseClick_TimeCondition(object sender, MouseEventArgs e)
    {
      try
      {
        // If the sender matches none of the buttons, key stays empty and the dialog still opens
        // with an empty key.
        string key = "";
        if (sender == btSetDocCreateTime)
        {
          key = docCreateTimeConditionCB.Text;
        }
        else if (sender == btSetDocFUpdateTime)
        {
          key = docFUpdateTimeConditionCB.Text;
        }
        else if (sender == btSetDocUpdateTime)
        {
          key = docUpdateTimeConditionCB.Text;
        }
        else if (sender == btSetProjectCreDate)
        {
          key = projectCreDateCB.Text;
        }
        else if (sender == btSetProjectUpdateTime)
        {
          key = projectUpdateTimeCB.Text;
        }
        else if (sender == btSetProjectArchiveDate)
        {
          key = projectArchiveDateCB.Text;
        }
        // Unlike the combo handler, the buttons open the dialog for any operator, passing the
        // operator currently chosen in the paired combo.
        DateTimeForm f1 = new DateTimeForm(key, "");
        if (f1.ShowDialog() == System.Windows.Forms.DialogResult.OK && !string.IsNullOrEmpty(f1.Key))
        {
          if (sender == btSetDocCreateTime)
          {
            docCreateTime.Text = f1.Value;
          }
          else if (sender == btSetDocFUpdateTime)
          {
            docFUpdateTime.Text = f1.Value;
          }
          else if (sender == btSetDocUpdateTime)
          {
            docUpdateTime.Text = f1.Value;
          }
          else if (sender == btSetProjectCreDate)
          {
            projectCreDate.Text = f1.Value;
          }
          else if (sender == btSetProjectUpdateTime)
          {
            projectUpdateTime.Text = f1.Value;
          }
          else if (sender == btSetProjectArchiveDate)
          {
            projectArchiveDate.Text = f1.Value;
          }
        }
      }
      catch (Exception ex)
      {
        CDMS.Write(ex.ToString());
        return;
      }
    }

    private bool SetAllTempDefnListData()
    {
      // For a remoting data source, both template combos are disabled and success is reported
      // without any query.
      if (curDBSource.IsRemotingDBSource)
      {
        cbDocTempDefns.Enabled = false;
        cbProjectTempDefns.Enabled = false;
        return true;
      }
      // The mutex is taken before the try, so the finally releases only a mutex that is actually
      // held. Both the normal and the failing path pass through that finally.
      curDBSource.MuxConsole.WaitOne();

      try
      {
        List<TempDefn> lstDoc = null, lstPrj = null;
        Hashtable htDoc = new Hashtable(), htPrj = new Hashtable();
        IQueryable<TempDefn> tds = null;
        // Document-list templates are sorted by Code ascending; the query runs when ToList is
        // called.
        tds = (from td in curDBSource.DContext.TempDefn
                                     where td.Attr_type == enAttrType.LIST_DOCUMENT
                                     orderby td.Code ascending
                                     select td
                                    );
        if (tds != null) lstDoc = tds.ToList<TempDefn>();

        tds = (from td in curDBSource.DContext.TempDefn
                                     where td.Attr_type == enAttrType.LIST_PROJECT
                                     orderby td.Code ascending
                                     select td
                                    );
        if (tds != null) lstPrj = tds.ToList<TempDefn>();
        if (lstDoc != null)
        {
          foreach (TempDefn td in lstDoc)
          {
            // Links every loaded definition back to the current data source.
            td.dBSource = curDBSource;
          }
        }
        if (lstPrj != null)
        {
          foreach (TempDefn td in lstPrj)
          {
            td.dBSource = curDBSource;
          }
        }
        // The tables are attached before they are filled, so each Tag holds its table even if a
        // later Add throws.
        cbDocTempDefns.Tag = htDoc;
        cbProjectTempDefns.Tag = htPrj;
        if (lstDoc != null && lstDoc.Count > 0)
        {
          foreach (TempDefn td in lstDoc)
          {
            cbDocTempDefns.Items.Add(td.ToString);
            // Every definition is shown in the combo, but the table keeps only the first DefnID
            // for a given text. For example, two definitions shown as "A" with IDs 5 and 9 give
            // two "A" items and the entry A→5.
            if (!htDoc.Contains(td.ToString))
            {
              htDoc.Add(td.ToString, td.DefnID);
            }
          }
        }
        if (lstPrj != null && lstPrj.Count > 0)
        {
          foreach (TempDefn td in lstPrj)
          {
            cbProjectTempDefns.Items.Add(td.ToString);
            if (!htPrj.Contains(td.ToString))
            {
              htPrj.Add(td.ToString, td.DefnID);
            }
          }
        }
      }
      catch (Exception ex)
      {
        CDMS.Write(ex.ToString());
        // Failure returns false after logging, and the finally still releases the mutex.
        return false;
      }
      finally
      {
        curDBSource.MuxConsole.ReleaseMutex();
      }
      return true;
    }

    private bool ClearFormData()
    {
      // The parameterless overload clears with bAllData set to false.
      return ClearFormData(false);
    }

    private bool ClearFormData(bool bAllData)
    {
      try
      {
        // Document conditions are cleared first, then project conditions, then the free SQL text.
        ClearDocSearchCodition();
        ClearProjectSearchCodition();
        sqlSearchText.Text = "";
        if (bAllData)
        {
        }
      }
      catch (Exception ex)
      {
        CDMS.Write(ex.ToString());
        return false;
      }
      return true;
    }

    private void OnFormClosing(object sender, FormClosingEventArgs e)
    {
      // Cancelling the close and hiding the form keeps the instance and its entered conditions for
      // the next time it is shown.
      e.Cancel = true;
      this.Visible = false;
    }

    /// <summary>
    /// Depth-first pre-order walk that appends each child and then its descendants. For parent P
    /// with children A (child A1) and B, the result is A, A1, B. A null parent or an empty child
    /// list adds nothing, and lstRet must be non-null.
    /// </summary>
    private void GetAllChildTempDefnList(List<TempDefn> lstRet, TempDefn parenttd)
    {
      if (parenttd == null || parenttd.ChildTempDefnList == null || parenttd.ChildTempDefnList.Count == 0)
        return;
      foreach (TempDefn td in parenttd.ChildTempDefnList)
      {
        lstRet.Add(td);
        GetAllChildTempDefnList(lstRet, td);
      }
    }

    /// <summary> 
    /// 清理所有正在使用的资源。
    /// </summary>
    /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
    protected override void Dispose(bool disposing)
    {
      // components is disposed only on the explicit disposing path, not from the finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
  }
}
