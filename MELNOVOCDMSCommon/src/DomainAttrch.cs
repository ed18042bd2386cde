using System;
using System.DirectoryServices;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using static MELNOVO.CDMS.Server.CDMS;
using System.DirectoryServices.ActiveDirectory;


namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// LDAP工具类 
    /// </summary>
    public class DomainAttrch
    {
        private DBSource dBSource = null; //当前数据源
        private string domain = null;//当前域
        private string dnsLoginUser = null; //当前域管理用户
        private string dnsLoginUserPwd = null;//当前域管理用户密码
        private List<DnsUser> dnsUserList = null; //当前域用户列表
        private List<DnsGroup> dnsGroupList = null; //当前域组列表
        public string sCurUserName = "";//当前用户名

        public DomainAttrch(DBSource dbs, string strDomain, string user, string pwd)
        {
            try
            {
                dBSource = dbs;
                domain = strDomain;
                dnsLoginUser = user;
                dnsLoginUserPwd = pwd;
            }
            catch (Exception e)
            {            
            }
        }

        public DomainAttrch(DBSource dbs)
        {
        }
        /// <summary>
        /// 把域树中的所有用户添加至DB用户数据表中
        /// </summary>
        /// <returns></returns>
        public bool AddDnsUsersToDbSource()
        {

            
            dnsUserList = GetDomainUsers(domain, dnsLoginUser, dnsLoginUserPwd);
            if (dnsUserList != null && dnsUserList.Count > 0)
            {
                AddDomainUsersToDBSource(dBSource, dnsUserList);
            }
            return true;
        }

        /// <summary>
        /// 把域树中的所有组和用户添加至DB用户数据表和用户组数据表中
        /// </summary>
        /// <returns></returns>
        public bool AddDnsGroupsToDbSource()
        {
            dnsGroupList = GetDomainGroups(domain, dnsLoginUser, dnsLoginUserPwd);
            if (dnsGroupList != null && dnsGroupList.Count > 0)
            {
                AddDomainGroupsToDBSource(dBSource, dnsGroupList);
            }
            return true;
        }

        /// <summary>
        /// 得到当前域用户属性
        /// </summary>
        /// <returns></returns>
        public static DnsUser GetCurDnsUser()
        {
            DnsUser user = new DnsUser();
            DirectorySearcher search = null;
            SearchResultCollection result = null;

            try
            {
                Domain curDomain = Domain.GetCurrentDomain();
                DirectoryEntry root = curDomain.GetDirectoryEntry();
                search = new DirectorySearcher(root);
                //得到当前用户
                if (string.IsNullOrEmpty(Environment.UserDomainName)) return null;
                string strFilter = string.Format("(&(objectClass=user)(samaccountname={0}))", Environment.UserName);
                user.domain = curDomain.Name;
                search.Filter = strFilter;
                result = search.FindAll();
                if (result == null || result.Count <= 0) return null;
                foreach (SearchResult entryItem in result)
                {
                    if (entryItem == null) continue;
                    DirectoryEntry de = entryItem.GetDirectoryEntry();
                    //没继续下个
                    if (de.SchemaClassName.ToLower() != "user" && de.SchemaClassName.ToLower() != "inetorgperson")
                    {
                        //下一个
                        de.Close();
                        continue;
                    }
                    de.Close();
                    ResultPropertyCollection rs = entryItem.Properties;
                    foreach (string column in rs.PropertyNames)
                    {
                        if (column.ToLower() == "name")
                        {
                            foreach (Object value in rs[column])
                            {
                                user.name = value.ToString();
                            }
                        }
                        if (column.ToLower() == "userprincipalname")
                        {
                            foreach (Object value in rs[column])
                            {
                                user.userprincipalname = value.ToString();
                            }


                        }
                        if (column.ToLower() == "samaccountname")
                        {
                            foreach (Object value in rs[column])
                            {
                                user.samaccountname = value.ToString();
                            }

                        }
                        if (column.ToLower() == "description")
                        {
                            foreach (Object value in rs[column])
                            {
                                user.description = value.ToString();
                            }

                        }
                        if (column.ToLower() == "mobile")
                        {
                            foreach (Object value in rs[column])
                            {
                                user.mobile = value.ToString();
                            }

                        }
                    }
                    user.pwdlastset = Guid.NewGuid().ToString("N"); //域密码暂且为随机值，管理员另设密码后方可登录
                    user.pwdDomain = cryptoStr.Encrypting(user.pwdlastset, "<ENCRYPTION_KEY>");
                    return user;
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
                return null;
            }
            finally
            {
                if (result != null) result.Dispose();
                if (search != null) search.Dispose();
            }
            return null;
        }

        /// <summary>
        /// 从Domain服务器中取域用户(域服务器类型必须是group),包括个人用户
        /// </summary>
        /// <param name="serverEntry">域服务器</param>
        /// <returns>域用户列表</returns>
        public static List<DnsUser> GetDomainUsers(DirectoryEntry serverEntry)
        {
            if (serverEntry == null) return null;

            DirectorySearcher search = null;
            SearchResultCollection resultc = null;
            List<DnsUser> userList = null;
            try
            {

                search = new DirectorySearcher(serverEntry);
                if (search == null) return null;
                search.Filter = "(objectClass=user)";
                search.PageSize = int.MaxValue;
                resultc = search.FindAll();
                foreach (SearchResult entryItem in resultc)
                {
                    if (entryItem != null)
                    {
                        DirectoryEntry de = entryItem.GetDirectoryEntry();
                        //没继续下个
                        if (de.SchemaClassName.ToLower() != "user" && de.SchemaClassName.ToLower() != "inetorgperson")
                        {
                            //下一个
                            de.Close();
                            continue;
                        }
                        DnsUser user = new DnsUser();
                        user.domain = serverEntry.Name.Remove(0, 3);
                        ResultPropertyCollection rs = entryItem.Properties;
                        //被禁用的用户不添加
                        if (rs.Contains("userAccountControl"))
                        {
                            string strcon = "";
                            foreach (Object value in entryItem.Properties["userAccountControl"])
                            {
                                strcon = value.ToString();
                            }
                            int val = int.Parse(strcon);
                            // 512 0x200 正常账号         514 0x202 禁止账号
                            if ((val & 0x2) == 0x2)
                            {
                                de.Close();
                                continue;
                            }
                        }

                        foreach (string column in rs.PropertyNames)//第一个循环取结果集中的一条记录
                        {
                            if (column.ToLower() == "name")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.name = value.ToString();
                                }
                            }
                            if (column.ToLower() == "userprincipalname")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.userprincipalname = value.ToString();
                                }
                            }
                            if (column.ToLower() == "samaccountname")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.samaccountname = value.ToString();
                                }
                            }
                            if (column.ToLower() == "displayname")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.displayname = value.ToString();
                                }

                            }
                            if (column.ToLower() == "cn")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.code = value.ToString();
                                }
                            }
                            if (column.ToLower() == "description")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.description = value.ToString();
                                }
                            }
                            if (column.ToLower() == "mobile")
                            {
                                foreach (Object value in rs[column])
                                {
                                    user.mobile = value.ToString();
                                }
                            }
                            if (column.ToLower() == "samaccounttype")
                            {
                                user.sAMAccountType = de.Properties[column][0].ToString();
                            }
                        }
                        user.pwdlastset = Guid.NewGuid().ToString("N"); //域密码暂且为随机值，管理员另设密码后方可登录
                        user.pwdDomain = cryptoStr.Encrypting(user.pwdlastset, "<ENCRYPTION_KEY>");
                        de.Close();
                        if (userList == null) userList = new List<DnsUser>();
                        userList.Add(user);
                    }
                    else
                    {
                        continue;
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
                return null;
            }
            finally
            {
                if (resultc != null) resultc.Dispose();
                if (search != null) search.Dispose();
            }
            if (serverEntry != null) serverEntry.Close();
            return userList;
        }


        /// <summary>
        /// 从Domain服务器中取域用户(域服务器类型必须是group),包括个人用户
        /// </summary>
        /// <param name="strDomain">域</param>
        /// <param name="loginUserName">域注册用户</param>
        /// <param name="loginUserPW">域注册用户</param>
        /// <returns>域用户列表</returns>
        public static List<DnsUser> GetDomainUsers(string strDomain, string loginUserName, string loginUserPW)
        {
            DirectoryEntry serverEntry = null;
            try
            {
                if (string.IsNullOrEmpty(loginUserName))
                    serverEntry = new DirectoryEntry("LDAP://" + strDomain);
                else
                    serverEntry = new DirectoryEntry("LDAP://" + strDomain, loginUserName, loginUserPW);
                return GetDomainUsers(serverEntry);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 获取域中属于组件，其用户也仅限属于组件的用户
        /// </summary>
        /// <param name="strDomain">域</param>
        /// <param name="loginUserName">域管理帐户账号</param>
        /// <param name="loginUserPW">域管理帐户密码</param>
        /// <returns></returns>
        public static List<DnsGroup> GetDomainGroups(string strDomain, string loginUserName, string loginUserPW)
        {
            DirectoryEntry serverEntry = null;
            try
            {
                serverEntry = new DirectoryEntry("LDAP://" + strDomain, loginUserName, loginUserPW);
                if (serverEntry != null)
                    return GetDomainGroups(serverEntry);
            }
            catch (Exception e)
            {
                throw e;
            }
            return null;
        }

        /// <summary>
        /// 获取域中组件的属性集合
        /// </summary>
        /// <param name="serverEntry">已经关联成功的DirectoryEntry</param>
        /// <returns>所有域中的组件属性集合</returns>
        public static List<DnsGroup> GetDomainGroups(DirectoryEntry serverEntry)
        {
            try
            {
                if (serverEntry == null) return null;
                DirectorySearcher search = null;
                List<DnsGroup> groupList = null;

                search = new DirectorySearcher(serverEntry);
                if (search == null) return null;
                search.Filter = "(objectClass=group)";
                SearchResultCollection resultc = search.FindAll();

                foreach (SearchResult entryItem in resultc)
                {
                    if (entryItem != null)
                    {
                        DirectoryEntry de = entryItem.GetDirectoryEntry();
                        if (de.SchemaClassName != "group")
                        {
                            de.Close();
                            continue;
                            //没继续下个
                        }
                        DnsGroup _Group = new DnsGroup();
                        _Group.domain = serverEntry.Name.Remove(0, 3);
                        ResultPropertyCollection rs = entryItem.Properties;
                        foreach (string column in rs.PropertyNames)
                        {
                            #region
                            if (column.ToLower() == "name")
                            {
                                foreach (Object value in rs[column])
                                {
                                    _Group.name = value.ToString();
                                }
                            }
                            if (column.ToLower() == "samaccountname")
                            {
                                foreach (Object value in rs[column])
                                {
                                    _Group.samaccountname = value.ToString();
                                }
                            }
                            if (column.ToLower() == "description")
                            {
                                foreach (Object value in rs[column])
                                {
                                    _Group.description = value.ToString();
                                }

                            }
                            //整数值,域组类型1
                            if (column.ToLower() == "samaccounttype")
                            {
                                _Group.sAMAccountType = de.Properties["sAMAccountType"][0].ToString();
                            }


                            /////该部分只是获取该组中的用户列表，但由于嵌套，可能会出错
                            /////出错时为办法手工修改AD重新生成

                            if (column.ToLower() == "member")
                            {
                                foreach (Object value in rs[column])
                                {
                                    //CN=Sales,DC=example,DC=com 形式字符串
                                    string m = value.ToString();
                                    DirectoryEntry ent = null;
                                    try
                                    {
                                        ent = new DirectoryEntry("LDAP://" + m);
                                    }
                                    catch (Exception ex) { continue; }
                                    if (ent != null && ent.Properties.Count > 0)
                                    {

                                        if (ent.SchemaClassName.ToLower() == "user" || ent.SchemaClassName.ToLower() == "inetorgperson")
                                        {
                                            DnsUser user = new DnsUser();
                                            user.domain = serverEntry.Name.Remove(0, 3);
                                            if (ent.Properties.Contains("name")) user.name = ent.Properties["name"][0].ToString();
                                            if (ent.Properties.Contains("userprincipalname")) user.userprincipalname = ent.Properties["userprincipalname"][0].ToString();
                                            if (ent.Properties.Contains("samaccountname")) user.samaccountname = ent.Properties["samaccountname"][0].ToString();
                                            if (ent.Properties.Contains("mobile")) user.mobile = ent.Properties["mobile"][0].ToString();

                                            if (ent.Properties.Contains("pwdlastset")) user.pwdlastset = ent.Properties["pwdlastset"][0].ToString();
                                            if (ent.Properties.Contains("sAMAccountType")) user.sAMAccountType = ent.Properties["sAMAccountType"][0].ToString();

                                            if (ent != null) ent.Close();
                                            if (_Group.userList == null) _Group.userList = new List<DnsUser>();
                                            _Group.userList.Add(user);
                                        }
                                    }
                                    if (ent != null) ent.Close();
                                }
                            }
                            #endregion
                        }

                        if (groupList == null) groupList = new List<DnsGroup>();
                        groupList.Add(_Group);
                        if (de != null) de.Close();
                    }
                    else
                    {
                        continue;
                    }
                }
                resultc.Dispose();
                search.Dispose();
                if (serverEntry != null) serverEntry.Close();
                return groupList;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 把值写入数据DB源中
        /// </summary>
        /// <param name="dbs"></param>
        /// <param name="dUserList"></param>
        /// <returns></returns>
        public static List<User> AddDomainUsersToDBSource(DBSource dbs, List<DnsUser> dUserList)
        {
            List<User> nList = null;
            try
            {
                if (dbs == null || dUserList == null || dUserList.Count <= 0) return null;
                User user = null;
                foreach (DnsUser du in dUserList)
                {
                    user = null;
                    user = dbs.NewUser(enUserFlage.域用户, enUserType.个人, du.domain.Trim(), du.samaccountname.Trim(), "", du.pwdlastset.Trim(), "", null);
                    if (user != null)
                    {
                        if (nList == null) nList = new List<User>();
                        nList.Add(user);
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
            if (nList != null && nList.Count > 0) return nList;
            return null;
        }

        /// <summary>
        /// 把值写入数据DB源中
        /// </summary>
        /// <param name="dbs"></param>
        /// <param name="dGroupList"></param>
        /// <returns></returns>
        public static List<Group> AddDomainGroupsToDBSource(DBSource dbs, List<DnsGroup> dGroupList)
        {
            List<Group> nList = null;
            try
            {
                if (dbs == null || dGroupList == null || dGroupList.Count <= 0) return null;
                Group g = null;
                foreach (DnsGroup dg in dGroupList)
                {
                    g = null;
                    g = dbs.NewGroup(dg.name, dg.description, enGroupType.域组, dg.domain);
                    if (g != null)
                    {
                        if (nList == null) nList = new List<Group>();
                        nList.Add(g);
                        if (dg.userList == null || dg.userList.Count <= 0) continue;
                        foreach (DnsUser du in dg.userList)
                        {
                            User u = null;
                            u = dbs.NewUser(enUserFlage.域用户, enUserType.个人, du.domain, du.samaccountname, "", du.pwdlastset, "", null);
                            if (u == null)
                            {
                                continue;
                            }
                            g.AddUser(u);
                            g.Modify();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw;
            }
            if (nList != null && nList.Count > 0) return nList;
            return null;
        }

        /// <summary>
        /// 把域中的用户和组写入DBSource
        /// </summary>
        /// <param name="dbs"></param>
        /// <param name="domain"></param>
        /// <param name="username"></param>
        /// <param name="pwd"></param>
        /// <param name="newUserList"></param>
        /// <param name="newGroupList"></param>
        /// <returns></returns>
        public static bool AddDomainMembersToDBSource(DBSource dbs, string domain, string username, string pwd, out List<User> newUserList, out List<Group> newGroupList)
        {
            try
            {
                DirectoryEntry DE = new DirectoryEntry("LDAP://" + domain, username, pwd);
                newGroupList = null;
                newUserList = null;
                if (DE != null)
                {
                    List<Group> gList = null;
                    List<User> uList = null;
                    if (AddDomainMembersToDBSource(dbs, DE, out uList, out gList))
                    {
                        newGroupList = gList;
                        newUserList = uList;
                        return true;
                    }
                    return false;

                }
                return false;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 把域中的用户和组写入DBSource
        /// </summary>
        /// <param name="dbs"></param>
        /// <param name="serverEntry"></param>
        /// <param name="newUserList">只包括添加的成功的独立用户，不包括组中的用户，组函数GetAllUserList</param>
        /// <param name="newGroupList"></param>
        /// <returns></returns>
        public static bool AddDomainMembersToDBSource(DBSource dbs, DirectoryEntry serverEntry, out List<User> newUserList, out List<Group> newGroupList)
        {
            try
            {
                newUserList = null;
                newGroupList = null;
                List<DnsGroup> dnsGroupList = GetDomainGroups(serverEntry);
                List<DnsUser> dnsUserList = GetDomainUsers(serverEntry);
                //一部分组与用户会互相嵌套，可能会出错，把仅仅是组中成员的用户提出来
                if (dnsGroupList != null && dnsGroupList.Count > 0 && dnsUserList != null && dnsUserList.Count > 0)
                {
                    DnsUser du = null;
                    foreach (DnsGroup dgroup in dnsGroupList)
                    {
                        if (dgroup.userList != null && dgroup.userList.Count > 0)
                        {
                            foreach (DnsUser inDu in dgroup.userList)
                            {
                                du = null;
                                foreach (DnsUser u in dnsUserList)
                                {
                                    if ((inDu.userprincipalname != null && inDu.userprincipalname == u.userprincipalname) || (inDu.samaccountname != null && inDu.samaccountname == u.samaccountname)) du = u;
                                }
                                if (du != null) dnsUserList.Remove(du);
                            }
                        }
                    }
                }
                newGroupList = AddDomainGroupsToDBSource(dbs, dnsGroupList);
                newUserList = AddDomainUsersToDBSource(dbs, dnsUserList);
                if (newGroupList != null && newGroupList.Count > 0)
                {
                    if (newUserList == null) newUserList = new List<User>();
                    foreach (Group g in newGroupList)
                    {
                        if (g.AllUserList != null && g.UserList.Count > 0)
                        {
                            foreach (User u in g.UserList)
                            {
                                newUserList.Add(u);
                            } 
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return true;
        }


        /// <summary>
        /// 得到DNS密码属性加密字符串
        /// </summary>
        /// <param name="pw">域用户pwdlastset</param>
        /// <returns></returns>
        public static string GetEncodePassWord(string pw)
        {

            string retString = "";

            try
            {
                string m_path;
                m_path = String.Format("WinNT://{0},computer", Environment.MachineName);
                DirectoryEntry ent = new DirectoryEntry(m_path);//直接登录安全DC，Active Directory。
                ent.AuthenticationType = AuthenticationTypes.Secure;
                DirectoryEntry newUser = ent.Children.Add("NewUser", "User");
                newUser.Properties["Description"].Add("Test User from .NET");
                newUser.Properties["FullName"].Add("NewUser");
                object retval = newUser.Invoke("SetPassword", new object[] { "<TEST_USER_PASSWORD>" });
                newUser.CommitChanges();


                string sat, sa =null;
                //获取新加用户属性
                foreach (string strProperty in newUser.Properties.PropertyNames)
                {
                    sat = newUser.Properties[strProperty][0].ToString();
                    sa = sat;
                }
                ent.Children.Remove(newUser);


            }
            catch (Exception ex)
            {
            }
            return retString;
        }


        /// <summary>
        /// 测试
        /// </summary>
        public static void TestMain()
        {
            try
            {
                List<Group> newGroup = null; List<User> newUser = null;
                DnsUser dUser = GetCurDnsUser();
                string pw = cryptoStr.Encrypting("Administrator", "<ENCRYPTION_KEY>");
                AddDomainMembersToDBSource(null, "corp.example", "administrator", "<DOMAIN_ADMIN_PASSWORD>", out newUser, out newGroup);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }


        }
        /// <summary>
        /// 从Domain服务器中取组织单元,包括其下的子组织、组和用户
        /// </summary>
        /// <param name="serverEntry">域服务器</param>
        /// <returns>组织单元列表</returns>
        public static List<DnsOrg> GetDomainOrgs(DirectoryEntry serverEntry)
        {
            if (serverEntry == null) return null;

            List<DnsOrg> orgList = null;
            try
            {
                if (serverEntry.Children != null)
                {
                    foreach (DirectoryEntry de in serverEntry.Children)
                    {
                        if (de.SchemaClassName.ToLower() != DnsOrg.SchemaClassName.ToLower())
                        {
                            //下一个
                            continue;
                        }


                        DnsOrg org = new DnsOrg();
                        org.Domain = serverEntry.Name.Remove(0, 3);
                        if (de.Properties.Contains("name")) org.Name = de.Properties["name"].Value.ToString();
                        if (string.IsNullOrEmpty(org.Name))
                        {
                            continue;
                        }

                        if (!GetDnsOrgMembers(de, org, serverEntry))
                        {
                            continue;
                        }
                        if (orgList == null) orgList = new List<DnsOrg>();
                        orgList.Add(org);
                    }
                }
            }
            catch (Exception e)
            {
                System.Console.Write(e.Message);
                return null;
            }
            if (serverEntry != null) serverEntry.Close();

            return orgList;
        }

        /// <summary>
        /// 从Domain服务器中取组织单元,包括其下的子组织、组和用户
        /// </summary>
        /// <param name="strDomain">域</param>
        /// <param name="loginUserName">域注册用户</param>
        /// <param name="loginUserPW">域注册用户</param>
        /// <returns>组织单元列表</returns>
        public static List<DnsOrg> GetDomainOrgs(string strDomain, string loginUserName, string loginUserPW)
        {
            DirectoryEntry serverEntry = null;
            try
            {
                if (string.IsNullOrEmpty(loginUserName))
                    serverEntry = new DirectoryEntry("LDAP://" + strDomain);
                else
                    serverEntry = new DirectoryEntry("LDAP://" + strDomain, loginUserName, loginUserPW);
                return GetDomainOrgs(serverEntry);
            }
            catch (Exception e)
            {
                throw e;
            }
        }


        /// <summary>
        /// 得到DnsOrg下的子属性
        /// </summary>
        /// <param name="orgEntry"></param>
        /// <param name="dnsOrg"></param>
        /// <param name="serverEntry"></param>
        /// <returns></returns>
        public static bool GetDnsOrgMembers(DirectoryEntry orgEntry, DnsOrg dnsOrg, DirectoryEntry serverEntry)
        {
            if (orgEntry == null || dnsOrg == null || orgEntry.SchemaClassName.ToLower() != DnsOrg.SchemaClassName.ToLower() || serverEntry == null)
                return false;
            try
            {
                foreach (DirectoryEntry de in orgEntry.Children)
                {
                    if (de.SchemaClassName.ToLower() == DnsOrg.SchemaClassName.ToLower())
                    {
                        DnsOrg org = new DnsOrg();
                        org.Domain = serverEntry.Name.Remove(0, 3);
                        if (de.Properties.Contains("name")) org.Name = de.Properties["name"].Value.ToString();
                        if (string.IsNullOrEmpty(org.Name))
                        {
                            continue;
                        }

                        if (!GetDnsOrgMembers(de, org, serverEntry))
                        {
                            continue;
                        }
                        dnsOrg.ChildOrgList.Add(org);
                    }
                    else if (de.SchemaClassName.ToLower() == "group")
                    {
                        DnsGroup group = new DnsGroup();
                        group.domain = serverEntry.Name.Remove(0, 3);
                        if (de.Properties.Contains("name")) group.name = de.Properties["name"].Value.ToString();
                        if (de.Properties.Contains("sAMAccountName")) group.samaccountname = de.Properties["sAMAccountName"].Value.ToString();
                        if (de.Properties.Contains("description")) group.description = de.Properties["description"].Value.ToString();
                        if (de.Properties.Contains("sAMAccountType")) group.sAMAccountType = de.Properties["sAMAccountType"].Value.ToString();
                        if (!GetDnsGroupMembers(de, group, serverEntry))
                        {
                            continue;
                        }
                        dnsOrg.GroupList.Add(group);
                    }
                    else if (de.SchemaClassName.ToLower() == "user" || de.SchemaClassName.ToLower() == "inetorgperson")
                    {
                        //被禁用的用户不添加
                        if (de.Properties.Contains("userAccountControl"))
                        {
                            string strCon = "";
                            foreach (Object value in de.Properties["userAccountControl"])
                            {
                                strCon = value.ToString();
                            }
                            int val = int.Parse(strCon);
                            // 512 0x200 正常账号         514 0x202 禁止账号
                            if ((val & 0x2) == 0x2)
                            {
                                continue;
                            }
                        }                        
                        DnsUser user = new DnsUser();
                        user.domain = serverEntry.Name.Remove(0, 3);
                       
                        if(de.Properties.Contains("name")) user.name = de.Properties["name"].Value.ToString();
                        if(de.Properties.Contains("userPrincipalName")) user.userprincipalname = de.Properties["userPrincipalName"].Value.ToString();
                        if(de.Properties.Contains("sAMAccountName")) user.samaccountname = de.Properties["sAMAccountName"].Value.ToString();
                        if(de.Properties.Contains("displayName")) user.displayname = de.Properties["displayName"].Value.ToString();
                        if(de.Properties.Contains("cn")) user.code = de.Properties["cn"].Value.ToString();
                        if(de.Properties.Contains("distinguishedName")) user.description = de.Properties["distinguishedName"].Value.ToString();
                        if(de.Properties.Contains("sAMAccountType")) user.sAMAccountType = de.Properties["sAMAccountType"].Value.ToString();
                        
                        user.pwdlastset = Guid.NewGuid().ToString("N"); //域密码暂且为随机值，管理员另设密码后方可登录
                        user.pwdDomain = cryptoStr.Encrypting(user.pwdlastset, "<ENCRYPTION_KEY>");
                        dnsOrg.UserList.Add(user);
                    }
                }
                return true;

            }
            catch (Exception e)
            {
            }
            return false;
        }

        /// <summary>
        /// 填充DnsGroup下的子属性
        /// </summary>
        /// <param name="groupEntry"></param>
        /// <param name="dnsGroup"></param>
        /// <param name="serverEntry"></param>
        /// <returns></returns>
        public static bool GetDnsGroupMembers(DirectoryEntry groupEntry, DnsGroup dnsGroup, DirectoryEntry serverEntry)
        {
            if (groupEntry == null || dnsGroup == null || groupEntry.SchemaClassName.ToLower() != "group" || serverEntry == null)
                return false;
            try
            {
                return true;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message + "\r\n" + e.StackTrace, "错误");
            }
            return false;
        }

    }
}
