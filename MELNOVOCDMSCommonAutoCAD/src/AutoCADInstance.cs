/*
 * Holds one AutoCAD application object with its window handle and two flags, busy and dead, which
 * GetAvailableAcad in the manager reads to decide whether it can hand the object out.
 */
namespace MELNOVO.CDMS.Common.AutoCAD
{
    public class AutoCADInstance
    {
        #region Member

        /// <summary>
        /// Typed as object, so no AutoCAD types are referenced here and callers must cast it.
        /// </summary>
        private object acadApplication;

        /// <summary>
        /// Set only in the constructor; the manager uses it to spot duplicate entries.
        /// </summary>
        private int hwnd;

        private bool busy;

        private bool dead;

        #endregion

        #region Properties

        public object AcadApplication
        {
            get { return acadApplication; }
        }

        public int HWND
        {
            get { return hwnd; }
        }

        public bool Busy
        {
            get { return busy; }
            set { busy = value; }
        }

        public bool Dead
        {
            get { return dead; }
            set { dead = value; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoCADInstance"/> class.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <param name="hwnd">The hwnd.</param>
        public AutoCADInstance(object obj, int hwnd)
        {
            this.acadApplication = obj;
            this.hwnd = hwnd;
            // A new entry starts free and alive, so it can be handed out at once.
            this.busy = false;
            this.dead = false;
        }

        #endregion
    }
}
