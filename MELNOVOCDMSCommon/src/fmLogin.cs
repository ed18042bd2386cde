/*
 * Shows a login dialog that picks a database source, takes a user name and password, and logs in
 * through the chosen DBSource. It is built either with one fixed source (source combo locked) or
 * with a list of sources, and on load it preselects the current source and fills user names
 * remembered in the registry under a subkey per source code. On confirm, a "server:db" entry is
 * resolved first against the list, then through a remoting proxy to the server's DBManager, which
 * also records the server IP in a local XML file. A successful login sets PassLoginVerify, caches
 * the credentials in the static g_htUser table and closes the form; callers then read
 * PassLoginVerify, Source and GetDBManager.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting;
using MELNOVO.CDMS.Server;
using System.Xml;
using Microsoft.Win32;
using System.Net;
using System.Collections;

namespace MELNOVO.CDMS.Common
{
    public partial class fmLogin : Form
    {
        /// <summary>
        /// Indexes into imageList1 used to choose the window icon; they are separate from the
        /// enLoginRole values.
        /// </summary>
        const int ADMIN = 0;
        const int USER = 1;
        #region 字段、属性
        /// <summary>
        /// A relative file name, so the file is resolved against the process's current directory.
        /// </summary>
        const string CDMSExpore = "CDMS Explore.config";
        private List<DBSource> m_DBSourceList = new List<DBSource>();
        private DBSource m_source = null;
        private DBManager m_DBManager = null;
        /// <summary>
        /// True when built with a single source; btnSure_Click then skips parsing and resolution
        /// and uses m_source directly.
        /// </summary>
        private bool isOneSoucrce = false;
        /// <summary>
        /// Becomes true only after Login succeeds and, for the admin role, the logged-in user is an
        /// admin.
        /// </summary>
        private bool m_bPassLoginVerify = false;
        private enLoginRole role = enLoginRole.USER;
        private List<string> m_userNameList=new List<string>();

        /// <summary>
        /// Static, so it is shared by every login dialog in the process and outlives each form.
        /// </summary>
        public static Hashtable g_htUser = new Hashtable();

        public bool PassLoginVerify
        {
            set
            {
                m_bPassLoginVerify = value;
            }
            get
            {
                return m_bPassLoginVerify;
            }
        }
        public DBSource Source
        {
            get
            {
                return m_source;
            }
            set
            {
                m_source = value;
            }
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// Private so forms are built only through the two public constructors, which call this
        /// first so the controls exist before they are filled.
        /// </summary>
        private fmLogin()
        {
            InitializeComponent();
        }

        public fmLogin(DBSource source,enLoginRole role)
            : this()
        {
            // Uses the same server:db format that btnSure_Click later splits on ':'.
            string connectStr = source.DBAppServerName + ":" + source.DBName;
            cbDBSource.Items.Add(connectStr);
            cbDBSource.SelectedIndex = 0; 
            m_source = source;

            cbDBSource.Enabled = false;
            Image image;
            if (role == enLoginRole.ADMIN)
            {
                image = imageList1.Images[ADMIN];
                this.Text = "登录数据源验证（管理员）";
            }
            else
            {
                image = imageList1.Images[USER];
                this.Text = "登录数据源验证（用户）";
            }
            this.Icon = AssistFun.IconFromImage(image);
            isOneSoucrce = true;
            this.role = role;
        }

        public fmLogin(List<DBSource> sourceList,enLoginRole role)
            : this()
        {
            // m_source stays null here unless the caller sets Source before the form loads;
            // SetItemForCombo then preselects it.
            m_DBSourceList = sourceList;
            cbDBSource.Enabled = true;
            AddItemForCombo(sourceList);
            Image image;
            if (role == enLoginRole.ADMIN)
            {
                image = imageList1.Images[ADMIN];
                this.Text = "登录数据源验证（管理员）";
            }
            else
            {
                image = imageList1.Images[USER];
                this.Text = "登录数据源验证（用户）";
            }
            this.Icon = AssistFun.IconFromImage(image);
            isOneSoucrce = false;
            this.role = role;
        }
        #endregion
        #region 事件
       
        private void fmLogin_Load(object sender, EventArgs e)
        {
            // SetItemForCombo runs before InitUserInfo, which returns early when m_source is null,
            // so the user combo stays empty in that case.
            SetItemForCombo();
            InitUserInfo();
        }
        /// <summary>
        /// 初始化登录框中用户信息
        /// </summary>
        private void InitUserInfo()
        {
            try
            {
                if (m_source == null)
                    return;
                GetUserInfo(m_source.DBSourceCode, out m_userNameList);
                if (m_userNameList.Count > 0)
                {
                    cmbUserName.Items.Clear();

                    // Names are added in reverse order and the last index is selected, so the
                    // first registry name is shown: for [a, b, c] the combo holds c, b, a and
                    // index 2 selects "a".
                    for (int i = m_userNameList.Count - 1; i >= 0; i--)
                    {
                        cmbUserName.Items.Add(m_userNameList[i]);
                    }
                    cmbUserName.SelectedIndex = m_userNameList.Count - 1;
                }
                else
                {
                    // With no stored names, any existing items are kept and the first one is
                    // selected.
                    if (cmbUserName.Items.Count > 0)
                    {
                        cmbUserName.SelectedIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }

        private void AddItemForCombo(List<DBSource> sourceList)
        {
            cbDBSource.Items.Clear();
            foreach (var dbSource in sourceList)
            {
                string connectStr = dbSource.DBAppServerName + ":" + dbSource.DBName;
                cbDBSource.Items.Add(connectStr);
            }
        }

        /// <summary>
        /// Only acts in list mode: it selects the item whose text matches m_source, otherwise the
        /// first item.
        /// </summary>
        private void SetItemForCombo()
        {
            try
            {
                if (!isOneSoucrce)
                {
                    foreach (var dbSource in m_DBSourceList)
                    {
                        // Matching is by DBSourceCode, but the text set is built from server name
                        // and DB name.
                        if (m_source != null && dbSource.DBSourceCode == m_source.DBSourceCode)
                        {
                            cbDBSource.Text = m_source.DBAppServerName + ":" + m_source.DBName;
                            return;
                        }
                    }
                    if (cbDBSource.Items.Count > 0)
                        cbDBSource.SelectedIndex = 0;
                }
            }
            catch { }
        }

        /// <summary>
        /// Counts colons and accepts any count above zero: "srv:db" gives 1 and passes, "srv" gives
        /// 0 and fails.
        /// </summary>
        private bool ValidInput(string input)
        {
            char[] ss = input.ToCharArray();
            int nCount = 0;
            for (int i = 0; i < ss.Length; i++)
            {
                if (ss[i] == ':')
                {
                    nCount++;
                }
            }
            return nCount > 0;
        }

        /// <summary>
        /// Any exception while creating the proxy is replaced by a fixed message, so the original
        /// details are lost.
        /// </summary>
        private DBManager GetConnectServer(string tcp)
        {
            try
            {
                return (DBManager)Activator.GetObject(typeof(DBManager),
                  tcp, WellKnownObjectMode.SingleCall);
            }
            catch
            {
                throw new Exception("取得服务器对象失败:");
            }
        }

        /// <summary>
        /// 根据ip地址和数据名称取得datasource
        /// </summary>
        private DBSource GetDBSource(string serverNameOrIP, string dbName)
        {
            // Local lookup accepts either the server name or the server IP, together with an exact
            // DB name; the first match wins.
            DBSource source = null;
            foreach (DBSource candidate in m_DBSourceList)
            {
                if ((candidate.DBAppServerName == serverNameOrIP
                    || candidate.DBAppServerIP == serverNameOrIP)
                    && candidate.DBName == dbName)
                {
                    source = candidate;
                    break;
                }
            }
            // Remote fallback; it also sets m_DBManager, which GetDBManager returns afterwards.
            if (source == null)
            {
                string url = "tcp://?:8085/RDBManager";
                string tcpUrl = url.Replace("?", serverNameOrIP);
                m_DBManager = GetConnectServer(tcpUrl);
                if (m_DBManager == null)
                {
                    return null;
                }
                string ip;
                IPAddress ipaddress;
                // A host name is resolved through DNS and its first address is the one recorded.
                bool valid = IPAddress.TryParse(serverNameOrIP, out ipaddress);
                if (!valid)
                {
                    IPHostEntry hostip = System.Net.Dns.GetHostByName(serverNameOrIP);

                    ip = hostip.AddressList[0].ToString();

                }
                else ip = serverNameOrIP;

                // The IP is recorded before the remote list is read, so it is saved even when no
                // database matches.
                WriteIPToConfig(ip);

                // There is no break, so the last source with a matching DBName wins; no match
                // leaves null, which btnSure_Click reports as a missing source.
                foreach (DBSource candidate in m_DBManager.DBSourceList)
                {
                    if (candidate.DBName == dbName)
                        source = candidate;
                }
            }
            return source;

        }




        private void btnSure_Click(object sender, EventArgs e)
        {
            // In single-source mode this check is skipped, because the text was built by the
            // constructor.
            if (!isOneSoucrce && !ValidInput(cbDBSource.Text))
            {
                MessageBox.Show("数据源输入格式不正确!格式为server Name/IP:DBName", "提示", MessageBoxButtons.OK);
                return;
            }
            if (!isOneSoucrce)
            {
                // "srv:orcl" gives server "srv" and database "orcl".
                string[] parts = cbDBSource.Text.Split(new char[] { ':' });
                string serverNameorIP = parts[0];
                string dbName = parts[1];

                // Resolution errors, including remoting and DNS failures, are shown and end the
                // click without trying to log in.
                try { m_source = GetDBSource(serverNameorIP, dbName); }
                catch (Exception ex) { MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK); return; }
            }
            if (m_source == null)
            {

                MessageBox.Show("不存在相应的数据源！", "提示", MessageBoxButtons.OK);
                return;
            }
            try
            {
                if (cmbUserName.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("用户名不能为空!", "提示", MessageBoxButtons.OK);
                }
                else if (tbPwd.Text.Trim() == string.Empty)
                {
                    MessageBox.Show("密码不能为空!", "提示", MessageBoxButtons.OK);
                    // Even with an empty password the user name is stored, so it is offered next
                    // time.
                    SaveUserInfo(m_source.DBSourceCode, cmbUserName.Text.Trim());
                }
                else
                {
                    SaveUserInfo(m_source.DBSourceCode, cmbUserName.Text.Trim());
                    if (m_source.Login(cmbUserName.Text.Trim(), tbPwd.Text.Trim()))
                    {
                        if (role == enLoginRole.ADMIN)
                        {
                            // A non-admin who logs in under the admin role is logged out and
                            // UpDate is called; the dialog stays open.
                            if (!m_source.LoginUser.IsAdmin)
                            {
                                m_bPassLoginVerify = false;
                                MessageBox.Show("不是系统管理员，请以系统管理员的身份登录！", "登录失败", MessageBoxButtons.OK);
                                m_source.Logout();
                                m_source.UpDate();
                                return;
                            }
                        }
                        m_bPassLoginVerify = true;

                        // An entry is added only when the key is absent, so later logins never
                        // replace stored credentials.
                        if (!g_htUser.Contains(m_source.ToString))
                        {
                            g_htUser.Add(m_source.ToString, cmbUserName.Text.Trim() + "," + tbPwd.Text.Trim());
                        }
                        // The form closes without setting DialogResult; PassLoginVerify is the
                        // only success signal.
                        this.Close();
                    }
                    else
                    {
                        MessageBox.Show("登陆失败!");
                    }
                }

            }
            catch (Exception ex)
            {
                // Appends the source code so the message shows which source failed.
                MessageBox.Show(ex.Message + m_source.DBSourceCode);
            }
        }

        /// <summary>
        /// Creates the file with an empty CDMSServerIP root if it is missing, then appends a Server
        /// element for the IP unless one with the same trimmed text exists; errors are shown, not
        /// thrown.
        /// </summary>
        private void WriteIPToConfig(string ip)
        {
            try
            {
                XmlDocument xmldoc = new XmlDocument();

                if (!System.IO.File.Exists(CDMSExpore))
                {
                    System.IO.FileStream file = System.IO.File.Create(CDMSExpore);
                    byte[] bytes = new System.Text.UTF8Encoding(true).GetBytes("<CDMSServerIP></CDMSServerIP>");
                    file.Write(bytes, 0, bytes.Length);
                    file.Close();
                }
                xmldoc.Load(CDMSExpore);
                // The // step matches Server elements at any depth under the root.
                foreach (XmlNode node in xmldoc.SelectNodes("/CDMSServerIP//Server"))
                {
                    if (node.InnerText.Trim() == ip)
                        return;
                }
                XmlElement element = xmldoc.CreateElement("Server");
                element.InnerText = ip;
                xmldoc.DocumentElement.AppendChild(element);
                xmldoc.Save(CDMSExpore);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        /// <summary>
        /// Null unless GetDBSource took the remote path during this dialog.
        /// </summary>
        public DBManager GetDBManager() { return m_DBManager; }

        private void cbDBSource_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closing here leaves PassLoginVerify false.
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 保存登录情况（用户名，DBCode）
        /// </summary>

        private void SaveUserInfo(string sSourceCode, string sUserName)
        {
            try
            { 
                // Empty inputs are ignored, so nothing is written for a blank user name.
                if (sSourceCode == string.Empty || sUserName == string.Empty)
                {
                    return; 
                }
                RegistryKey rk = null;
                // The user name becomes a value name under a per-source HKLM subkey and the value
                // data is the source code; GetUserInfo reads back only the value names.
                rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Belneza\" + sSourceCode, true);
                if (rk == null)
                {
                    rk = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Belneza\" + sSourceCode);
                    rk.SetValue(sUserName, sSourceCode);
                }
                else
                {
                    rk.SetValue(sUserName, sSourceCode);
                }
                rk.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }

        
        }
        /// <summary>
        /// 读取登录情况
        /// </summary>

        private void GetUserInfo(string sDBSourceCode, out List<string> lstUserName)
        {
            // Assigned before the try, so the caller always gets a non-null list, even when the
            // registry read fails.
            lstUserName = new List<string>();
            try
            { 
                RegistryKey rk = null;
                // Opened read-only; a missing subkey yields an empty list.
                rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Belneza\" + sDBSourceCode, false); 
                if (rk != null)
                {
                    String[] sTemp = rk.GetValueNames();
                    foreach (string sUserName in sTemp)
                    {
                        lstUserName.Add(sUserName);
                    }
                    rk.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "提示", MessageBoxButtons.OK);
            }
        }
        #endregion

         
    }
}
