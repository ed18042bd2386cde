// Written in the form the resource designer generates for Properties/Resources.resx.
namespace MELNOVO.CDMS.Common.Properties
{
    /// <summary>
    /// Images of the Common assembly (blank placeholders).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                    resourceMan = new global::System.Resources.ResourceManager("MELNOVO.CDMS.Common.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static global::System.Drawing.Bitmap BMP_START
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BMP_START", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap BMP_STATE
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("BMP_STATE", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap LogInDBS
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("LogInDBS", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap UnLogInDBS
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("UnLogInDBS", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap YDCDMS
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("YDCDMS", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap checkin
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("checkin", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap checkout
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("checkout", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap custom1
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("custom1", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap docicon
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("docicon", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap logical
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("logical", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap outexport
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("outexport", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap pw_proje
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("pw_proje", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap readonlyi
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("readonlyi", resourceCulture))); }
        }

        internal static global::System.Drawing.Bitmap version
        {
            get { return ((global::System.Drawing.Bitmap)(ResourceManager.GetObject("version", resourceCulture))); }
        }
    }
}
