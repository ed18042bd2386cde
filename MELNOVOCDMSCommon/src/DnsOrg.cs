/*
 * Holds one organizational unit as a tree node with its name, description and domain, plus child
 * units, groups and users. Each list property creates an empty list on first read, so callers can
 * add items without a null check. Each list setter ignores null, so a list that has been read or
 * assigned never becomes null again.
 */
using System.Collections.Generic;

namespace MELNOVO.CDMS.Common
{
    public class DnsOrg
    {
        /// <summary>
        /// Object class name for organizational units in the directory schema, shared by all
        /// instances.
        /// </summary>
        public const string SchemaClassName = "organizationalUnit";
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        
        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public string Domain
        {
            get { return domain; }
            set { domain = value; }
        }

        public List<DnsOrg> ChildOrgList
        {
            get
            {
                // Later reads return this same instance, so items added through the getter are
                // kept.
                if (childOrgList == null) childOrgList = new List<DnsOrg>();

                return childOrgList;
            }
            set
            {
                // Assigning null keeps the current list rather than clearing it; assign an empty
                // list to clear.
                if (value != null) childOrgList = value;
            }
        }

        public List<DnsGroup> GroupList
        {
            get
            {
                if (groupList == null) groupList = new List<DnsGroup>();

                return groupList;
            }
            set
            {
                if (value != null) groupList = value;
            }
        }

        public List<DnsUser> UserList
        {
            get
            {
                if (userList == null) userList = new List<DnsUser>();

                return userList;
            }
            set
            {
                if (value != null) userList = value;
            }
        }

        private string name = "";
        private string description = "";
        private string domain = "";
        private List<DnsOrg> childOrgList = null;
        private List<DnsGroup> groupList = null;
        private List<DnsUser> userList = null;
    }
}
