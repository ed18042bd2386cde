/*
 * The access rows (CDMS_Acce) of one object: a project (O_objno = project, O_objno2 = 0) or a
 * document (O_objno = project, O_objno2 = document). Entries are added and removed in memory and
 * stored by Save.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    public class AcceData : List<Acce>
    {
        private readonly DBSource dBSource;
        private readonly enObjectType objType;
        private readonly int objNo;
        private readonly int objNo2;
        private readonly List<Acce> removed = new List<Acce>();

        /// <summary>The rights of the object given; rows are the entries it has already.</summary>
        public AcceData(DBSource dBSource, enObjectType objType, int objNo, int objNo2, IEnumerable<Acce> rows = null)
        {
            this.dBSource = dBSource;
            this.objType = objType;
            this.objNo = objNo;
            this.objNo2 = objNo2;
            if (rows != null)
                AddRange(rows);
        }

        /// <summary>
        /// What the login user may do here: the rights of the entries for the user and for the
        /// groups the user is in, together; null when the object has no entries.
        /// </summary>
        public Right Right
        {
            get
            {
                if (Count == 0 || dBSource.LoginUser == null)
                    return null;
                int me = dBSource.LoginUser.O_userno;
                int mask = 0;
                foreach (Acce acce in this)
                {
                    if (acce.O_memtype == enUserGroupMeberType.User ? acce.O_memberno == me
                        : acce.group != null && acce.group.AllUserList.Any(u => u.O_userno == me))
                        mask |= acce.O_mask;
                }
                return new Right(mask);
            }
        }

        /// <summary>The rights for editing attributes; entries given through attributes are not kept apart, so these are Right.</summary>
        public Right EditAttrRigth { get { return Right; } }

        public void AddAcce(User user, int mask) { Add(enUserGroupMeberType.User, user.O_userno, mask).user = user; }

        public void AddAcce(Group group, int mask) { Add(enUserGroupMeberType.UserGroup, group.O_groupno, mask).group = group; }

        /// <summary>Rights given through the attribute template tempDefn (not recorded apart).</summary>
        public void AddAcce(User user, int mask, TempDefn tempDefn) { AddAcce(user, mask); }

        public void AddAcce(Group group, int mask, TempDefn tempDefn) { AddAcce(group, mask); }

        /// <summary>The member's entry, made when missing, with mask added to its rights.</summary>
        private Acce Add(enUserGroupMeberType memType, int memberNo, int mask)
        {
            Acce acce = this.FirstOrDefault(a => a.O_memtype == memType && a.O_memberno == memberNo);
            if (acce == null)
            {
                acce = new Acce();
                acce.dBSource = dBSource;
                acce.O_objtype = objType;
                acce.O_objno = objNo;
                acce.O_objno2 = objNo2;
                acce.O_memtype = memType;
                acce.O_memberno = memberNo;
                acce.O_mask = mask;
                acce.StatusNew = true;
                Add(acce);
            }
            else
            {
                acce.O_mask |= mask;
            }
            return acce;
        }

        public void DelAcce(Acce acce)
        {
            if (Remove(acce) && !acce.StatusNew)
                removed.Add(acce);
        }

        public void DelAcce(List<User> users)
        {
            foreach (User user in users)
            {
                Acce acce = this.FirstOrDefault(a => a.O_memtype == enUserGroupMeberType.User && a.O_memberno == user.O_userno);
                if (acce != null)
                    DelAcce(acce);
            }
        }

        /// <summary>Deletes the removed entries and writes the new and changed ones.</summary>
        public bool Save()
        {
            bool ok = true;
            foreach (Acce acce in removed)
                ok &= acce.Delete();
            removed.Clear();
            foreach (Acce acce in this)
                ok &= acce.Write();
            return ok;
        }

        /// <summary>True when both hold the same members with the same rights.</summary>
        public bool Equal(AcceData other)
        {
            return other != null && Count == other.Count
                && this.All(a => other.Any(b => b.O_memtype == a.O_memtype && b.O_memberno == a.O_memberno && b.O_mask == a.O_mask));
        }
    }
}
