// Stands in for DevComponents DotNetBar's item model (BaseItem, ButtonItem, SideBarPanelItem, ItemStyle,
// OfficeForm and the enums frmCDMSMain.cs and FrmEquipAttrSet.cs use), on plain WinForms types.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eButtonStyle { Default, ImageAndText }
    public enum eButtonColor { Default, Flat }
    public enum eImagePosition { Left, Top }
    public enum eBorderType { None, Single }
    [Flags]
    public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8 }

    public class ColorEx
    {
        public Color Color { get; set; }
    }

    public class ItemStyle
    {
        public ColorEx BackColor1 { get; } = new ColorEx();
        public ColorEx BackColor2 { get; } = new ColorEx();
        public ColorEx BorderColor { get; } = new ColorEx();
        public ColorEx ForeColor { get; } = new ColorEx();
        public eBorderType Border { get; set; }
        public eBorderSide BorderSide { get; set; }
        public StringAlignment Alignment { get; set; }
        public int GradientAngle { get; set; }
        public Font Font { get; set; }
    }

    /// <summary>Sub items of an item; adding one makes the owner its Parent.</summary>
    public class SubItemsCollection : Collection<BaseItem>
    {
        private readonly BaseItem owner;
        internal event EventHandler Changed;

        public SubItemsCollection(BaseItem owner) { this.owner = owner; }

        public void AddRange(BaseItem[] items) { foreach (BaseItem item in items) Add(item); }

        protected override void InsertItem(int index, BaseItem item)
        {
            item.Parent = owner;
            base.InsertItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class BaseItem
    {
        public BaseItem() { SubItems = new SubItemsCollection(this); }

        public string Name { get; set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public string Tooltip { get; set; }
        public BaseItem Parent { get; internal set; }
        public SubItemsCollection SubItems { get; }
        public event EventHandler Click;

        public void RaiseClick() { Click?.Invoke(this, EventArgs.Empty); }
    }

    public class ButtonItem : BaseItem
    {
        public eButtonStyle ButtonStyle { get; set; }
        public bool ShowSubItems { get; set; }
        public eButtonColor ColorTable { get; set; }
        public int ImagePaddingHorizontal { get; set; }
        public eImagePosition ImagePosition { get; set; }
        /// <summary>
        /// Setting Checked repaints nothing here. SideBar shows the change only after it rebuilds
        /// or after a click on one of its buttons, whereas DotNetBar repaints the item when Checked
        /// changes.
        /// </summary>
        public bool Checked { get; set; }
    }

    public class SideBarPanelItem : BaseItem
    {
        public ItemStyle BackgroundStyle { get; } = new ItemStyle();
        public ItemStyle HeaderStyle { get; } = new ItemStyle();
        public ItemStyle HeaderHotStyle { get; } = new ItemStyle();
        public ItemStyle HeaderSideStyle { get; } = new ItemStyle();
        public ItemStyle HeaderSideHotStyle { get; } = new ItemStyle();
    }

    /// <summary>
    /// Adds nothing to Form in this stub, whereas DotNetBar's OfficeForm paints its own
    /// Office-styled caption and border.
    /// </summary>
    public class OfficeForm : Form
    {
    }
}

// Namespaces that `using` lines name; nothing in them is used.
namespace DevComponents.DotNetBar.Controls { internal class Placeholder { } }
namespace DevComponents.DotNetBar.SuperGrid { internal class Placeholder { } }
namespace DevComponents.DotNetBar.SuperGrid.Style { internal class Placeholder { } }
namespace DevComponents.AdvTree { internal class Placeholder { } }
namespace DevComponents.Editors { internal class Placeholder { } }
namespace DevComponents.UI.ContentManager { internal class Placeholder { } }
