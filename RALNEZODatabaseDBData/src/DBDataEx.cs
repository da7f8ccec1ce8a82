/*
 * Defines plain data holders for this namespace: SearchAuthType gives integer codes for
 * authentication kinds and builds string keys from them, UserSearchCondition gathers the values of
 * a user search, and GroupUser and UserApplication each bundle a user with group or application
 * records. Apart from StringKey, no member validates or computes anything; each property just
 * reads or writes its protected backing field. SDUserApplication holds three integer fields.
 */
namespace RALNEZO.Database.DBData
{
    public class SearchAuthType
    {
        /// <summary>
        /// 0 is also the initial value of UserSearchCondition.authType.
        /// </summary>
        public const int ALL = 0;
        public const int FIXED_PASS = 1;
        public const int DYNAMIC_PASS = 2;
        public const int MOBILE_PASS = 3;

        /// <summary>
        /// Formats any integer without range checks, e.g. StringKey(2) returns "AUTH_TYPE_2" and
        /// StringKey(7) returns "AUTH_TYPE_7" even though no constant is 7.
        /// </summary>
        public static string StringKey(int type)
        {
            return string.Format("AUTH_TYPE_{0}", type);
        }
    }

    public class UserSearchCondition
    {
        #region 属性
        public string LogName
        {
            get { return logName; }
            set { logName = value; }
        }


        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        public bool TmpUser
        {
            get { return tmpUser; }
            set { tmpUser = value; }
        }

        public int TmpUserType
        {
            get { return tmpUserType; }
            set { tmpUserType = value; }
        }

        public bool UserAuth
        {
            get { return userAuth; }
            set { userAuth = value; }
        }

        public int AuthType
        {
            get { return authType; }
            set { authType = value; }
        }

        public int GroupID
        {
            get { return groupID; }
            set { groupID = value; }
        }

        public bool IncludeSubGroup
        {
            get { return includeSubGroup; }
            set { includeSubGroup = value; }
        }
        #endregion

        #region 数据定义
        /// <summary>
        /// Strings start empty rather than null, bools false and ints 0, so a fresh condition has a
        /// value in every field; the setters still accept null strings.
        /// </summary>
        protected string logName = "";
        protected string userName = "";
        protected bool tmpUser = false;
        protected int tmpUserType = 0;
        protected bool userAuth = false;
        protected int authType = 0;
        protected int groupID = 0;
        protected bool includeSubGroup = false;
        #endregion
    }

    public class GroupUser
    {
        public SDUser User
        {
            get { return user; }
            set { user = value; }
        }

        public SDGroup Group
        {
            get { return group; }
            set { group = value; }
        }

        public SDGroupMember Member
        {
            get { return member; }
            set { member = value; }
        }

        /// <summary>
        /// All three references start null and the setters do not check them, so callers must test
        /// for null before use.
        /// </summary>
        protected SDUser user = null;
        protected SDGroup group = null; // 所在的组
        protected SDGroupMember member = null; // 在组内的成员信息
    }
    
    public class SDUserApplication
    {
        /// <summary>
        /// These ints take the default 0 until assigned.
        /// </summary>
        protected int iid ;
        protected int igroupMemberID ;
        protected int iappID ;

        public int iID
        {
            set { iid = value; }
            get { return iid; }
        }
        public int iGroupMemberID
        {
            set { igroupMemberID = value; }
            get { return igroupMemberID; }
        }
        public int iAppID
        {
            set { iappID = value; }
            get { return iappID; }
        }

    }

    public class UserApplication
    {
        /// <summary>
        /// No initializers here, so each reference is null until its setter is called.
        /// </summary>
        protected SDApplication app;
        protected SDGroupMember member;
        protected SDUser user;

        public SDApplication App
        {
            get { return app; }
            set { app = value; }
        }

        public SDGroupMember Member
        {
            get { return member; }
            set { member = value; }
        }

        public SDUser User
        {
            get { return user; }
            set { user = value; }
        }
    }
}
