/*
 * Adds a shared search-form reference and a void callback type that receives a search form.
 */
using System.Windows.Forms;

using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.DotNetBar.SuperGrid.Style;
using DevComponents.UI.ContentManager;



namespace MELNOVO.CDMS.Common
{
    public partial class CDMSSearchForm : Form
    {
        /// <summary>
        /// Static, so all instances share one value, which stays null until some code assigns it.
        /// </summary>
        public static CDMSSearchForm activeSearchForm = null;

        public delegate void FinishedSearch(CDMSSearchForm shForm);

    }
}
