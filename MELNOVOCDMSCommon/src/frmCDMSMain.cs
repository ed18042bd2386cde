using System;
using System.Drawing;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;
using DevComponents.DotNetBar.Controls;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// Two styled DotNetBar side-bar items. MenuButton is a flat image-above-text button that
    /// behaves as one of a radio group inside its panel. AccordionItem is a panel with fixed
    /// gradient header and background styles and a bold Arial header. The parameterized
    /// constructors chain to the parameterless ones, so styling comes first, then name, text and
    /// image are applied.
    /// </summary>
    public class MenuButton : DevComponents.DotNetBar.ButtonItem
    {
        public MenuButton()
        {
            this.ButtonStyle = DevComponents.DotNetBar.eButtonStyle.ImageAndText;
            this.ShowSubItems = false;
            this.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.ImagePaddingHorizontal = 8;
            this.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            // Text still has its default value here; the parameterized constructor sets the
            // tooltip again after Text is assigned.
            this.Tooltip = this.Text;
            this.Click += new EventHandler(delegate(object sender, EventArgs e)
            {
                // Clicking clears Checked on every sibling in the parent panel, then checks this
                // button. The loop casts each sibling to MenuButton, so a panel holding any other
                // item type throws here.
                DevComponents.DotNetBar.SubItemsCollection items = ((sender as MenuButton).Parent as DevComponents.DotNetBar.SideBarPanelItem).SubItems;
                foreach (MenuButton item in items)
                {
                    item.Checked = false;
                }
                (sender as MenuButton).Checked = true;
            });
        }

        /// <summary>
        /// The this() call attaches the check handler before _Event is added. Handlers run in the
        /// order they were added, so the checked state is already updated when _Event runs.
        /// </summary>
        public MenuButton(string _Name,string _Text,Image _img,frmCDMSMain.ButtonClickEvent _Event) : this()
        {
            //任务工作流区域相关操作按钮。
            this.Name = _Name;
            this.Text = _Text;
            this.Image = _img;
            this.Tooltip = this.Text;
            this.Click += new EventHandler(_Event);
        }
    }
    public class AccordionItem : DevComponents.DotNetBar.SideBarPanelItem
    {
        public AccordionItem()
        {
            // The background fades from light grey to white inside a single dark-blue border.
            this.BackgroundStyle.BackColor1.Color = System.Drawing.Color.FromArgb(232, 232, 232);
            this.BackgroundStyle.BackColor2.Color = System.Drawing.Color.White;
            this.BackgroundStyle.Border = DevComponents.DotNetBar.eBorderType.Single;
            this.BackgroundStyle.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.HeaderHotStyle.Alignment = System.Drawing.StringAlignment.Center;
            // The hot header styles reverse the gradient of the normal header style, so the header
            // shows a hover state.
            this.HeaderHotStyle.BackColor1.Color = System.Drawing.Color.FromArgb(133, 171, 228);
            this.HeaderHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(221, 236, 254);
            this.HeaderHotStyle.Border = DevComponents.DotNetBar.eBorderType.Single;
            this.HeaderHotStyle.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.HeaderHotStyle.GradientAngle = 90;
            this.HeaderSideHotStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.HeaderSideHotStyle.BackColor1.Color = System.Drawing.Color.FromArgb(133, 171, 228);
            this.HeaderSideHotStyle.BackColor2.Color = System.Drawing.Color.FromArgb(221, 236, 254);
            this.HeaderSideHotStyle.Border = DevComponents.DotNetBar.eBorderType.Single;
            this.HeaderSideHotStyle.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.HeaderSideHotStyle.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.HeaderSideHotStyle.GradientAngle = 90;
            this.HeaderSideStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.HeaderSideStyle.BackColor1.Color = System.Drawing.Color.FromArgb(200, 220, 248);
            this.HeaderSideStyle.BackColor2.Color = System.Drawing.Color.FromArgb(94, 137, 207);
            this.HeaderSideStyle.Border = DevComponents.DotNetBar.eBorderType.Single;
            this.HeaderSideStyle.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.HeaderSideStyle.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.HeaderSideStyle.GradientAngle = 90;
            this.HeaderStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.HeaderStyle.BackColor1.Color = System.Drawing.Color.FromArgb(221, 236, 254);
            this.HeaderStyle.BackColor2.Color = System.Drawing.Color.FromArgb(133, 171, 228);
            this.HeaderStyle.Border = DevComponents.DotNetBar.eBorderType.Single;
            this.HeaderStyle.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            // The normal header draws its top, right and bottom borders. The side styles instead
            // draw left, right and bottom.
            this.HeaderStyle.BorderSide = DevComponents.DotNetBar.eBorderSide.Top | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.HeaderStyle.Font = new System.Drawing.Font("Arial", 9.0F, System.Drawing.FontStyle.Bold);
            this.HeaderStyle.ForeColor.Color = System.Drawing.Color.FromArgb(0, 51, 102);
            this.HeaderStyle.GradientAngle = 90;
        }

        /// <summary>
        /// Chains to the parameterless constructor so all styles are set before name, text and
        /// image.
        /// </summary>
        public AccordionItem(string _Name, string _Text ,Image _img) : this()
        {
            this.Name = _Name;
            this.Text = _Text;
            this.Image = _img;
        }
    }
}
