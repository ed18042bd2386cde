// Stands in for DevComponents DotNetBar's SideBar control: a plain WinForms FlowLayoutPanel that shows
// each SideBarPanelItem of Panels as a group header and, under the expanded group, its sub items as
// buttons; a button click raises the item's Click and then shows which button is Checked.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class SideBar : FlowLayoutPanel
    {
        private readonly ToolTip toolTip = new ToolTip();
        private SideBarPanelItem expandedPanel;

        public SideBar()
        {
            FlowDirection = FlowDirection.TopDown;
            WrapContents = false;
            AutoScroll = true;
            Panels = new SubItemsCollection(null);
            Panels.Changed += delegate { RebuildItems(); };
        }

        public SubItemsCollection Panels { get; }

        /// <summary>The group whose buttons are shown; null shows the first.</summary>
        public SideBarPanelItem ExpandedPanel
        {
            get { return expandedPanel; }
            set { expandedPanel = value; RebuildItems(); }
        }

        private void RebuildItems()
        {
            SuspendLayout();
            while (Controls.Count > 0) Controls[0].Dispose();
            if (expandedPanel == null || !Panels.Contains(expandedPanel))
                expandedPanel = Panels.Count > 0 ? Panels[0] as SideBarPanelItem : null;
            foreach (BaseItem item in Panels)
            {
                SideBarPanelItem panel = item as SideBarPanelItem;
                if (panel == null) continue;
                panel.SubItems.Changed -= SubItemsChanged;
                panel.SubItems.Changed += SubItemsChanged;
                // Only the header style's Alignment, BackColor1, ForeColor and Font are applied.
                // Gradients, borders, BackgroundStyle and the hot and side header styles are
                // ignored, though DotNetBar paints from them.
                Label header = new Label { Text = panel.Text, Height = 26, Margin = new Padding(1), Cursor = Cursors.Hand };
                header.TextAlign = panel.HeaderStyle.Alignment == StringAlignment.Center ? ContentAlignment.MiddleCenter : ContentAlignment.MiddleLeft;
                header.BackColor = panel.HeaderStyle.BackColor1.Color.IsEmpty ? SystemColors.Control : panel.HeaderStyle.BackColor1.Color;
                header.ForeColor = panel.HeaderStyle.ForeColor.Color.IsEmpty ? SystemColors.ControlText : panel.HeaderStyle.ForeColor.Color;
                if (panel.HeaderStyle.Font != null) header.Font = panel.HeaderStyle.Font;
                header.Click += delegate { ExpandedPanel = panel; };
                Controls.Add(header);
                if (panel != expandedPanel) continue;
                foreach (BaseItem sub in panel.SubItems)
                {
                    ButtonItem bi = sub as ButtonItem;
                    // ButtonStyle, ShowSubItems and ImagePaddingHorizontal go unread, and a sub
                    // item's own SubItems get no control, while DotNetBar shows those as a popup.
                    Button button = new Button { Text = sub.Text, Image = sub.Image, Tag = sub, Margin = new Padding(1) };
                    button.Height = sub.Image != null ? sub.Image.Height + 30 : 30;
                    if (bi != null && bi.ImagePosition == eImagePosition.Top) button.TextImageRelation = TextImageRelation.ImageAboveText;
                    if (bi != null && bi.ColorTable == eButtonColor.Flat) button.FlatStyle = FlatStyle.Flat;
                    if (!string.IsNullOrEmpty(sub.Tooltip)) toolTip.SetToolTip(button, sub.Tooltip);
                    button.Click += delegate { sub.RaiseClick(); ShowChecked(); };
                    Controls.Add(button);
                }
            }
            FitWidths();
            ShowChecked();
            ResumeLayout();
        }

        private void SubItemsChanged(object sender, EventArgs e) { RebuildItems(); }

        private void ShowChecked()
        {
            foreach (Control c in Controls)
            {
                ButtonItem bi = c.Tag as ButtonItem;
                if (bi != null) c.BackColor = bi.Checked ? SystemColors.Highlight : SystemColors.Control;
                if (bi != null) c.ForeColor = bi.Checked ? SystemColors.HighlightText : SystemColors.ControlText;
            }
        }

        private void FitWidths()
        {
            int width = Math.Max(20, ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 4);
            foreach (Control c in Controls) c.Width = width;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            FitWidths();
        }
    }
}
